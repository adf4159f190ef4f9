/*
 * Draws the summary table of used elements on pnlSummary, lets the user drag that panel, sizes
 * pnlMain to the bounding box of its content and shifts all content by an offset.
 * initSummaryVariables fills alSummaryHeader and alSumWidht before generateUsedElementsDataGrid
 * builds the rows in alSummary, and paintSummary reads all three. It draws nothing when rows exist
 * but alSumWidht is still null. pnlMain_CalculateSize and pnlMain_SetOffset walk the same kinds of
 * controls, and both count pnlSummary only while it is visible.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

namespace ESCS
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		#region Summary
		/// <summary>
		/// Header texts sit at alSumWidht[0..2] and the two header elements at alSumWidht[3] and
		/// [4], each padded by yOff, and the same values mark the vertical grid lines. Each row is
		/// an icon element, a type text, a quantity and a list of label triples; each triple takes
		/// its own 14-pixel line, and the row is at least as tall as its icon. Example: a row
		/// starting at 30 with a 21-pixel icon and two triples ends at 33+28=61, below the icon
		/// bottom 54, so its divider lands at 64; with one triple it lands at 57.
		/// </summary>
		private void paintSummary(PaintEventArgs e)
		{
			Font f = new Font("Arial", 10);
			int yOff = 3;
			int yPos = 0;			
			if(alSummary.Count > 0)
			{
				if(alSumWidht == null)
				{
					f.Dispose();
					return;
				}
				// header
				Elements tmpElement = (Elements) alSummaryHeader[4];
				e.Graphics.FillRectangle(Brushes.White, 0,0,pnlSummary.Width, pnlSummary.Height);
				e.Graphics.FillRectangle(Brushes.Gainsboro, 0, yPos, pnlSummary.Width, tmpElement.Height + yOff*2);
				yPos += yOff;
				e.Graphics.DrawString(alSummaryHeader[1].ToString(), f, Brushes.Black, alSumWidht[0] + yOff, yPos);
				e.Graphics.DrawString(alSummaryHeader[2].ToString(), f, Brushes.Black, alSumWidht[1] + yOff, yPos);
				e.Graphics.DrawString(alSummaryHeader[3].ToString(), f, Brushes.Black, alSumWidht[2] + yOff, yPos);

				tmpElement.Location = new Point(alSumWidht[3]+ yOff, yPos);
				tmpElement.PaintToWinForm(e);
				tmpElement = (Elements) alSummaryHeader[5];
				tmpElement.Location = new Point(alSumWidht[4]+ yOff, yPos);
				tmpElement.PaintToWinForm(e);
				yPos = tmpElement.Height + tmpElement.Location.Y;											
				yPos += yOff;
				e.Graphics.DrawLine(Pens.Gray, 0, yPos, pnlSummary.Width, yPos);
				pnlSummary.Width  = alSumWidht[5];
				e.Graphics.DrawLine(Pens.Gray, alSumWidht[0], 0, alSumWidht[0], pnlSummary.Height); 
				e.Graphics.DrawLine(Pens.Gray, alSumWidht[1], 0, alSumWidht[1], pnlSummary.Height);
				e.Graphics.DrawLine(Pens.Gray, alSumWidht[2], 0, alSumWidht[2], pnlSummary.Height);
				e.Graphics.DrawLine(Pens.Gray, alSumWidht[3], 0, alSumWidht[3], pnlSummary.Height);
				e.Graphics.DrawLine(Pens.Gray, alSumWidht[4], 0, alSumWidht[4], pnlSummary.Height);
				// data
				foreach(ArrayList myALImage in alSummary)
				{
					yPos += yOff;
					tmpElement = (Elements) myALImage[0];
					tmpElement.Location = new Point(yOff, yPos);
					tmpElement.PaintToWinForm(e);
					e.Graphics.DrawString(myALImage[1].ToString(), f, Brushes.Black, alSumWidht[0] + yOff, yPos);
					e.Graphics.DrawString(myALImage[2].ToString(), f, Brushes.Black, alSumWidht[1] + yOff, yPos);
					foreach(ArrayList arrLab in (ArrayList) myALImage[3])
					{
						e.Graphics.DrawString(arrLab[0].ToString(), f, Brushes.Black, alSumWidht[2] + yOff, yPos);
						e.Graphics.DrawString(arrLab[1].ToString(), f, Brushes.Black, alSumWidht[3] + yOff, yPos);
						e.Graphics.DrawString(arrLab[2].ToString(), f, Brushes.Black, alSumWidht[4] + yOff, yPos);
						yPos += 14;
					}
					if(yPos < tmpElement.Height + tmpElement.Location.Y)
						yPos = tmpElement.Height + tmpElement.Location.Y;					
					yPos += yOff;
					e.Graphics.DrawLine(Pens.Gray, 0, yPos, pnlSummary.Width, yPos);
				}
				pnlSummary.Height = yPos;				
			}
			else
			{
				// With no rows the panel shrinks to a fixed size that holds only the no-summary
				// caption.
				pnlSummary.Size = new Size(200,50);
				e.Graphics.DrawString(htCaptionsGet("sumNoSummary"), f, Brushes.Black, 20, 10);
			}
			e.Graphics.DrawRectangle(Pens.Black, 0,0,pnlSummary.Width-1, pnlSummary.Height-1);
			f.Dispose();
		}

		private void pnlSummary_Click(object sender, System.EventArgs e)
		{
			generateUsedElementsDataGrid();
		}

		/// <summary>
		/// Drags the panel only in the normal state with the left button down, moving it by the
		/// cursor's distance from pTemp; a cursor at (15,8) with pTemp at (10,5) moves it 5 right
		/// and 3 down.
		/// </summary>
		private void pnlSummary_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(State == States.Norm && e.Button == MouseButtons.Left)
			{
				pnlSummary.Location = new Point(pnlSummary.Location.X + e.X - pTemp.X,
					pnlSummary.Location.Y + e.Y - pTemp.Y);
			}
		}

		private void pnlSummary_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
		}

		/// <summary>
		/// Order matters: initAlSumWidth reads the header entries, so the header is built first,
		/// and the rows are generated last.
		/// </summary>
		private void initSummaryVariables()
		{
			alSummary = new ArrayList();
			alSummaryHeader = new ArrayList();
			alSummaryHeader.Add("");
			alSummaryHeader.Add(htCaptionsGet("sumElType"));
			alSummaryHeader.Add(htCaptionsGet("sumQuantity"));
			alSummaryHeader.Add(htCaptionsGet("sumLabel"));
			alSummaryHeader.Add(new Elements (Elements.ElementType.AcikKontak));
			alSummaryHeader.Add(new Elements (Elements.ElementType.KapaliKontak));
			initAlSumWidth();
			generateUsedElementsDataGrid();
		}

		/// <summary>
		/// Starting values: about 7 pixels per caption character, e.g. 70 for a 10-character
		/// caption, and the element widths for the two element columns.
		/// </summary>
		private void initAlSumWidth()
		{
			alSumWidht = new int[6];
			alSumWidht[0] = (alSummaryHeader[0].ToString()).Length*7;
			alSumWidht[1] = (alSummaryHeader[1].ToString()).Length*7;
			alSumWidht[2] = (alSummaryHeader[2].ToString()).Length*7;
			alSumWidht[3] = (alSummaryHeader[3].ToString()).Length*7;
			alSumWidht[4] = ((Elements) alSummaryHeader[4]).Width;
			alSumWidht[5] = ((Elements) alSummaryHeader[5]).Width;
		}
		#endregion
		#region Menu events
		private void mnuWindowSummary_Click(object sender, System.EventArgs e)
		{
			pnlMainShowSum(!pnlSummary.Visible);
		}

		private void mnuHelpWeb_Click(object sender, System.EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start("http://www.product-site.example/?ref=EKTS");			
			}
			catch (System.ComponentModel.Win32Exception) //Mono can't open an address itself: the desktop's browser opens it
			{
				System.Diagnostics.Process.Start("xdg-open", "http://www.product-site.example/?ref=EKTS");
			}
		}
		#endregion

		#region pnlMain
		/// <summary>
		/// Computes the union of the bounds of all elements, lines and dots except line1, dot1 and
		/// dot2, of labels tagged "desc" and of the visible summary panel, then gives pnlMain that
		/// union's size. The union starts as (0,0,1,1), so it always includes the origin. The
		/// switch compares the exact runtime type name, and its continue skips the label check for
		/// matched controls.
		/// </summary>
		private void pnlMain_CalculateSize()
		{
			Rectangle rectD = new Rectangle(0,0,1,1);
			foreach(object o in pnlMain.Controls)
			{
				#region switch
				switch(o.GetType().ToString())
				{
					case "ESCS.Elements":
						Elements tmpE = (Elements) o;
						rectD = pnlMain_CheckRectCondition(new Rectangle(tmpE.Location, tmpE.Size),rectD);
						continue;
					case "ESCS.Line":
						Line tmpL = (Line) o;
						if(tmpL == line1)
							continue;
						rectD = pnlMain_CheckRectCondition(new Rectangle(tmpL.Location, tmpL.Size), rectD);
						continue;
					case "ESCS.Dot":
						Dot tmpD = (Dot) o;
						if(tmpD == dot1 || tmpD == dot2)
							continue;
						rectD = pnlMain_CheckRectCondition(new Rectangle(tmpD.Location, tmpD.Size), rectD);
						continue;
				}
				#endregion
				if(o.GetType() == typeof(System.Windows.Forms.Label))
				{
					Label tmpLab = (Label) o;
					if(tmpLab.Tag.ToString() != "desc")
						continue;
					rectD = pnlMain_CheckRectCondition(new Rectangle(tmpLab.Location, tmpLab.Size), rectD);
				}
			}
			if(pnlSummary.Visible)
			{
				rectD = pnlMain_CheckRectCondition( new Rectangle(
					pnlSummary.Location, pnlSummary.Size),rectD);
			}
			pnlMain.SuspendLayout();
			pnlMain.Size = rectD.Size;
			System.Diagnostics.Trace.WriteLine("rectD location:" + rectD.Location);
			System.Diagnostics.Trace.WriteLine("pnl2 pos: " + pnlSummary.Location.ToString());
			System.Diagnostics.Trace.WriteLine("calculated rect: " +rectD.ToString());
			System.Diagnostics.Trace.WriteLine("display rect: " + pnlMain.DisplayRectangle.ToString());
		
			pnlMain.ResumeLayout(true);
		}

		/// <summary>
		/// Negates pt and moves every content control by it, so pt (50,20) shifts the diagram 50
		/// left and 20 up. Unlike pnlMain_CalculateSize it makes no exception for line1, dot1 or
		/// dot2. Elements move through their own Elements_Move with the negated point.
		/// </summary>
		private void pnlMain_SetOffset(Point pt)
		{
			pnlMain.SuspendLayout();
			pt = new Point(-pt.X, -pt.Y);
			foreach(object o in pnlMain.Controls)
			{
				#region switch
				switch(o.GetType().ToString())
				{
					case "ESCS.Elements":
						Elements tmpE = (Elements) o;
						tmpE.Elements_Move( pt);					
						continue;
					case "ESCS.Line":
						Line tmpL = (Line) o;
						tmpL.Location = new Point(tmpL.Location.X + pt.X, tmpL.Location.Y + pt.Y);
						continue;
					case "ESCS.Dot":
						Dot tmpD = (Dot) o;
						tmpD.Location = new Point(tmpD.Location.X + pt.X, tmpD.Location.Y + pt.Y);
						continue;
				}
				#endregion
				#region type
				if(o.GetType() == typeof(System.Windows.Forms.Label))
				{
					Label tmpLab = (Label) o;
					if(tmpLab.Tag.ToString() != "desc")
						continue;
					tmpLab.Location = new Point(tmpLab.Location.X + pt.X, tmpLab.Location.Y + pt.Y);
				}
				#endregion
			}
			if(pnlSummary.Visible)
			{
				pnlSummary.Location = new Point(pnlSummary.Location.X + pt.X,
					pnlSummary.Location.Y + pt.Y);
			}
			pnlMain.ResumeLayout(true);
		}

		/// <summary>
		/// Grows rectD so it covers each edge of rectS and returns the result; each edge only
		/// widens the side it lies beyond. Example: rectD (0,0,1,1) and rectS at (10,20) sized
		/// 30x40 give right 40 and bottom 60, so the result is (0,0,40,60); a left edge at -5 would
		/// move minX to -5.
		/// </summary>
		private Rectangle pnlMain_CheckRectCondition(Rectangle rectS, Rectangle rectD)
		{
			int minX = rectD.Left, maxX = rectD.Right;
			int minY = rectD.Top, maxY = rectD.Bottom;
			if(rectS.Left > maxX)
				maxX = rectS.Left;
			else if(rectS.Left < minX)
				minX = rectS.Left;
			if(rectS.Right > maxX)
				maxX = rectS.Right;
			else if(rectS.Right < minX)
				minX = rectS.Right;
			if(rectS.Top > maxY)
				maxY = rectS.Top;
			else if(rectS.Top < minY)
				minY = rectS.Top;
			if(rectS.Bottom > maxY)
				maxY = rectS.Bottom;
			else if(rectS.Bottom < minY)
				minY = rectS.Bottom;
			rectD = new Rectangle(minX, minY, maxX - minX, maxY - minY);			
			return rectD;
		}

		private void pnlMain_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			
		}
		#endregion
	
		/// <summary>
		/// Toggles the print-limit view. When the printer settings are not valid, the print dialog
		/// is shown first and the toggle happens only on OK. The alert caption appears whenever the
		/// item ends up checked, including after a cancelled dialog.
		/// </summary>
		private void mnuWindowLimits_Click(object sender, System.EventArgs e)
		{
			if(!printDocument1.PrinterSettings.IsValid)
			{
				DialogResult myDR = this.printDialog1.ShowDialog();
				if(myDR == DialogResult.OK)
				{
					mnuWindowLimits.Checked = !mnuWindowLimits.Checked;
					this.pnlMain.Invalidate();	
				}
			}
			else
			{
				mnuWindowLimits.Checked = !mnuWindowLimits.Checked;
				this.pnlMain.Invalidate();
			}
			if(mnuWindowLimits.Checked)
				MessageBox.Show(htCaptionsGet("alertMessage"));
		
		}

		private void pnlMain_Layout_1(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
		
		}
	}
}
