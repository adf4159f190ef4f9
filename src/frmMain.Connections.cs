/*
 * Handles the main form's toolbar and menu events and the editing of a wiring diagram on pnlMain:
 * selecting and dragging groups of connected parts, editing element labels, and drawing wires
 * between connection points. To draw a wire, the user drags from dot1, a marker that SearchCPoint
 * places over a free connection point. dot2 marks the target, which is either another free point
 * or a spot on an existing straight line. On release, Connect pushes both ends outward by space
 * and connect2 picks an orthogonal route of two to four points. ConnectPoints then chains new Line
 * objects through that route, and ConnectAndMove links each CPoint pair in both directions. Most
 * editing handlers act only while State is 0 or modal is false, and they set Changed after an
 * edit.
 */
using Microsoft.Win32;

using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace ESCS
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Events
		#region menu
		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Dispatches on the button's Tag string, so every toolbar button must carry a Tag or
			// ToString throws; unknown tags do nothing.
			switch ( e.Button.Tag.ToString())
			{
				case "tbBtnLibrary":
					frmLibShow(!mFrmLibrary.Visible);
					break;
				case "tbBtnDelete":
					pnlMain_Delete();
					break;
				case "tbBtnRun":
					// Advances the form's State counter; most editing handlers here act only while
					// State is 0.
					State += 1;
					break;
				case "tbBtnSave":
					pnlMain_Save(false);
					break;
				case "tbBtnNew":
					pnlMain_New();
					break;
				case "tbBtnOpen":
					// Opening only goes ahead when pnlMain_New reports success.
					if ( pnlMain_New() )
						pnlMain_Open();
					break;
				case "tbBtnPrint":
					mnuFilePrintPrev_Click(sender, e);
					break;
				case "tbBtnSum":
					pnlMainShowSum(!pnlSummary.Visible);
					break;
				default:
					break;
			}
		} //toolBar1_ButtonClick

		/// <summary>
		/// Toggling is ignored unless State is 0, and the menu check and toolbar button state are
		/// copied from the resulting visibility so all three stay in step.
		/// </summary>
		public void frmLibShow(bool b)
		{
			if ( State == 0 )
			{
				mFrmLibrary.Visible = b;
				mnuWindowLibrary.Checked = mFrmLibrary.Visible;
				tbBtnLibrary.Pushed = mFrmLibrary.Visible;
			}
		} //frmLibShow
		public void pnlMainShowSum(bool b)
		{
			if ( State == 0 )
			{
				// Clears the current selection overlay before the summary panel changes.
				pnlMainDeselect( null );
				pnlSummary.Visible = b;
				mnuWindowSummary.Checked = pnlSummary.Visible;
				tbBtnSum.Pushed = pnlSummary.Visible;
				if ( b )
				{
					// The data grid is rebuilt every time the summary is shown, not when it is
					// hidden.
					generateUsedElementsDataGrid(); 
				}
			}
		} //pnlMainShowSum
		private void mnuWindowLibrary_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			// Re-syncs the menu check while the item is drawn, in case the library window's
			// visibility was changed elsewhere.
			mnuWindowLibrary.Checked = mFrmLibrary.Visible;
		} //mnuWindowLibrary_DrawItem
		#endregion menu
		#region pnlMain_eventHandlers
		public void Elements_MouseDown2(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left && !modal )
			{
				// A plain left click on an element, outside modal mode, clears the selection,
				// passing the clicked element along.
				pnlMainDeselect(sender);
			}
		} //Elements_MouseDown2

		private void Elements_DoubleClick2(object sender, System.EventArgs e)
		{
			if ( State == 0 )
			{
				pnlMain_SelectElements(sender);
			}
		} //Elements_DoubleClick2

		/// <summary>
		/// Selection uses an overlay control: the clicked object and everything reachable through
		/// its connections are collected, hidden, and painted onto cntSelectedElements instead, so
		/// dragging the overlay shows the whole group moving.
		/// </summary>
		public void pnlMain_SelectElements(object o)
		{
			pnlMain.SuspendLayout();
			if ( alSelectedElements == null )
				alSelectedElements = new ArrayList();

			// Adds o and, recursively, every part connected to it; repeated double-clicks only add
			// parts not already listed.
			alSelectedElements = alSelectedElements_Add(o, alSelectedElements);
			
			// The overlay is created once and keeps its mouse and paint handlers for the form's
			// lifetime.
			if ( cntSelectedElements == null )
			{
				cntSelectedElements = new Control();
				cntSelectedElements.MouseDown += new MouseEventHandler(cntSelectedElements_MouseDown);
				cntSelectedElements.MouseUp += new MouseEventHandler(cntSelectedElements_MouseUp);
				cntSelectedElements.MouseMove += new MouseEventHandler(cntSelectedElements_MouseMove);
				cntSelectedElements.Paint += new PaintEventHandler(cntSelectedElements_Paint);
			}				

			// The overlay is added to pnlMain only when it has no parent, so repeated selections
			// don't add it twice.
			if ( cntSelectedElements.Parent == null )
			{
				pnlMain.Controls.Add(cntSelectedElements);
				cntSelectedElements.BackColor = Color.FromArgb(220, 220, 220);
			}
		
			// The overlay spans the whole scrollable area; its Region, set in Paint, limits it to
			// the selected shapes.
			cntSelectedElements.Size = pnlMain.DisplayRectangle.Size;
			cntSelectedElements.Visible = true;
			cntSelectedElements.Invalidate();
			foreach ( Control c in alSelectedElements )
			{
				c.Visible = false;
			}
			pnlMain.ResumeLayout(true);
		} //pnlMain_SelectElements
		/// <summary>
		/// Repaints the selected parts onto the overlay and builds a GraphicsPath of their
		/// outlines, which becomes the overlay's Region so it only covers, and only takes clicks
		/// on, those shapes.
		/// </summary>
		private void cntSelectedElements_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Dot d;
			Line l;
			Elements el;
			System.Drawing.Drawing2D.GraphicsPath greg = new System.Drawing.Drawing2D.GraphicsPath();
			// Offset that cancels the panel's scroll; AutoScrollPosition is negative when
			// scrolled, so scrolling by (0,40) gives pDraw (0,40).
			System.Drawing.Point pDraw = new System.Drawing.Point(
				-pnlMain.AutoScrollPosition.X,
				-pnlMain.AutoScrollPosition.Y);
			e.Graphics.Clear(cntSelectedElements.BackColor);

			foreach ( Object s in alSelectedElements )
			{
				// Matches on the full runtime type name, so subclasses of these types fall to
				// default and are not drawn.
				switch ( s.GetType().ToString() )
				{
					case "ESCS.Elements":
						el = (Elements)s;

						// The element paints itself at its own panel location; the translation is
						// undone right after so later shapes start from the original transform.
						e.Graphics.TranslateTransform(pDraw.X, pDraw.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
						el.PaintToWinForm(e);
						e.Graphics.TranslateTransform(-pDraw.X, -pDraw.Y, System.Drawing.Drawing2D.MatrixOrder.Append);

						greg.AddRectangle(new Rectangle(pDraw.X + el.Location.X, pDraw.Y + el.Location.Y, el.Size.Width,el.Size.Height));
						greg.AddRectangle(new Rectangle(pDraw.X + el.label1.Location.X,pDraw.Y + el.label1.Location.Y,el.label1.Size.Width,el.label1.Size.Height));
						// The second label only adds to the region while it is enabled.
						if ( el.label2.Enabled )
							greg.AddRectangle(new Rectangle(pDraw.X + el.label2.Location.X,pDraw.Y + el.label2.Location.Y,el.label2.Size.Width,el.label2.Size.Height));
						break;
					case "ESCS.Line":
						l = (Line)s;
						// line1, dot1 and dot2 are the temporary wire-drawing helpers and are
						// never painted into the selection.
						if ( l == line1 )
							break;
						e.Graphics.DrawLine(Pens.Red, l.StartPoint, l.EndPoint);
						greg.AddRectangle(new Rectangle(pDraw.X + l.Location.X, pDraw.Y + l.Location.Y, l.Size.Width, l.Size.Height));
						break;
					case "ESCS.Dot":
						d = (Dot)s;
						if ( d == dot1 || d == dot2 )
							break;
						e.Graphics.TranslateTransform(pDraw.X, pDraw.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
						e.Graphics.FillEllipse(Brushes.Black, d.Location.X,d.Location.Y,d.Size.Width-1,d.Size.Height-1);
						e.Graphics.TranslateTransform(-pDraw.X, -pDraw.Y, System.Drawing.Drawing2D.MatrixOrder.Append);
						greg.AddEllipse(pDraw.X + d.Location.X, pDraw.Y + d.Location.Y,d.Size.Width,d.Size.Height);
						break;
					default:
						break;
				}
			}				
			// Region is rebuilt on every paint, since the selection can change between paints.
			cntSelectedElements.Region = new Region(greg);
			greg.Dispose();

		} //cntSelectedElements_Paint

		public void cntSelectedElements_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left )
			{
				// Remembers the grab point in overlay coordinates; MouseMove needs this Tag to be
				// a Point.
				cntSelectedElements.Tag = new Point(e.X, e.Y);
			}
		} //cntSelectedElements_MouseDown
		public void cntSelectedElements_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{

		} //cntSelectedElements_MouseUp
		public void cntSelectedElements_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left)
			{
				// New location is old location plus mouse delta from the grab point: grab (10,10),
				// mouse at (15,12), location (0,0) gives (5,2). Since the control moves with the
				// mouse, the grab offset stays valid.
				Point p = new Point(e.X - ((Point)cntSelectedElements.Tag).X + cntSelectedElements.Location.X,
					e.Y - ((Point)cntSelectedElements.Tag).Y + cntSelectedElements.Location.Y);
				cntSelectedElements.Location = p;
				Changed = true;
			}
		} //cntSelectedElements_MouseMove

		/// <summary>
		/// Recursive walk over the connection graph: each object is added once, and the Contains
		/// check also ends the recursion on wires that loop back. Null parents of unconnected
		/// points are skipped.
		/// </summary>
		public ArrayList alSelectedElements_Add(object o, ArrayList al)
		{
			if ( o != null && !al.Contains(o))
			{
				al.Add(o);
				// Relies on ToString returning the full type name, as object.ToString does unless
				// overridden.
				switch ( o.ToString() )
				{
					case "ESCS.Elements":
						Elements el = (Elements)o;
						for ( int i = 0; i < el.mCPointLength(); i ++)
							al = alSelectedElements_Add(el.oCPoint(i).ConnectedParent, al);
						break;
					case "ESCS.Line":
						Line l = (Line)o;
						al = alSelectedElements_Add(l.StartCPoint.ConnectedParent, al);
						al = alSelectedElements_Add(l.EndCPoint.ConnectedParent, al);
						break;
					case "ESCS.Dot":
						Dot d = (Dot)o;
						for ( int i = 0; i < d.mCPointLength(); i ++)
							al = alSelectedElements_Add(d.oCPoint(i).ConnectedParent, al);
						break;
					default:
						break;
				}
			}
			return al;
		} //selectedElements_add
		public void Elements_MouseMove2(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left && !modal)
			{
				// While an element is dragged, each of its connection points has its attached wire
				// rerouted through MoveLine.
				for ( int i = 0; i < ((Elements)sender).mCPointLength(); i ++ )
				{
					MoveLine(((Elements)sender).oCPoint(i));
				}
				Changed = true;
			}
		} //Elements_MouseMove2
    
		public void Elements_MouseUp2(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button == MouseButtons.Left && !modal)
			{
				for ( int i = 0; i < ((Elements)sender).mCPointLength(); i ++ )
				{
					// After the drag ends, the wires at each connection point are passed to
					// ReduceLines.
					ReduceLines(((Elements)sender).oCPoint(i));
				}
			}
		} //Elements_MouseUp2

		private void label1_DoubleClick(object sender, System.EventArgs e)
		{
            Elements el;
            Label l = (Label)sender;
            if (State == 0)
            {
                // The label's Tag holds its owning Elements; the element type decides which editor
                // is shown.
                el = (Elements)l.Tag;
                // gLabel records which label the shared editor controls are editing.
                gLabel = l;
                switch (el.Type)
                {
                    // The four contact types are edited by choosing from comboBox1 placed over the
                    // label; every other type gets free text in textBox1.
                    case Elements.ElementType.AcikKontak:
                    case Elements.ElementType.KapaliKontak:
                    case Elements.ElementType.UcAcikKontak:
                    case Elements.ElementType.UcKapaliKontak:
                        comboBox1.Location = l.Location;
                        comboBox1.Visible = true;
                        // Clearing the index first means that, if the label text is not in the
                        // list, no stale item stays selected.
                        comboBox1.SelectedIndex = -1;
                        comboBox1.SelectedItem = l.Text;
                        comboBox1.BringToFront();
                        comboBox1.Focus();
                        break;
                    default:
                        textBox1.Location = l.Location;
                        textBox1.Text = l.Text;
                        textBox1.Visible = true;
                        textBox1.BringToFront();
                        textBox1.Focus();
                        // Tag "1" tells the text box's later handling that it is editing a first
                        // label; label2 uses "2".
                        textBox1.Tag = "1";
                        break;
                }
                // Changed is set as soon as editing starts, even if the text ends up unchanged.
                Changed = true;
			}
		} //label_DoubleClick

		/// <summary>
		/// Second labels are always edited as free text, whatever the element type.
		/// </summary>
		private void label2_DoubleClick(object sender, System.EventArgs e)
		{
			Label l = (Label)sender;
			if ( State == 0 )
			{
				gLabel = l;
				textBox1.Location = l.Location;
				textBox1.Text = l.Text;
				textBox1.Visible = true;
				textBox1.BringToFront();
				textBox1.Focus();
				textBox1.Tag = "2";
				Changed = true;
			}
		} //label_DoubleClick
		#endregion pnlMain_eventHandlers
		
		#endregion Events

		#region Help procedures
		/// <summary>
		/// Strict open square of half-width r around p: for p (100,100) and r 5, (104,96) is inside
		/// and (105,100) is not.
		/// </summary>
		public bool InRegion(Point p, int r, Point o)
		{
			if ( o.X > p.X - r && o.X < p.X + r && o.Y > p.Y - r && o.Y < p.Y + r)
				return true;
			else
				return false;
		} //InRegion 
		/// <summary>
		/// Hit test for axis-aligned lines only: o must lie within r of the line's axis and more
		/// than r away from both ends, in either direction of the line. Zero-length and diagonal
		/// lines never match.
		/// </summary>
		public bool InRegion(Line line, int r, Point o)
		{
			if ( line.StartPoint == line.EndPoint)
				return false;
			// Vertical line: for start (50,10), end (50,100) and r 5, (52,60) matches but (52,12)
			// does not, because it is within r of the start.
			if ( line.StartPoint.X == line.EndPoint.X )
			{
				if ( o.X > line.StartPoint.X - r && o.X < line.StartPoint.X + r)
					if ( o.Y > line.StartPoint.Y + r && o.Y < line.EndPoint.Y - r || 
						o.Y < line.StartPoint.Y - r && o.Y > line.EndPoint.Y + r)
					return true;
				else
					return false;
				return false;
			}
			else if ( line.StartPoint.Y == line.EndPoint.Y )
			{
				// Horizontal case, mirroring the vertical test with X and Y swapped.
				if ( o.Y > line.StartPoint.Y - r && o.Y < line.StartPoint.Y + r)
					if ( o.X > line.StartPoint.X + r && o.X < line.EndPoint.X - r || 
						o.X < line.StartPoint.X - r && o.X > line.EndPoint.X + r)
					return true;
				else
					return false;
				return false;
			}
			else
				return false;
		} //InRegionLine

		#endregion Help Procedures
		
		#region Search and connecting procedures
		#region öbür alttakiler için genel nokta bulma
		/// <summary>
		/// Converts the mouse position from element coordinates to panel coordinates, and searches
		/// only while that element's own State is 0.
		/// </summary>
		public void element_SearchCPoint(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (((Elements)sender).State == 0)
			{
				Point p = new Point(((Elements)sender).Location.X + e.X,
					((Elements)sender).Location.Y + e.Y);
				SearchCPoint((Elements)sender, p);
			}
		} //element_SearchCPoint

		public void dot_SearchCPoint(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Same conversion for a dot; dots are searched whatever their state.
			Point p = new Point(((Dot)sender).Location.X + e.X,
				((Dot)sender).Location.Y + e.Y);
			SearchCPoint((Dot)sender, p);
		} //dot_SearchCPoint

		#endregion öbür alttakiler için genel nokta bulma

		#region Element'ler icin
		/// <summary>
		/// Shows a marker dot on the first free connection point of sender within radius of
		/// pSearch. dot1 is used unless a wire drag is under way (dot1 and line1 both visible), in
		/// which case dot2 is the target marker.
		/// </summary>
		public bool SearchCPoint(Elements sender, Point pSearch)
		{
            int j;
			Point pt;
			Dot d;
			if ( dot1.Visible && line1.Visible )
				d = dot2;
			else
				d = dot1;
			
			for (j = 0; j < sender.mCPointLength(); j++)
			{
				// Points that are already connected are skipped, so each connection point takes at
				// most one link.
				if (sender.oCPoint(j).connectedPoint == null)
				{
					pt = sender.oCPoint(j).ToParentPoint();
					if (InRegion(pt, radius, pSearch))
					{
						d.Origin = pt;
						d.Visible = true;
						d.BringToFront();	
						// Connector remembers which CPoint the marker stands for; the mouse-up
						// handler reads it.
						d.Connector = sender.oCPoint(j);
						return true;
					}
				}
			}
			// When nothing is in range the marker is hidden, so a stale target can't be used.
			d.Visible = false;
			return false;
		}//SearchCPoint
		#endregion Element'ler icin

		#region dot'lar icin
		/// <summary>
		/// Same search as the Elements overload, applied to a dot's connection points.
		/// </summary>
		public bool SearchCPoint(Dot sender, Point pSearch)
		{
			int j;
			Point pt;
			Dot d;

			if ( dot1.Visible && line1.Visible )
				d = dot2;
			else
				d = dot1;
			for (j = 0; j < sender.mCPointLength(); j++)
			{
				if (sender.oCPoint(j).connectedPoint == null)
				{
					pt = sender.oCPoint(j).ToParentPoint();
					if (InRegion(pt, radius, pSearch))
					{
						d.Origin = pt;
						d.Visible = true;
						d.BringToFront();
						d.Connector = sender.oCPoint(j);
						return true;
					}
				}
			}
			d.Visible = false;
			return false;
		}
		#endregion dot'lar icin
		#endregion Search and connecting procedures
		
		#region Connect procedures

		#region dot
		private void dot1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button.Equals(MouseButtons.Left) && !modal)
			{
				// The rubber-band wire starts at the centre of the source marker.
				line1.StartPoint = new Point(dot1.Origin.X,dot1.Origin.Y);
			}
		}
		private void dot1_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button.Equals(MouseButtons.Left) &&!modal)
			{
				// Mouse position converted to panel coordinates; the work below runs only when the
				// position actually changed.
				Point p = new Point(dot1.Location.X + e.X, dot1.Location.Y + e.Y);
				if ( !line1.EndPoint.Equals(p) )
				{
					if (!line1.Visible)
					{
						line1.Visible = true;
					}
					line1.EndPoint = p;
					line1.BringToFront();
					// gLine and gDot are cleared before pnlMain_Search so a hit from an earlier
					// move isn't reused.
					gLine = null; gDot = null;
					pnlMain_Search(sender, p, radius);
					if ( gLine != null)
					{
						Point pt;
						// The target is snapped onto the hit line: a horizontal line keeps the
						// mouse X and the line's Y, a vertical one keeps the line's X and the
						// mouse Y.
						if ( gLine.Type == "h" )
							pt = new Point(p.X, gLine.StartPoint.Y);
						else if ( gLine.Type == "v")
							pt = new Point(gLine.StartPoint.X,p.Y);
						else
						{
							MessageBox.Show("dot1_MouseMove:Line duz degilmis.");
							return;
						}
						dot2.Origin = pt;
						dot2.Visible = true;
						dot2.BringToFront();

						// Owner marks dot2 as a point on that line, so the release splits the line
						// instead of joining two connection points.
						dot2.Owner = gLine;
					}
					else
						dot2.Owner = null;
				}
			}
		}
		private void dot1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if ( e.Button.Equals(MouseButtons.Left) &&!modal)
			{
				//if dot2 yanlis yerde 
				if ( !InRegion(dot2.Origin,radius,line1.EndPoint) )
				{
					line1.Visible = false;
					return;
				}
				line1.EndPoint = dot2.Origin; //burda gibidi
				// Owner is checked by type name, and a dot2 owned by a line takes the
				// line-splitting path.
				if ( dot2.Owner != null && dot2.Owner.ToString() == "ESCS.Line")
				{
					ConnectToLine((Line)dot2.Owner, dot2.Origin, dot1.Connector);
				}
				else if (dot1.Connector != dot2.Connector )
				{
					Connect(dot1.Connector,dot2.Connector);
				}
				// The helpers are hidden and dot2's Owner cleared so the next drag starts fresh.
				line1.Visible = false;
				dot2.Visible = false;
				dot2.Owner = null;
			}
		}
		#endregion dot

		#region line
		/// <summary>
		/// ConnectToLine
		/// iki connection point arasındaki line a, üstüne gelinirse connect yapmayı sağlar.
		/// </summary>
		/// <param name="line"> iki connection point arasındaki line.</param>
		/// <param name="pt"> ilerde connectin yapılacağı point.</param>
		/// <param name="cp">connectin başlayacağı nokta.</param>
		public void ConnectToLine(Line line, Point pt, CPoint cp)
		{
			// Splits line at pt: a new junction dot d is placed there, the original line keeps one
			// side up to d, the new line l carries the other side, and cp is then wired into d's
			// remaining free side.
			Dot d;
			Line l = new Line();
			d = new Dot(true);
			d.Origin = pt;
			d.Visible = true;
			dot_initialise(d);
			if ( line.Type == "h")
			{
				// When the line runs left to right, its right end moves to the new line l. The
				// partner of line.EndCPoint must be read and relinked to l before line.EndCPoint
				// is attached to d, or that partner would be lost.
				if (line.StartPoint.X < line.EndPoint.X)
				{
					ConnectAndMove(l.EndCPoint,line.EndCPoint.connectedPoint);
					ConnectAndMove(line.EndCPoint,d.oCPSide(CPoint.Sides.Left));
					ConnectAndMove(l.StartCPoint,d.oCPSide(CPoint.Sides.Right));
				}
				else
				{
					ConnectAndMove(l.EndCPoint,line.StartCPoint.connectedPoint);
					ConnectAndMove(line.StartCPoint,d.oCPSide(CPoint.Sides.Left));
					ConnectAndMove(l.StartCPoint,d.oCPSide(CPoint.Sides.Right));
				}
				// A source above the junction (smaller Y) connects to its top side, otherwise to
				// its bottom.
				if (cp.ToParentPoint().Y < pt.Y )
					Connect(cp,d.oCPSide(CPoint.Sides.Top));
				else
					Connect(cp,d.oCPSide(CPoint.Sides.Bottom));
			}
			else if ( line.Type == "v")
			{
				// Vertical case: the lower end moves to l, and the original line is joined to d's
				// top.
				if ( line.StartPoint.Y < line.EndPoint.Y )
				{
					ConnectAndMove(l.EndCPoint,line.EndCPoint.connectedPoint);
					ConnectAndMove(line.EndCPoint,d.oCPSide(CPoint.Sides.Top));
					ConnectAndMove(l.StartCPoint,d.oCPSide(CPoint.Sides.Bottom));
				}
				else
				{
					ConnectAndMove(l.EndCPoint,line.StartCPoint.connectedPoint);
					ConnectAndMove(line.StartCPoint,d.oCPSide(CPoint.Sides.Top));
					ConnectAndMove(l.StartCPoint,d.oCPSide(CPoint.Sides.Bottom));
				}
				// A source left of the junction connects to its left side, otherwise to its right.
				if (cp.ToParentPoint().X < pt.X )
					Connect(cp,d.oCPSide(CPoint.Sides.Left));
				else
					Connect(cp,d.oCPSide(CPoint.Sides.Right));
			}
			line.RedrawLine();
			line_initialise(l);
			l.RenewType();
		} //ConnectToLine
		#endregion line
		
		#region Connect'ler
		/// <summary>Yuvactan yuvataya cizgi cekip baglanti kurar.
		/// </summary>
		public void ReconnectCP(CPoint[] eCp1, CPoint[] eCp2)
		{
			// Moves existing wires: for each connected point in eCp1, the wire is followed to its
			// far end and that end is rewired to the point at the same index in eCp2. The index
			// advances on unconnected entries too, so eCp2 must be at least as long as eCp1.
			CPoint c1;
			CPoint c2;
			int i = 0;
			foreach ( CPoint cp in eCp1 )
			{
				if ( cp.connectedPoint != null)
				{

					c1 = cp.connectedPoint;
					c1.connectedPoint = null;
					cp.connectedPoint = null;
					
					// Steps through consecutive Line segments, from each line's one end to its
					// other and on to whatever is attached, until c1 sits on a non-line part.
					while ( c1.oParent.GetType() == typeof(ESCS.Line))
					{
						c1 = ((Line)c1.oParent).nextCPoint(c1);
						c1 = c1.connectedPoint;
					}
					
					// c2 is the last line segment's end that was attached to c1; unlinking both
					// frees c1 for the new route.
					c2 = c1.connectedPoint;
					c2.connectedPoint = null;
					c1.connectedPoint = null;
					
					Connect(c1,eCp2[i]);
					
					pnlMainDeselect(c2.oParent); //gänderilen c2 nin rengini düzletmek için
					pnlMain_Delete();			 //pnlMain in tag ine reconnect çizgiy eeklediğinden verileri yenilemesini sağlamak için
				}
				i ++;
			}
		} //ReconnectCP

		/// <summary>
		/// Each endpoint is pushed space pixels outward from its side, and a code is recorded for
		/// connect2: axis letter, endpoint number, and b when the coordinate grew or s when it
		/// shrank. A Right point at (100,50) with space 10 becomes (110,50) with "x1b".
		/// </summary>
		public void Connect(CPoint eCp1, CPoint eCp2)
		{
			// Start for out start
			int x1, y1;

			// End for out end
			int x2, y2; 

			string front1 = "";
			string front2 = "";

			x1 = eCp1.ToParentPoint().X;
			y1 = eCp1.ToParentPoint().Y;
			x2 = eCp2.ToParentPoint().X;
			y2 = eCp2.ToParentPoint().Y;
			CPoint.Sides s1 = eCp1.Side;
			CPoint.Sides s2 = eCp2.Side;
			switch ( s1 )
			{
				case CPoint.Sides.Bottom:
					y1 += space;
					front1 = "y1b";
					break;
				case CPoint.Sides.Left:
					x1 -= space;
					front1 = "x1s";
					break;
				case CPoint.Sides.Right:
					x1 += space;
					front1 = "x1b";
					break;
				case CPoint.Sides.Top:
					y1 -= space;
					front1 = "y1s";
					break;
				default:
					MessageBox.Show("side bellidegil veya null");
					break;
			}
			switch ( s2 )
			{
				case CPoint.Sides.Bottom:
					y2 += space;
					front2 = "y2b";
					break;
				case CPoint.Sides.Left:
					x2 -= space;
					front2 = "x2s";
					break;
				case CPoint.Sides.Right:
					x2 += space;
					front2 = "x2b";
					break;
				case CPoint.Sides.Top:
					y2 -= space;
					front2 = "y2s";
					break;
				default:
					MessageBox.Show("side bellidegil veya null");
					break;
			}
			// The stubbed endpoints and their codes go to connect2, which returns the corner
			// points of the route.
			Point[] points = connect2(x1, y1, front1, x2, y2, front2);

			// Distribute connect points and initialize.
			ConnectPoints(eCp1,eCp2,points);
			Changed = true;
		} //Connect
		/// <summary>
		/// Chooses an orthogonal route that never leaves a stub backwards, in this order: straight,
		/// horizontal-then-vertical L, vertical-then-horizontal L, Z through middleX, Z through
		/// middleY. If none fits, it returns an empty array.
		/// </summary>
		private Point[] connect2(int x1, int y1, string str1, int x2, int y2, string str2)
		{
			int middleX = (x1 + x2) / 2;
			// The midpoint is nudged by space when it falls on an endpoint, so Z routes don't
			// collapse: x1 = x2 = 110 gives middleX 120 with space 10.
			if (middleX == x1 || middleX == x2)
				middleX += space;
			int middleY = (y1 + y2) / 2;
			if (middleY == y1 || middleY == y2)
				middleY += space;
			Point[] result = new Point[0];
			if ( x1 == x2 &&
				(y1 < y2 && str1 != "y1s" && str2 != "y2b" || y1 > y2 && str1 != "y1b" && str2 != "y2s") ||
				y1 == y2 &&
				(x1 < x2 && str1 != "x1s" && str2 != "x2b" || x1 > x2 && str1 != "x1b" && str2 != "x2s"))
			{
				result = new Point[2];
				result[0]=new Point(x1,y1);
				result[1]=new Point(x2,y2);
			}
			else if ( (x1 >=x2 && str1 != "x1b" || x1 <= x2 && str1 != "x1s") &&
				(y1 <= y2 && str2 != "y2b" || y1 >= y2 && str2 != "y2s") )
			{
                    result = new Point[3];
                    result[0] = new Point(x1, y1);
                    result[1] = new Point(x2, y1);
                    result[2] = new Point(x2, y2);
			}
            else if ((x1 <= x2 && str2 != "x2b" || x1 >= x2 && str2 != "x2s") &&
                (y1 <= y2 && str1 != "y1s" || y1 >= y2 && str1 != "y1b"))
            {
                result = new Point[3];
                result[0] = new Point(x1, y1);
                result[1] = new Point(x1, y2);
                result[2] = new Point(x2, y2);
            }
            else if ((middleX <= x1 && str1 != "x1b" || middleX >= x1 && str1 != "x1s") &&
                (middleX <= x2 && str2 != "x2b" || middleX >= x2 && str2 != "x2s"))
            {
                result = new Point[4];
                result[0] = new Point(x1, y1);
                result[1] = new Point(middleX, y1);
                result[2] = new Point(middleX, y2);
                result[3] = new Point(x2, y2);
            }
            else if ((middleY <= y1 && str1 != "y1b" || middleY >= y1 && str1 != "y1s") &&
                (middleY <= y2 && str2 != "y2b" || middleY >= y2 && str2 != "y2s"))
            {
                result = new Point[4];
                result[0] = new Point(x1, y1);
                result[1] = new Point(x1, middleY);
                result[2] = new Point(x2, middleY);
                result[3] = new Point(x2, y2);
            }
            else
            {
                MessageBox.Show("connection2: nokatlarin beklenmedik konumugelmistir. (" +
                    x1.ToString() + "," + y1.ToString() + "),(" +
                    x2.ToString() + "," + y2.ToString() + ") " + str1 + ":" + str2);
            }
			return result;
		} //connect2
		/// <summary>
		/// Builds points.Length + 1 segments: the first runs from eCp1 to points[0], each next one
		/// joins the previous at the next point, and the last ends on eCp2. Three points give four
		/// lines; an empty array gives one line straight from eCp1 to eCp2.
		/// </summary>
		private void ConnectPoints(CPoint eCp1, CPoint eCp2, Point[] points)
		{
			int pointCount = points.Length + 1;
			Line[] l = new Line[pointCount];
			l[0] = new Line();
			ConnectAndMove(l[0].StartCPoint, eCp1);
			for (int i = 1; i < pointCount; i++)
			{
				l[i] = new Line();
				ConnectAndMove(l[i].StartCPoint, l[i-1].EndCPoint, points[i-1]);
			}
			ConnectAndMove(l[pointCount-1].EndCPoint, eCp2);
			for (int i = 0; i < l.Length; i++)
			{
				line_initialise(l[i]);
				l[i].RenewType();
			}
			// The chain is handed to ReduceLines through its first segment once every segment is
			// initialised and typed.
			ReduceLines(l[0]);
		} //ConnectPoints

		/// <summary>
		/// Links the two points in both directions; only an endpoint that belongs to a Line is
		/// moved onto the other's position, so elements and dots stay put.
		/// </summary>
		public void ConnectAndMove(CPoint lCpFrom, CPoint eCpTo)
		{
			lCpFrom.connectedPoint = eCpTo;
			eCpTo.connectedPoint = lCpFrom;
			//if oparent line ise hareket ettir.
			if (lCpFrom.oParent.ToString() == "ESCS.Line")
				lCpFrom.location = eCpTo.ToParentPoint();
		}
		/// <summary>
		/// Joins two line ends at pt; if either owner is not a Line the link is still made, but
		/// nothing is moved and a message box is shown.
		/// </summary>
		public void ConnectAndMove(CPoint lCpFrom, CPoint lCpTo, Point pt)
		{
			lCpFrom.connectedPoint = lCpTo;
			lCpTo.connectedPoint = lCpFrom;
			if (lCpFrom.oParent.ToString() == "ESCS.Line" && lCpTo.oParent.ToString() == "ESCS.Line")
			{
				lCpTo.location = pt;
				lCpFrom.location = pt;
			}
			else
				MessageBox.Show("Error at Form1.ConnectAndMove parametres");

		}
		#endregion Connect'ler
		#endregion Connect procedures

	} //public class frmMain : System.Windows.Forms.Form
} //namespace ESCS
