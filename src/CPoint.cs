/*
 * Models a connection point that belongs to a parent object. Each point keeps a location relative
 * to that parent, a side, an energy level and an optional link to another point, whose owner is
 * exposed through ConnectedParent. ToParentPoint turns the relative location into an absolute one
 * when the parent is an Elements instance.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;

namespace ESCS
{
	public class CPoint
	{
		public CPoint.Energyes Energy = CPoint.Energyes.Null;
		public enum Sides : int {Null, Left, Top, Right, Bottom};
		public enum Energyes : int {Null, LevelR, LevelS, LevelT, LevelN, LevelM};
		private Sides mSide;
		public Sides Side
		{
			get {return mSide;}
			set {mSide = value;}
		}
		/// <summary>
		/// The link points one way only; ConnectedParent yields null while it is unset.
		/// </summary>
		public CPoint connectedPoint;
		public object ConnectedParent
		{
			get
			{
				if (connectedPoint == null)
					return null;
				else
					return connectedPoint.oParent;
			}
		}
		public object oParent;
		public Point location;
		public CPoint[] arrCP;
		public bool modif;
		public ModifNode modifNode;
		public object tag;
		public ArrayList route;
		public CPoint(object parent) : this(parent, new Point(0,0), Sides.Null) {}
		public CPoint(object parent, int x, int y) : this(parent, new Point(x,y), Sides.Null) {}
		public CPoint(object parent, CPoint loConCp, Point lp, Sides s)
		{
			connectedPoint = loConCp;location = lp;mSide = s;
			oParent = parent;
			// arrCP starts as an empty array rather than null.
			arrCP = new CPoint[]{};
		}
		public CPoint(object parent, Point lp, Sides s)
		{
			connectedPoint = null;location = lp;mSide = s;
			oParent = parent;
			arrCP = new CPoint[]{};
		}
		public CPoint(object parent, Point lp, Sides s, CPoint.Energyes en)
		{
			connectedPoint = null;location = lp;mSide = s;
			Energy = en;
			oParent = parent;
			arrCP = new CPoint[]{};
		}
		public Point ToParentPoint()
		{
		Point resp;
		Point PorPos;
		// The parent's ToString result is compared against a type name, so only an Elements parent
		// gives an offset. For example, a parent at (10,20) and a location of (3,4) give (13,24).
		// Any other parent leaves the location unchanged.
		switch (oParent.ToString())
		{
			case "ESCS.Elements":
			PorPos = ((Elements)oParent).Location;break;
			default:PorPos = new Point(0,0);break;
		}
		resp = new Point(PorPos.X+location.X,PorPos.Y+location.Y);
		return resp;
		}
	}
}
