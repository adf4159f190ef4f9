/*
 * Handles circuit paths, circuit file save and open, image export and printing for the main form.
 * A way is an ArrayList that mixes Elements and CPoints. Walking it marks relays and lamps active
 * and traces the Lines between CPoint pairs that share a modifNode, using the recursive
 * c1ShowWayLoop. Saving flattens the controls on pnlMain into nested ArrayLists in which object
 * references become indexes into one shared CPoint list, then writes a header string and that
 * structure with BinaryFormatter. Opening rebuilds the controls in a fixed order: CPoint
 * placeholders, then elements, lines and dots, then connections. paintCircuit renders the panel
 * for both image export and printing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Resources;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace ESCS
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Walks the way in order and returns true for a null way. Relays, timer relays and lamps
		/// get modifyWay set and State 2. Single-phase motors are passed to c1Motor1Faz with the
		/// way and their index, and the method returns false at once if that call returns false.
		/// CPoint pairs get their connecting lines marked through c1ShowWay.
		/// </summary>
		public bool c1ActivateWay(System.Collections.ArrayList way)
		{
			if(way == null)return true;
			Elements element;
			CPoint old_cp = null;
			int position = 0;
			// position counts every item, elements and CPoints alike, so it is the item's index
			// within way.
			foreach(object i in way)
			{
				if(i.GetType() == typeof(ESCS.Elements))
				{
					element = (Elements)i;
					switch (element.Type)
					{
						case Elements.ElementType.Role:
						case Elements.ElementType.ZamanRolesi:
						case Elements.ElementType.TersZamanRolesi:
						case Elements.ElementType.Lamba:
							element.modifyWay = true;
							element.State = 2;
							break;
						case Elements.ElementType.BirFazMotor:
						case Elements.ElementType.BirFazMotor2:
                            if (c1Motor1Faz(element, way, position)==false){ return false; }
							break;
					}
				}
				else if(i.GetType() == typeof(ESCS.CPoint))
				{
					// Elements between two CPoints do not reset old_cp, so the pair is the
					// previous CPoint and this one, even when elements lie between them in the
					// list.
					if((old_cp != null)&&(old_cp.modifNode == ((CPoint)i).modifNode))
					{
						c1ShowWay(old_cp,(CPoint)i);
					}
					old_cp = (CPoint)i;
				}
				position ++;
			}
			return true;
		}
		/// <summary>
		/// Restores every Line on the panel to its BaseColor, clearing any highlight left by an
		/// earlier preview.
		/// </summary>
		public void c1ResetAllLines()
		{
			foreach(object o in pnlMain.Controls)
			{
				if(o.GetType()==typeof(Line))
				{
					Line l = (Line)o;
					l.BackColor = l.BaseColor;
				}
			}
		}
		/// <summary>
		/// Uses the same CPoint pairing as c1ActivateWay but only colours the found lines blue
		/// after resetting all lines. It changes no State and ignores elements.
		/// </summary>
		public void c1PreviewWay(System.Collections.ArrayList way)
		{
			CPoint old_cp = null;
			c1ResetAllLines();
			foreach (object i in way)
			{
				if(i.GetType() == typeof(ESCS.CPoint))
				{
					if((old_cp != null)&&(old_cp.modifNode == ((CPoint)i).modifNode))
					{
						CPoint _cp1 = old_cp;
						CPoint _cp2 = (CPoint)i;

						System.Collections.ArrayList alWayLine = new ArrayList();
						System.Collections.ArrayList wayLine = new ArrayList();
						
						alWayLine.Add(wayLine);

						// Called before each search because c1ShowWayLoop skips dot points whose
						// modif flag is already true.
						c1ResetModify();
						c1ShowWayLoop(alWayLine,wayLine,_cp1,_cp2);

						// c1ShowWayLoop removes every branch list that does not end at cp2, so an
						// empty alWayLine means no line path from cp1 reaches cp2.
						if(alWayLine.Count == 0)
						{
							MessageBox.Show("Bu iki nokta bir ModifNodun icinde degil.");
						}
						foreach (System.Collections.ArrayList wL in alWayLine)
						{
							foreach (Line l in wL)
							{
								l.BackColor = System.Drawing.Color.Blue;
							}
						}
					}
					old_cp = (CPoint)i;
				}
			}
            MessageBox.Show("this way is just added fn:c1PrewiewWay(way)");
		}
		/// <summary>
		/// Finds the line paths from cp1 to cp2 as the preview does, but sets each found line to
		/// State 2 with modifyWay on.
		/// </summary>
		private void c1ShowWay(CPoint cp1,CPoint cp2)
		{
			System.Collections.ArrayList alWayLine = new System.Collections.ArrayList();
			System.Collections.ArrayList wayLine = new System.Collections.ArrayList();
			alWayLine.Add(wayLine);

			c1ResetModify();
			c1ShowWayLoop(alWayLine,wayLine,cp1,cp2);

			if(alWayLine.Count == 0)
			{
				MessageBox.Show("Bu iki nokta bir ModifNodun icinde degil.");
			}
			foreach (System.Collections.ArrayList wL in alWayLine)
			{
				foreach (Line l in wL)
				{
					l.State = 2;
					l.modifyWay = true;
				}
			}
		}

		/// <summary>
		/// Depth-first search that collects lines into wayLine. From cp1 it follows Line after
		/// Line, adding each one and jumping to the line's other end. At an element it stops,
		/// keeping wayLine only if the element's point is connected directly to cp2. At a dot it
		/// clones wayLine once for each unvisited, connected dot point and recurses on each clone.
		/// Example: line A reaches a dot with three points; the entry point is already marked, so
		/// two clones [A] are searched, and one that reaches cp2 through line B stays as [A,B].
		/// </summary>
		private void c1ShowWayLoop(System.Collections.ArrayList alWayLine,System.Collections.ArrayList wayLine,CPoint cp1,CPoint cp2)
		{
			Line oNextLine;

			// The parent type is compared by its ToString name. Each step marks both joined points
			// through c1ModifCP before moving on.
			while(cp1.ConnectedParent.ToString() == "ESCS.Line")
			{
				c1ModifCP(cp1,true);cp1 = cp1.connectedPoint;c1ModifCP(cp1,true);

				oNextLine = (Line)cp1.oParent;
				wayLine.Add(oNextLine);
				cp1 = oNextLine.nextCPoint(cp1);
			}
			if(cp1.ConnectedParent.GetType() == typeof(ESCS.Elements))
			{
				// This is the only ending that returns early, so it is the only one whose wayLine
				// stays in alWayLine.
				if(cp1.connectedPoint == cp2) return;
			}
			else if(cp1.ConnectedParent.GetType() == typeof(ESCS.Dot))
			{
				c1ModifCP(cp1,true);cp1 = cp1.connectedPoint;c1ModifCP(cp1,true);
				for(int i = 0;i<((Dot)cp1.oParent).mCPointLength();i++)
				{
					CPoint cp = ((Dot)cp1.oParent).oCPoint(i);
					// The point the search entered by was just marked through c1ModifCP, so it is
					// not taken again; points with nothing connected are skipped.
					if((cp.modif == false)&&(cp.ConnectedParent != null))
					{
						System.Collections.ArrayList al;
						al = (ArrayList)wayLine.Clone();
						alWayLine.Add(al);
						c1ShowWayLoop(alWayLine,al,cp,cp2);
					}
				}
			}
			// Reached at dead ends, at elements not joined to cp2, and after branching at a dot.
			// Removing this list leaves only the cloned branches that succeeded, or nothing.
			alWayLine.Remove(wayLine);
		}
		/// <summary>
		/// Merges rescan requests so that at most one c1ScanCircuit2 runs per tick. The flag is
		/// cleared before the scan, so a request raised during the scan runs on the next tick.
		/// </summary>
		private void scanTimer_Tick(object sender, System.EventArgs e)
		{
			if(mRescan == true)
			{
				mRescan = false;
				c1ScanCircuit2();
			}
		}
		/// <summary>
		/// The bitmap is sized to DisplayRectangle, the panel's whole scrollable area, so the
		/// export covers the full circuit rather than only the visible part.
		/// </summary>
		private void pnlMain_SaveImage(System.Drawing.Imaging.ImageFormat imFormat, string imFileName)
		{
			// Create a new blank image.
			Bitmap MyImage = new Bitmap(pnlMain.DisplayRectangle.Width, pnlMain.DisplayRectangle.Height);
			
			// Create a Graphics object from the image.
			Graphics MyGraphics = System.Drawing.Graphics.FromImage(MyImage);

			// Create a paint event containg the graphics object and the sizes to draw.
			PaintEventArgs e = new PaintEventArgs(MyGraphics,new Rectangle(pnlMain.Location, pnlMain.Size));

			// Draw the complete image to our graphics object using the Onpaint event
			paintCircuit(e);

			// Save the image off to disk.
			MyImage.Save(imFileName,imFormat);
			// Cleanup.
			MyGraphics.Dispose();
			MyImage.Dispose();
		}
		/// <summary>
		/// Save As always shows the dialog; a plain save shows it only when there is no FileName.
		/// Choosing an image format (filter 2 to 5) exports a picture and returns without changing
		/// FileName or Changed. Cancelling the dialog returns without saving.
		/// </summary>
		private void pnlMain_Save(bool saveAs)
		{
			if(saveAs || FileName == "" || FileName == null)
			{
				if(saveAs)
				{
					saveFileDialog1.Filter = "EKTS files|*.esc|Bitmap image (*.bmp)|*.bmp|Gif image (*.gif)|*.gif|JPEG Image (*.jpg)|*.jpg|Png Image (*.png)|*.png";
				}
				else
				{
					saveFileDialog1.Filter = "EKTS files|*.esc";
				}
				if(saveFileDialog1.ShowDialog()==DialogResult.OK && saveFileDialog1.FileName.Length>0)
				{
					// FilterIndex is 1-based and follows the order of the Filter string: 1 is
					// .esc, 2 is bmp, 3 gif, 4 jpeg, 5 png.
					switch(saveFileDialog1.FilterIndex)
					{
						case 1:break;
						case 2://bmp
							pnlMain_SaveImage(System.Drawing.Imaging.ImageFormat.Bmp,saveFileDialog1.FileName);
							return;
						case 3://gif
							pnlMain_SaveImage(System.Drawing.Imaging.ImageFormat.Gif,saveFileDialog1.FileName);
							return;
						case 4://jpeg
							pnlMain_SaveImage(System.Drawing.Imaging.ImageFormat.Jpeg,saveFileDialog1.FileName);
							return;
						case 5://png
							pnlMain_SaveImage(System.Drawing.Imaging.ImageFormat.Png,saveFileDialog1.FileName);
							return;
					}
					FileName = saveFileDialog1.FileName;
					// Shows the part after the last backslash; with no backslash, LastIndexOf
					// gives -1, so Substring(0) keeps the whole name.
					this.Text = "EKTS - " + FileName.Substring(FileName.LastIndexOf(@"\")+1);
				}
				else
				{
					return;
				}
			}
			// In a WinForms auto-scroll panel, child Locations shift with the scroll position.
			// Resetting the scroll to 0,0 makes the stored locations independent of the current
			// view.
			pnlMain.AutoScrollPosition = new Point(0,0);
			statusBar1.Text = htCaptionsGet("statusSaving");
			Elements element;
			Dot dot;
			Line l;
			System.Collections.ArrayList alElements = new ArrayList();
			System.Collections.ArrayList alLines = new ArrayList();
			System.Collections.ArrayList alCPoints = new ArrayList();
			System.Collections.ArrayList alDots = new ArrayList();
			System.Collections.ArrayList alElementsC = new ArrayList();
			System.Collections.ArrayList alLinesC = new ArrayList();
			System.Collections.ArrayList alDotsC = new ArrayList();
			System.Collections.ArrayList alFile = new ArrayList();
			System.Collections.ArrayList alCPointsC = new ArrayList();
			System.Collections.ArrayList alLabels = new ArrayList();
			System.Collections.ArrayList alOthers = new ArrayList();

			progressBar1.Visible = true;
			progressBar1.Value = 0;

			// Elements, lines and dots are collected together with their CPoints into alCPoints,
			// in control order. A point's position in alCPoints is the id that every saved record
			// uses.
			foreach(object o in pnlMain.Controls)
			{
				switch(o.ToString())
				{
					case "ESCS.Elements":
						element = (Elements)o;
						alElements.Add(o);
						for(int i1=0;i1<element.mCPointLength();i1++)
						{
							alCPoints.Add(element.oCPoint(i1));
						}
						break;
                    case "ESCS.Line":
                        l = (Line)o;
                        // line1, dot1 and dot2 are helper controls that pnlMain_New re-adds
                        // itself, so they are not saved; continue also skips the label check
                        // below.
                        if (l == line1) continue;
                        alLines.Add(o);
                        alCPoints.Add(l.StartCPoint);
                        alCPoints.Add(l.EndCPoint);
						break;
                    case "ESCS.Dot":
						dot = (Dot)o;
						if(dot == dot1 || dot == dot2)continue;
						alDots.Add(o);
						for(int i1=0;i1<dot.mCPointLength();i1++)
						{
							alCPoints.Add(dot.oCPoint(i1));
						}
						break;
				}
				if(o.GetType()==typeof(System.Windows.Forms.Label))
				{
					System.Windows.Forms.Label lab = (System.Windows.Forms.Label)o;
					// Only labels tagged "desc" are saved, each as [Location, Size, Text].
					if(lab.Tag.ToString() == "desc")
					{
						ArrayList alTempLabel = new ArrayList();
						alTempLabel.Add(lab.Location);
						alTempLabel.Add(lab.Size);
						alTempLabel.Add(lab.Text);
						alLabels.Add(alTempLabel);
					}
				}
			}
			progressBar1.Value = 20;
			// Element record layout: 0 type, 1 location, 2 and 3 label locations, 4 and 5 label
			// texts, 6 linked-element indexes, 7 CPoint ids, 8 label2 enabled, 9 rotation, 10
			// colour. pnlMain_Open reads the record by these positions.
			foreach(ESCS.Elements e in alElements)
			{
				ArrayList alTemp = new ArrayList();
				ArrayList alElementsTemp = new ArrayList();
				ArrayList alCPointsTemp = new ArrayList();

                alTemp.Add(e.Type);
				alTemp.Add(e.Location);
                alTemp.Add(e.label1.Location);
                alTemp.Add(e.label2.Location);
                alTemp.Add(e.label1.Text);
                alTemp.Add(e.label2.Text);

				foreach(Elements ee in e.alElements)
				{
					// IndexOf returns -1 for a linked element that is not on the panel.
					alElementsTemp.Add(alElements.IndexOf(ee));
				}
				alTemp.Add(alElementsTemp);

				for(int i1=0;i1<e.mCPointLength();i1++)
				{
					alCPointsTemp.Add(alCPoints.IndexOf(e.oCPoint(i1)));
				}
				alTemp.Add(alCPointsTemp);

                alTemp.Add(e.label2.Enabled);
                alTemp.Add(e.Rotation);
                alTemp.Add(e.mColor);

				alElementsC.Add(alTemp);
                Trace.WriteLine(e.Type);
			}
			progressBar1.Value = 40;
			// Line record layout: type, start point, end point, start CPoint id, end CPoint id.
			foreach(Line li in alLines)
			{
				ArrayList alTemp = new ArrayList();
				alTemp.Add(li.Type);
				alTemp.Add(li.StartPoint);
				alTemp.Add(li.EndPoint);
				alTemp.Add(alCPoints.IndexOf(li.StartCPoint));
				alTemp.Add(alCPoints.IndexOf(li.EndCPoint));
				alLinesC.Add(alTemp);
			}
			progressBar1.Value = 60;
			foreach(Dot d in alDots)
			{
				ArrayList alTemp = new ArrayList();
				ArrayList alCPTemp = new ArrayList();

				alTemp.Add(d.Origin);
				for(int i1=0;i1<d.mCPointLength();i1++)
				{
					alCPTemp.Add(alCPoints.IndexOf(d.oCPoint(i1)));
				}
				alTemp.Add(alCPTemp);
				alDotsC.Add(alTemp);
			}
			progressBar1.Value = 80;
			int ki = 0;
			foreach(ESCS.CPoint cp in alCPoints)
			{
				ArrayList alTemp = new ArrayList();
				alTemp.Add(cp.Side);
				// The connection is stored as an id into alCPoints. It is -1 when the point is
				// unconnected or its partner is not in the list, and pnlMain_Open reads -1 as no
				// connection.
				alTemp.Add(alCPoints.IndexOf(cp.connectedPoint));
				System.Diagnostics.Trace.WriteLine(ki.ToString()+". "+cp.oParent.ToString()+"\t"+alTemp[0].ToString()+"\t"+alTemp[1].ToString());
				ki++;
				alCPointsC.Add(alTemp);
			}
			alOthers.Add(pnlSummary.Visible);
			alOthers.Add(pnlSummary.Location);

			progressBar1.Value = 90;

			// Section order in the file: 0 elements, 1 lines, 2 dots, 3 CPoints, 4 labels, 5 other
			// settings. pnlMain_Open reads each section by this position.
			alFile.Add(alElementsC);
			alFile.Add(alLinesC);
			alFile.Add(alDotsC);
			alFile.Add(alCPointsC);
			alFile.Add(alLabels);
			alFile.Add(alOthers);
			progressBar1.Value = 95;

			// The header string is written first and is read back as the first object by
			// pnlMain_Open before the data structure.
			Stream ESCwrite = File.Create(FileName);
			BinaryFormatter serializer = new BinaryFormatter();
			serializer.Serialize(ESCwrite,"BU DOSYA EKTS PROGRAMININ DOSYASIDIR");
			serializer.Serialize(ESCwrite,alFile);
			ESCwrite.Close();
			progressBar1.Value = 100;
			progressBar1.Visible = false;
			statusBar1.Text="";
			// Changed is cleared only after the write completes; pnlMain_New checks it to tell
			// whether saving on Yes succeeded.
			Changed = false;
		}
		private void pnlMain_Open()
		{
			Elements element;
			Dot dot;
			Line l;
			CPoint cp1, cp0;
			int iPointedId;

			ArrayList alElements = new ArrayList();
			ArrayList alLines = new ArrayList();
			ArrayList alCPoints = new ArrayList();
			ArrayList alDots = new ArrayList();
			ArrayList alLabels = new ArrayList();

			System.Collections.ArrayList alFile = new ArrayList();
			System.Collections.ArrayList alDotsC = new ArrayList();
			System.Collections.ArrayList alLinesC = new ArrayList();
			System.Collections.ArrayList alCPointsC = new ArrayList();
			System.Collections.ArrayList alLabelsC = new ArrayList();
			System.Collections.ArrayList alOthers = new ArrayList();

			strStatus = "stOpening";
			statusBar1.Text = htCaptionsGet(strStatus);
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				Stream ESCread = openFileDialog1.OpenFile();
                if (ESCread != null)
                {
				    progressBar1.Visible = true;
				    progressBar1.Value = 0;
				    string headerInfo;
				    BinaryFormatter serializer = new BinaryFormatter();
				    // The binder limits the types the file may contain, see CircuitFileBinder.
				    serializer.Binder = new CircuitFileBinder();
				    // Any failure while reading shows alertError12 and returns before the panel is
				    // touched; the finally block closes the stream in either case.
				    try
				    {
					    headerInfo = serializer.Deserialize(ESCread).ToString();
					    //Deserialise.
					    alFile = (ArrayList)serializer.Deserialize(ESCread);
				    }
				    catch (Exception)
				    {
					    progressBar1.Visible = false;
					    MessageBox.Show(htCaptionsGet("alertError12"));
					    return;
				    }
				    finally
				    {
					    ESCread.Close();
				    }
				    FileName = openFileDialog1.FileName;
				    this.Text = "EKTS - "+FileName.Substring(FileName.LastIndexOf(@"\")+1);
                    
				}
				else return;
			}
			else	return;
			pnlMain.SuspendLayout();
			progressBar1.Value = 10;
			int i=0;

			// Creates placeholder CPoints in id order, holding each point's side and its connected
			// id in tag. Their list positions match the ids saved in every record.
			foreach(System.Collections.ArrayList alTemp in (System.Collections.ArrayList)alFile[3])
			{
				cp1 = new CPoint(null);
				alCPoints.Add(cp1);
				cp1.Side = (CPoint.Sides)alTemp[0];
				cp1.tag = alTemp[1];
				Trace.WriteLine(i.ToString()+". "+alTemp[0].ToString()+"\t"+alTemp[1].ToString());
				i ++;
			}
			progressBar1.Value = 20;
			foreach(System.Collections.ArrayList alTemp in (System.Collections.ArrayList)alFile[0])
			{
				element = new Elements((ESCS.Elements.ElementType)alTemp[0]);
				// Records from older files are shorter, so fields 8 to 10 are applied only when
				// present. Rotation is set before the element is added to the panel.
				if(alTemp.Count >= 10)
				{
					element.Rotation = (int)alTemp[9];
				}
				pnlMainAdd(element);
				alElements.Add(element);
				element.Location = (Point)alTemp[1];
                element.label1.Location = (Point)alTemp[2];
                element.label2.Location = (Point)alTemp[3];
                element.label1.Text = (string)alTemp[4];
                element.label2.Text = (string)alTemp[5];
                // int1 is parsed from the label2 text, so label text that is not a number throws
                // here.
                element.int1 = int.Parse(element.label2.Text);
                // Tag temporarily holds the linked-element indexes, which are resolved once all
                // elements exist.
                element.Tag = alTemp[6];
                Trace.WriteLine(element.Type);

				for(i=0;i<element.mCPointLength();i++)
				{
					cp0 = element.oCPoint(i);
					iPointedId = (int)((System.Collections.ArrayList)alTemp[7])[i];
					cp1 = (CPoint)alCPoints[iPointedId];
					cp0.Side = cp1.Side;
					cp0.tag = cp1.tag;
					// Side and tag are copied before the real point replaces the placeholder at
					// the same id, so its saved connection id is kept.
					alCPoints[iPointedId] = element.oCPoint(i);
				}
                if (alTemp.Count >= 9)
                {
                    pnlMain_Label2(element, (bool)alTemp[8]);
                }
                if (alTemp.Count >= 11)
                {
                    element.mColor = (Color)alTemp[10];
                }
			}
			progressBar1.Value = 40;
            Trace.WriteLine("----------------------------------------");
			foreach(System.Collections.ArrayList alTemp in (System.Collections.ArrayList)alFile[1])
			{
				l = new Line();
				l.StartCPoint.location = (Point)alTemp[1];
				l.EndCPoint.location = (Point)alTemp[2];
				l.Type = alTemp[0].ToString();
				cp0 = l.StartCPoint;
				iPointedId = (int)alTemp[3];
				cp1 = (CPoint)alCPoints[iPointedId];
				cp0.Side = cp1.Side;
				cp0.tag = cp1.tag;
				alCPoints[iPointedId] = l.StartCPoint;
                Trace.WriteLine(iPointedId.ToString() + ". " + ((CPoint)alCPoints[iPointedId]).oParent.ToString() + "\t" + ((CPoint)alCPoints[iPointedId]).tag.ToString());

                cp0 = l.EndCPoint;
                iPointedId = (int)alTemp[4];
                cp1 = (CPoint)alCPoints[iPointedId];
                cp0.Side = cp1.Side;
                cp0.tag = cp1.tag;
                alCPoints[iPointedId] = l.EndCPoint;
                Trace.WriteLine(iPointedId.ToString() + ". " + ((CPoint)alCPoints[iPointedId]).oParent.ToString() + "\t" + ((CPoint)alCPoints[iPointedId]).tag.ToString());

				// Called after both endpoints have their locations and ids set.
				line_initialise(l);
			}
			progressBar1.Value = 60;
			foreach(System.Collections.ArrayList alTemp in (System.Collections.ArrayList)alFile[2])
			{
				// dot_initialise runs before Origin is set; the dot's points then replace their
				// placeholders as the element points do.
				dot = new Dot(true);

				dot_initialise(dot);

				dot.Origin = (Point)alTemp[0];
				for(i=0;i<dot.mCPointLength();i++)
				{
					cp0 = dot.oCPoint(i);
					iPointedId = (int)((System.Collections.ArrayList)alTemp[1])[i];
					cp1 = (CPoint)alCPoints[iPointedId];
					cp0.Side = cp1.Side;
					cp0.tag = cp1.tag;
					alCPoints[iPointedId] = dot.oCPoint(i);
				}

			}
			progressBar1.Value = 70;
			// Links are resolved only now because an index can refer to an element that comes
			// later in the list.
			foreach(Elements e in alElements)
			{
				foreach(int temp in (ArrayList)e.Tag)
				{
					e.alElements.Add(alElements[temp]);
				}
			}
            Trace.WriteLine("-----------------------------");
            int iCPoint = 0, iEnum = 0;
			progressBar1.Value = 80;
			foreach(CPoint temp in alCPoints)
			{
				// tag -1 means no connection; any other tag is an id in alCPoints, which by this
				// point holds the real points. The oParent check only guards the trace output.
				if(((int)temp.tag) != -1)
				{
					temp.connectedPoint = (CPoint)alCPoints[((int)temp.tag)];
				}
                if (temp.oParent != null)
                {
                    Trace.WriteLine(iEnum.ToString()+":"+iCPoint.ToString() + ". " + temp.oParent.ToString() + "\t" + temp.Side + "\t" + temp.tag);
                    iEnum++;
                }
                iCPoint++;
			}
            
			progressBar1.Value = 95;

            // Older files lack the labels and other-settings sections, so each is read only when
            // present.
            if (alFile.Count > 4)
            {
                foreach (System.Collections.ArrayList alTemp in (System.Collections.ArrayList)alFile[4])
                {
                    pnlMain_addLabel((string)alTemp[2], (System.Drawing.Point)alTemp[0], (System.Drawing.Size)alTemp[1]);
                }
            }
            if (alFile.Count > 5)
            {
                alOthers = (ArrayList)alFile[5];
                pnlMainShowSum((bool)alOthers[0]);
                pnlSummary.Location = (Point)alOthers[1];

            }

			progressBar1.Value = 100;
			pnlMain.ResumeLayout(true);
			progressBar1.Visible = false;
			strStatus = "stIdle";
			statusBar1.Text = htCaptionsGet(strStatus);
			generateUsedElementsDataGrid();
		}
		/// <summary>
		/// Asks to save unsaved changes first. Returns false when the user cancels, or when Yes was
		/// chosen but Changed is still true because the save did not happen. Otherwise it clears
		/// the panel, re-adds the form's helper controls and resets the file name.
		/// </summary>
		private bool pnlMain_New()
		{ 
			strStatus = "stNewFile";
			if(Changed == true)
			{
				System.Windows.Forms.DialogResult DR;
				string fn;
				if(FileName == null || FileName == "")
				{
					fn = htCaptionsGet("frmMainText");
				}
				else
				{
					fn = FileName;
				}
				DR = System.Windows.Forms.MessageBox.Show(htCaptionsGet("alertSaveChanges") + fn + " ?","EKTS",MessageBoxButtons.YesNoCancel,MessageBoxIcon.Question);
				switch (DR)
				{
					case DialogResult.Yes:pnlMain_Save(false);if(Changed)return false;break;
					case DialogResult.No:break;
					case DialogResult.Cancel:return false;
					default:System.Windows.Forms.MessageBox.Show("different return value from dialog in pnlMain_New()");break;
				}
			}
			State = 0;
			pnlMain.SuspendLayout();
			pnlMain.Controls.Clear();
			pnlMain.Controls.AddRange(new System.Windows.Forms.Control[]{dot1,dot2,textBox1,textBox2,line1,comboBox1,pnlSummary});

			FileName = "";
			this.Text = "EKTS - "+htCaptionsGet("frmMainText");
			Changed = false;
			strStatus = "stIdle";

			generateUsedElementsDataGrid();

			pnlMain.ResumeLayout(true);
			return true;
		}

		/// <summary>
		/// Adds the clicked menu item's index plus one to the rotation, so the first item adds 1
		/// and the second adds 2.
		/// </summary>
		private void cntMenuRotate_Click(object sender, System.EventArgs e)
        {
			((Elements)contextMenu1.SourceControl).Rotation = ((Elements)contextMenu1.SourceControl).Rotation + ((MenuItem)sender).Index + 1;
        }

		/// <summary>
		/// Renders the whole circuit once. alPrintVars holds [bitmap, column, row] between
		/// PrintPage calls, and EndPrint disposes the bitmap.
		/// </summary>
		private void printDocument1_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			// Create a new blank image.
			alPrintVars = new System.Collections.ArrayList();
			Bitmap MyImage = new Bitmap(pnlMain.DisplayRectangle.Width, pnlMain.DisplayRectangle.Height);
			
			// Create a Graphics object from the image.
			Graphics MyGraphics = System.Drawing.Graphics.FromImage(MyImage);

			// Create a paint event containg the graphics object and the sizes to draw.
			PaintEventArgs MyEvent = new PaintEventArgs(MyGraphics,new Rectangle(pnlMain.Location, pnlMain.Size));

			// Draw the complete image to our graphics object using the Onpaint event
			paintCircuit(MyEvent);
			
			MyGraphics.Dispose();
			alPrintVars.Add(MyImage);
			alPrintVars.Add(0);
			alPrintVars.Add(0);
		}

		private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
			System.Drawing.Bitmap MyImage = (Bitmap)alPrintVars[0];
			System.Drawing.Rectangle r = new Rectangle(0,0,MyImage.Width,MyImage.Height);
			int currentcol = (int)alPrintVars[1];
			int currentrow = (int)alPrintVars[2];
			
			Rectangle posup;
			int numcols,numrows;

			Rectangle bounds = e.MarginBounds;

			// Tile count is the image size divided by the margin size, plus one. Example: a
			// 1500-pixel-wide image with 700-pixel margins gives 1500/700 + 1 = 3 columns.
			numcols = (r.Width)/(bounds.Width)+1;
			numrows = (r.Height)/(bounds.Height)+1;
			posup = new Rectangle(0, 0, bounds.Width, bounds.Height);
			// Moves the source rectangle to the current tile, which DrawImage scales into the page
			// margins.
			posup.Offset(currentcol * bounds.Width, currentrow * bounds.Height);
			Trace.WriteLine("print page col="+currentcol+" : row="+currentrow);
			e.Graphics.DrawImage(MyImage,bounds,posup,GraphicsUnit.Pixel);
			// Pages print left to right, then top to bottom; HasMorePages turns false only after
			// the last column of the last row.
			e.HasMorePages = true;

			currentcol ++;
			if(currentcol == numcols)
			{
				currentcol = 0;
				currentrow ++;
				if(currentrow == numrows)
				{
					e.HasMorePages = false;
				}
			}
			alPrintVars[1] = currentcol;
			alPrintVars[2] = currentrow;
		}

		private void printDocument1_EndPrint(object sender, System.Drawing.Printing.PrintEventArgs e)
		{
			((Bitmap)alPrintVars[0]).Dispose();
			alPrintVars.Clear();
		}

        /// <summary>
        /// Clears to white and draws elements, dots and "desc" labels shifted by the scroll offset,
        /// so they sit at their full-canvas positions. Lines are drawn at their StartPoint and
        /// EndPoint without that shift. Every translation is undone after its draw so shifts do not
        /// pile up. The summary panel gets an extra shift by its own location before paintSummary
        /// draws it.
        /// </summary>
        private void paintCircuit(System.Windows.Forms.PaintEventArgs e)
        {
            
            Dot d;
			Line l;
			System.Windows.Forms.Label lab;
			// AutoScrollPosition is negative when scrolled, so negating it gives the offset.
			// Example: scrolled 100 down gives Y = -100, an offset of +100, and a control at Y =
			// 20 is drawn at 120.
			System.Drawing.Point scrollPosition = new Point(-pnlMain.AutoScrollPosition.X , -pnlMain.AutoScrollPosition.Y);

			e.Graphics.Clear(Color.White);
			
			foreach(object o in pnlMain.Controls)
			{
				switch(o.GetType().ToString())
				{
					case "ESCS.Elements":
						e.Graphics.TranslateTransform(scrollPosition.X , scrollPosition.Y ,System.Drawing.Drawing2D.MatrixOrder.Append);
						((Elements)o).PaintToWinForm(e);
						e.Graphics.TranslateTransform(-scrollPosition.X , -scrollPosition.Y ,System.Drawing.Drawing2D.MatrixOrder.Append);
						break;
					case "ESCS.Line":
						l = (Line)o;
						if(l == line1)continue;
						
						e.Graphics.DrawLine(System.Drawing.Pens.Black,l.StartPoint,l.EndPoint);
						break;
					case "ESCS.Dot":
						d = (Dot)o;
						if(d == dot1 || d == dot2)continue;					
						e.Graphics.TranslateTransform(scrollPosition.X , scrollPosition.Y ,System.Drawing.Drawing2D.MatrixOrder.Append);
						e.Graphics.FillEllipse(System.Drawing.Brushes.Black,d.Location.X,d.Location.Y,(d.Size.Width)-1,(d.Size.Height)-1);
						e.Graphics.TranslateTransform(-scrollPosition.X, -scrollPosition.Y , System.Drawing.Drawing2D.MatrixOrder.Append);
						break;
				}
				if(o.GetType()==typeof(System.Windows.Forms.Label))
				{
					lab = (System.Windows.Forms.Label)o;
					if(lab.Tag.ToString() == "desc")
					{
						e.Graphics.TranslateTransform(scrollPosition.X , scrollPosition.Y ,System.Drawing.Drawing2D.MatrixOrder.Append);
						e.Graphics.DrawString(lab.Text,lab.Font,System.Drawing.Brushes.Black,new RectangleF(lab.Location,lab.Size));
						e.Graphics.TranslateTransform(-scrollPosition.X, -scrollPosition.Y , System.Drawing.Drawing2D.MatrixOrder.Append);
					}
				}
			}
			if(pnlSummary.Visible)
			{
				e.Graphics.TranslateTransform(scrollPosition.X , scrollPosition.Y ,System.Drawing.Drawing2D.MatrixOrder.Append);
				e.Graphics.TranslateTransform(pnlSummary.Location.X,pnlSummary.Location.Y,System.Drawing.Drawing2D.MatrixOrder.Append);
				paintSummary(e);
				e.Graphics.TranslateTransform(-pnlSummary.Location.X,-pnlSummary.Location.Y,System.Drawing.Drawing2D.MatrixOrder.Append);
				e.Graphics.TranslateTransform(-scrollPosition.X, -scrollPosition.Y , System.Drawing.Drawing2D.MatrixOrder.Append);
			}
        }

        private void printPreviewDialog1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            printPreviewDialog1.Hide();
            e.Cancel = !printPreviewDialog1.Modal; //a modal dialog is kept when it closes; Mono ends ShowDialog only then
        }

		/// <summary>
		/// Resolves each type name by its recorded assembly, falling back to this program's
		/// assembly. Only ArrayList, Point, Size, Color, string, primitive types and enums declared
		/// in this assembly are accepted. Any other type throws SerializationException, which
		/// pnlMain_Open catches and reports.
		/// </summary>
		private sealed class CircuitFileBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName, false);
				if(type == null)
				{
					// Used when the recorded assembly name does not resolve the type.
					type = typeof(frmMain).Assembly.GetType(typeName, false);
				}
				if(type == null || !(type == typeof(ArrayList) || type == typeof(Point) || type == typeof(Size) || type == typeof(Color) || type == typeof(string) || type.IsPrimitive || (type.IsEnum && type.Assembly == typeof(frmMain).Assembly)))
				{
					throw new SerializationException("Unexpected type in circuit file: " + typeName);
				}
				return type;
			}
		}
    }
}
