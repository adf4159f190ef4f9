/*
 * Collects CPoints and Lines gathered for one modification, together with a tag and a main CPoint.
 * It also searches the collected CPoints by the element type of their owner.
 */
using System.Collections;

namespace ESCS
{
    public class ModifNode // Cpoint ediliecek cpointin bilgilerini tutar.
    {
        public ArrayList alCP;
        public ArrayList alLine;
        public string tag;
        public CPoint mainCP;

        public ModifNode()
        {
            alCP = new ArrayList();
            alLine = new ArrayList();
            tag = "";
        }

        /// <summary>
        /// Scans alCP in order and stops at the first match. Each CPoint's oParent must be an
        /// Elements, or the cast throws.
        /// </summary>
        public bool is_connected_to(Elements.ElementType type)
        {
            foreach (CPoint temp in this.alCP)
            {
                if (((Elements) temp.oParent).Type == type)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same scan as is_connected_to but returns the first matching CPoint, or null
        /// when nothing matches or alCP is empty.
        /// </summary>
        public CPoint CP_connected_to(Elements.ElementType type)
        {
            foreach (CPoint temp in this.alCP)
            {
                if (((Elements) temp.oParent).Type == type)
                {
                    return temp;
                }
            }
            return null;
        }
    }
}
