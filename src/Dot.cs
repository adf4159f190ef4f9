/*
 * A small round control that serves as a junction. When built with bICP set, it holds four
 * connection points, one per side, and all of them sit at its centre Origin. Selecting it makes it
 * red, enlarges it to 8x8 and passes the selection on to any connected Line. Every size change
 * re-centres the control on Origin and clips it back to an ellipse.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace ESCS
{
	[Serializable]
	public class Dot : Control
	{
		public object Owner;
		public CPoint Connector;
		public int State
		{
			get {return mState;}
			set
			{
			mState = value;
			// Setting State to 1 clears the selection, and every State change clears the points'
			// modif flags.
			if (value == 1 && Selected) Selected = false;
			ResetModify();
			}
		}
		private Color mBaseColor;
		public Color BaseColor
		{
			get {return mBaseColor;}
			set
			{
			mBaseColor = value;
			this.BackColor = value;
			}
		}
		private Size mBaseSize;
		public Size BaseSize
		{
			get {return mBaseSize;}
			set
			{
			mBaseSize = value;
			newSize = value;
			}
		}
		private bool mSelected;
		public bool Selected
		{
			get {return mSelected;}
			set
			{
			mSelected = value;
			if (value)
			{
				this.BackColor = Color.Red;
				newSize = new Size(8,8);
				this.BringToFront();
			}
			else
			{
				this.BackColor = BaseColor;
				newSize = BaseSize;
			}
			// Selection spreads only to connected points whose owner's runtime type is ESCS.Line.
			for (int i=0; i<mCPoint.Length; i++)
				if (mCPoint[i].ConnectedParent != null)
					if (mCPoint[i].ConnectedParent.GetType().ToString() == "ESCS.Line")
						((Line)mCPoint[i].ConnectedParent).Selected = value;
			}
		}
		private CPoint[] mCPoint;
		public CPoint oCPoint(int Index)
		{
			return mCPoint[Index];
		}
		public int mCPointLength()
		{
			return mCPoint.Length;
		}
		/// <summary>
		/// Returns the first point on the given side, or null if there is none.
		/// </summary>
		public CPoint oCPSide(CPoint.Sides side)
		{
		for (int i=0; i<mCPoint.Length; i++)
			if (mCPoint[i].Side == side) return mCPoint[i];
		return null;
		}
		private Point mOrigin;
		public Point Origin
		{
			get {return mOrigin;}
			set
			{
				mOrigin = value;
				// Integer division runs before the conversion to double. A width of 5 gives 2, so
				// Location is Origin minus (2,2). A size of 8 gives 3.
				double w = (this.Size.Width-1)/2;
				double h = (this.Size.Height-1)/2;
				this.Location = new Point(value.X - (int)Math.Round(w,0),
											value.Y - (int)Math.Round(h,0));
				// All points share the Origin. Because a Dot parent gets no offset in
				// ToParentPoint, they resolve to Origin itself.
				for (int i=0; i<mCPoint.Length;i++)
					mCPoint[i].location = mOrigin;
			}
		}
		public Size newSize
		{
			get {return this.Size;}
			set
			{
			this.Size = value;
			// Reassigning Origin recomputes Location for the new size, so the dot stays centred.
			Origin = Origin;
			RedrawDotRegion();
			}
		}
		private int mState;
		/// <summary>
		/// Counts the points that have no connectedPoint.
		/// </summary>
		public int CountEpmtyCP()
		{
			int i;
			int  j = 0 ;
			for (i = 0; i<mCPoint.Length;i++)
				if (mCPoint[i].connectedPoint == null) j++;
			return j;
		}
		/// <summary>
		/// Without InitializeCP the point array stays empty, so the loops do nothing and oCPSide
		/// returns null.
		/// </summary>
		public Dot()
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
			BaseColor = Color.Black;
			BaseSize = new Size(5,5);
			RedrawDotRegion();
		}
		public Dot(bool bICP)
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
			BaseColor = Color.Black;
			BaseSize = new Size(5,5);
			RedrawDotRegion();
			if (bICP) InitializeCP();
		}
		/// <summary>
		/// The points take whatever Origin is current at this moment, which is the default (0,0)
		/// when called from the constructor.
		/// </summary>
		private void InitializeCP()
		{
			mCPoint = new CPoint[]{
								  new CPoint(this, Origin, CPoint.Sides.Bottom),
								  new CPoint(this, Origin, CPoint.Sides.Left),
								  new CPoint(this, Origin, CPoint.Sides.Right),
								  new CPoint(this, Origin, CPoint.Sides.Top)
							  };
		}
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			base.OnPaint(pe);
		}
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			mCPoint = new CPoint[]{};
		}
		public void RedrawDotRegion()
		{
			GraphicsPath p= new GraphicsPath();
			p.AddEllipse(new Rectangle(0,0,Size.Width-1,Size.Height-1));
			Region old = this.Region;
			this.Region = new Region(p);
			// The old region is disposed only after the new one has replaced it.
			if (old != null) old.Dispose();
			p.Dispose();
		}
		public void ResetModify()
		{
			for (int i=0; i<mCPoint.Length;i++)
				mCPoint[i].modif = false;
		}
	}
}
