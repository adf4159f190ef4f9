/*
 * Draws a straight segment between two CPoint endpoints as a WinForms control, and recomputes its
 * bounds and clipping Region in ChangeRegion whenever an endpoint moves. The endpoint properties
 * feed ChangeRegion, while Type and RenewType label the segment as horizontal, vertical, diagonal
 * or degenerate. State, Selected and Alert all work by changing BackColor, and Alert makes it
 * flash through a timer. Selection spreads to any Line reached through either endpoint's
 * ConnectedParent. InitializeComponent must run before anything touches Alert, because the timer
 * is created there.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace ESCS
{
    /// <summary>
    /// Summary description for Line.
    /// </summary>
    [Serializable()]
    public class Line : Control

    {
        /// <summary>
        /// Set by ChangeRegion: true when the start X is less than the end X. It is left unchanged
        /// when both X values are equal.
        /// </summary>
        private bool rl = false;
        /// <summary>
        /// Set by ChangeRegion: true when the start Y is less than the end Y. It is left unchanged
        /// when both Y values are equal.
        /// </summary>
        private bool tb = false;
        /// <summary>
        /// Set by ChangeRegion when the two X values or the two Y values match, so the region
        /// becomes a plain rectangle.
        /// </summary>
        private bool h_v = false; // line mi oluyor acaba
        private bool mSelected;
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer alertTimer;
        private int mState;
        private string mType;

        private CPoint cp1, cp2;
        private Color mBaseColor;
        public bool modifyWay = false;

        public int State
        {
            get { return mState; }
            set
            {
                // Values above 2 are clamped to 2. Negative values are stored as given and fall
                // through to the default branch.
                if (value > 2)
                    value = 2;
                mState = value;
                switch (value)
                {
                    case 0: //idle
                        // Going idle clears both endpoints' modif flags, restores the base color
                        // and stops any alert flashing.
                        ResetModify();
                        BackColor = BaseColor;
                        Alert = false;
                        break;

                    case 1: //user pressed
                        // Deselecting through the property also deselects any connected Lines.
                        if (Selected) Selected = false;
                        BackColor = BaseColor;
                        break;

                    case 2: //flag
                        BackColor = Color.Violet;
                        break;
                    default:
                        MessageBox.Show("Linein stati farkli.");
                        break;
                }
            }
        }


        public bool Selected
        {
            get { return mSelected; }
            set
            {
                mSelected = value;
                // Red marks the selection, and BringToFront keeps a selected line above
                // overlapping controls.
                if (value)
                {
                    BackColor = Color.Red;
                    BringToFront();
                }
                else
                {
                    BackColor = BaseColor;
                }

                //if Line connected with other Line
                if (StartCPoint.ConnectedParent != null)
                    if (StartCPoint.ConnectedParent is Line && ((Line) StartCPoint.ConnectedParent).Selected != value)
                        ((Line) StartCPoint.ConnectedParent).Selected = value;
                // The Selected != value test stops two mutually connected Lines from setting each
                // other forever, while still letting selection spread along a chain.
                if (EndCPoint.ConnectedParent != null)
                    if (EndCPoint.ConnectedParent is Line && ((Line) EndCPoint.ConnectedParent).Selected != value)
                        ((Line) EndCPoint.ConnectedParent).Selected = value;
            }
        }


        public Color BaseColor
        {
            set
            {
                mBaseColor = value;
                // Setting the base color repaints at once, so it also overrides any current
                // selection or alert color.
                BackColor = value;
            }
            get { return mBaseColor; }
        }

        public string Type
        {
            get
            {
                // && binds tighter than ||, so this reads as (h with Y values differing) or (v
                // with X values differing). A mismatch is traced and starts the alert.
                if (mType == "h" && StartPoint.Y != EndPoint.Y || mType == "v" && StartPoint.X != EndPoint.X)
                {
                    System.Diagnostics.Trace.WriteLine(this, "Linein tipi ile konumu uyusmuyor.");
                    Alert = true;
                }
                return mType;
            }
            set
            {
                mType = value;
                if (mType == "h" && StartPoint.Y != EndPoint.Y || mType == "v" && StartPoint.X != EndPoint.X)
                {
                    System.Diagnostics.Trace.WriteLine(this, "Linein tipi ile konumu uyusmuyor.");
                    Alert = true;
                }
            }
        }

        public void RenewType()
        {
            // Classifies from endpoint positions, for example (5,0) to (5,9) gives "v". Coincident
            // endpoints give "o" with an alert and a message.
            if (cp1.location == cp2.location)
            {
                Alert = true;
                Type = "o";
                MessageBox.Show("Bunun tipi belli degil");
                return;
            }

            if (cp1.location.X == cp2.location.X) //vertical
            {
                Type = "v";
            }
            else if (cp1.location.Y == cp2.location.Y)
            {
                Type = "h";
            }
            else
            {
                Type = "x";
            }
        }

        public Point StartPoint
        {
            set
            {
                // Reshapes only on a real change, which avoids a needless Region rebuild.
                if (cp1.location != value) //wants to change?
                {
                    cp1.location = value;
                    ChangeRegion();
                }
            }
            get { return cp1.location; }
        }

        public Point EndPoint
        {
            set
            {
                if (cp2.location != value) //wants to change?
                {
                    cp2.location = value;
                    ChangeRegion();
                }
            }
            get { return cp2.location; }
        }

        public CPoint StartCPoint
        {
            get { return cp1; }
            set
            {
                // A null value is ignored. Otherwise the reference is always replaced, but the
                // control is reshaped only if the new location differs.
                if (value != null)
                {
                    if (cp1.location != value.location)
                    {
                        cp1 = value;
                        ChangeRegion();
                    }
                    else
                        cp1 = value;
                }
            }
        }

        public CPoint EndCPoint
        {
            get { return cp2; }
            set
            {
                if (value != null)
                {
                    if (cp2.location != value.location)
                    {
                        cp2 = value;
                        ChangeRegion();
                    }
                    else
                        cp2 = value;
                }
            }
        }

        public bool Alert
        {
            set
            {
                if (value == true)
                {
                    // While enabled, the timer's Tick alternates BackColor between red and yellow.
                    alertTimer.Enabled = true;
                }
                else
                {
                    alertTimer.Enabled = false;
                    // Stopping the alert restores the base color, because a tick may have left it
                    // red or yellow.
                    BackColor = BaseColor;
                }
            }
        }

        public Line()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            cp1 = new CPoint(this, 0, 0);
            cp2 = new CPoint(this, 1, 1);

            // "x" runs no h/v consistency check, so the initial endpoints cannot trigger an alert
            // here.
            Type = "x";
            BaseColor = Color.Black;
        }


        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns alertTimer, so disposing it also disposes the timer.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            alertTimer = new System.Windows.Forms.Timer(components);
            alertTimer.Tick += new System.EventHandler(alertTimer_Tick);
        }

        #endregion


        private void ChangeRegion()
        {
            int x1 = cp1.location.X;
            int x2 = cp2.location.X;
            int y1 = cp1.location.Y;
            int y2 = cp2.location.Y;
            int left, top, width, height;
            h_v = false;


            // Builds a bounding box one pixel wider and taller than the coordinate spans. For
            // example, start (10,20) and end (30,5) give left 10, width 21, rl true, and top 5,
            // height 16, tb false.
            if (x1 == x2)
            {
                left = x1;
                width = 1;
                h_v = true;
            }
            else if (x1 < x2)
            {
                left = x1;
                width = x2 - x1 + 1;
                rl = true;
            }
            else
            {
                left = x2;
                width = x1 - x2 + 1;
                rl = false;
            }

            if (y1 == y2)
            {
                top = y1;
                height = 1;
                h_v = true;
            }
            else if (y1 < y2)
            {
                top = y1;
                height = y2 - y1 + 1;
                tb = true;
            }
            else
            {
                top = y2;
                height = y1 - y2 + 1;
                tb = false;
            }

            Location = new Point(left, top);
            Size s = new Size(width, height);

            // Setting an equal Size raises no resize, so Refresh forces the repaint that a resize
            // would otherwise cause.
            if (Size == s)
            {
                Refresh();
            }
            else
            {
                this.Size = s;
            }

            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            // A horizontal or vertical segment fills its whole one-pixel-thick box.
            if (h_v) gp.AddLines(new Point[] {new Point(0, 0), new Point(width, 0), new Point(width, height), new Point(0, height)});
            else
            {
                // When rl differs from tb, the segment runs from bottom-left to top-right. In the
                // example above, the polygon is (20,1), (0,16), (-1,15), (19,0), a thin band along
                // that diagonal.
                if (rl ^tb) // xor ile rl true tb flalse veya rl false tb true ise
                {
                    gp.AddLines(new Point[]
                    {new Point((width - 1), 1), new Point(0, height), new Point(-1, (height - 1)), new Point((width - 2), 0)}
                    );
                }
                else
                {
                    // When rl equals tb, both coordinates grow together, so the band follows the
                    // top-left to bottom-right diagonal.
                    gp.AddLines(new Point[]
                    {new Point(1, 0), new Point(width, (height - 1)), new Point((width - 1), height), new Point(0, 1)}
                    );

                }
            }
            gp.CloseFigure(); // libgdiplus (Mono) makes a region only of closed figures
            // The previous Region is disposed only after the new one is in place, so the control
            // always has a valid Region.
            Region old = this.Region;
            this.Region = new Region(gp);
            if (old != null) old.Dispose();
            gp.Dispose();
        }

        public void RedrawLine()
        {
            ChangeRegion();
        }

        // returns next cpoint to given cpoint on Line
        public CPoint nextCPoint(CPoint cp)
        {
            // Gives the opposite endpoint, which lets callers walk from one CPoint across this
            // Line. If the argument is neither endpoint, it shows a message and returns null.
            if ((cp == StartCPoint))
            {
                return EndCPoint;
            }
            else
            {
                if (cp == EndCPoint)
                {
                    return StartCPoint;
                }
                else
                {
                    MessageBox.Show("Specifed CPoint not in this line!");
                    return null;
                }
            }
        }


        private void alertTimer_Tick(object sender, EventArgs e)
        {
            // Any color other than red turns red, so the first tick after enabling always shows
            // red.
            if (BackColor != Color.Red)
            {
                BackColor = Color.Red;
            }
            else
            {
                BackColor = Color.Yellow;
            }
        }

        /// <summary>
        /// Sets all CPoints modify field attribute to false. 
        /// </summary>
        public void ResetModify()
        {
            cp1.modif = false;
            cp2.modif = false;
        }


    }
}
