/*
 * Runs the main form's design surface. The panel paint handler draws dashed print page borders,
 * and free text labels can be dragged, resized from their bottom-right corner, or edited in place
 * through textBox2. Menu handlers drive new, open, save, print and language changes. Window layout
 * is saved to a binary escs.cfg file, and captions are loaded from a tab-separated ulng.txt or
 * from a built-in English table. The form also switches menus between design and run mode and
 * builds the data for the used-elements summary. Several fields are shared across these methods:
 * State (editing is allowed only when it equals States.Norm), Changed (set by every edit), iLng
 * (which language column to use) and htCaptions (the caption table).
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ESCS
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Written first by SaveConfig and checked first by LoadConfig. If the stored header does
		/// not match, the whole config file is ignored, so any change to the order or number of
		/// config fields should come with a new header value.
		/// </summary>
		private const string sConfigHeader = "escs.cfg.2";
		/// <summary>
		/// Only Norm is shown here. The code compares State with it to allow label editing and
		/// page-limit drawing, and c1AlertElement acts only when State is something else.
		/// </summary>
		private static class States
		{
			public const int Norm = 0; //design
		}

		#region printpageborders
		/// <summary>
		/// Draws page limits only when the menu item is checked and the form is in design state.
		/// For example, page bounds 1100 high with top and bottom margins of 100 give page_h 900; a
		/// display height of 2000 gives hi = 2, so lines are drawn at 900 and 1800 below posy.
		/// </summary>
		private void pnlMain_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (mnuWindowLimits.Checked && State==States.Norm)//print page limite görünümü
			{
				this.pnlMain.SuspendLayout();
				int i;
				// The printable size is the page bounds minus the margins, taken from the print
				// document's default page settings and used directly as panel coordinates.
				int page_h = printDocument1.DefaultPageSettings.Bounds.Height-(printDocument1.DefaultPageSettings.Margins.Top + printDocument1.DefaultPageSettings.Margins.Bottom);
				int page_w= printDocument1.DefaultPageSettings.Bounds.Width-(printDocument1.DefaultPageSettings.Margins.Left + printDocument1.DefaultPageSettings.Margins.Right);
				int h = this.pnlMain.DisplayRectangle.Height;
				int w = this.pnlMain.DisplayRectangle.Width;
				int hi,wi;
				// DisplayRectangle's Left and Top move as the panel scrolls, so adding them keeps
				// the lines fixed to the drawing content rather than to the visible window.
				int posx=this.pnlMain.DisplayRectangle.Left;
				int posy=this.pnlMain.DisplayRectangle.Top;
				// Integer division counts the whole page boundaries that fit inside the display
				// area; a partly covered last page gets no closing line.
				hi=h/page_h;
				wi=w/page_w; 

				Pen p = new Pen(System.Drawing.Color.Blue);
				p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
				// The panel is cleared to its background first so lines drawn at an earlier scroll
				// position do not remain.
				e.Graphics.Clear(this.pnlMain.BackColor);
				for(i=1;i<=hi;i++)
				{				
					e.Graphics.DrawLine(p,new Point(0,i*page_h+posy),new Point(w,i*page_h+posy));
				}
				for(i=1;i<=wi;i++)
				{
					e.Graphics.DrawLine(p,new Point(i*page_w+posx,0),new Point(i*page_w+posx,h));
				}
				p.Dispose();
				this.pnlMain.ResumeLayout();
			}
			// This runs on every paint, including when page limits are hidden.
			this.pnlMain.ResumeLayout(true);
		}
		#endregion
		#region add label
		/// <summary>
		/// Adds a label only in design state. A size of (0,0) means the Label's default size is
		/// kept. The "desc" tag marks the label as description text, and the handlers wired below
		/// give it drag, resize and edit behaviour.
		/// </summary>
		private void pnlMain_addLabel(String s, Point location,Size size)
		{
			if (State==States.Norm)
			{
				Label lblText = new Label();
				lblText.Text = s;
				lblText.Location = location;
				if (size!=new Size(0,0))
				{
					lblText.Size=size;
				}
				lblText.Tag="desc";
				lblText.MouseUp +=new MouseEventHandler(lblText_MouseUp);
				lblText.DoubleClick += new EventHandler(lblText_DoubleClick);
				lblText.MouseMove +=new MouseEventHandler(lblText_MouseMove);
				lblText.MouseLeave += new EventHandler(lblText_MouseLeave);
				lblText.MouseDown +=new MouseEventHandler(lblText_MouseDown);
				lblText.ContextMenu =contextMenu2;
				this.pnlMain.Controls.Add(lblText);	
			}
		}
		#endregion
		#region textBox2
		/// <summary>
		/// Commits an in-place edit. Tag holds the label set by lblText_DoubleClick; it is cleared
		/// afterwards, so a later validation of the hidden box returns early. Empty text is
		/// replaced so the label stays visible and clickable.
		/// </summary>
		private void textBox2_Validated(object sender, System.EventArgs e)
		{
			if (this.textBox2.Tag==null) return; //Mono validates hidden controls on closing
			Label lbl = (Label)this.textBox2.Tag;
			lbl.Text=this.textBox2.Text;
			if (lbl.Text=="")
			{
				lbl.Text = "Write text here";
			}

			this.textBox2.Tag=null;
			this.textBox2.Visible=false;
			Changed=true;
			
		}
		#endregion

		#region label1
		/// <summary>
		/// Lays textBox2 exactly over the label and passes the label through Tag, so
		/// textBox2_Validated knows where to write the text back. The Edit context-menu item reuses
		/// this handler.
		/// </summary>
		private void lblText_DoubleClick(object sender, EventArgs e)
		{
			Label lbl =(Label)sender;
			textBox2.Location=lbl.Location;
			textBox2.Size=lbl.Size;
			textBox2.Text=lbl.Text;
			textBox2.Tag=lbl;
			textBox2.Visible=true;
			textBox2.BringToFront();
			textBox2.Focus();
		}
		private void lblText_MouseLeave(object sender, EventArgs e)
		{
			// Bounds is in panel coordinates, so the pointer is converted to panel client
			// coordinates before the check.
			if (State==States.Norm && !((Label)sender).Bounds.Contains(pnlMain.PointToClient(Control.MousePosition))) //Mono raises it under the pointer when the border changes
			{
				((Label)sender).BackColor=pnlMain.BackColor;
				((Label)sender).BorderStyle=BorderStyle.None;
			}
		}
		#endregion
		#region lblText
		/// <summary>
		/// With the left button held, the cursor set while hovering decides the action. If the
		/// pointer is at the corner the label is resized; otherwise it is moved. Mouse coordinates
		/// are relative to the label, so adding the offset from pTemp keeps the grab point under
		/// the pointer. For example, grabbed at (4,6) with the pointer now at (14,9), the label
		/// moves by (10,3).
		/// </summary>
		private void lblText_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (State==States.Norm)
			{
				Label lbl = (Label)sender;
				if (e.Button==MouseButtons.Left)
				{
					if (lbl.Cursor==Cursors.SizeNWSE)
					{
						// The new size equals the pointer position, and resizing stops when either
						// coordinate is 10 or less, so a label cannot be made smaller than 11 by
						// 11 this way.
						if (e.X>10 && e.Y>10)
							lbl.Size=new Size(e.X,e.Y);
					}
					else			
						lbl.Location=new Point(lbl.Location.X+e.X-this.pTemp.X,lbl.Location.Y+e.Y-this.pTemp.Y);
					Changed=true;
				}
				else
				{
					// With no button pressed, hovering within the last 10 pixels of both width and
					// height shows the resize cursor and a 3D border; anywhere else shows the
					// highlight colour taken from textBox2.
					if (e.X>lbl.Width-10 && e.Y>lbl.Height-10)
					{
						lbl.Cursor=Cursors.SizeNWSE;
						lbl.BorderStyle=BorderStyle.Fixed3D;
					}
					else
					{			
						lbl.BackColor=textBox2.BackColor;
						lbl.Cursor=Cursors.Default;
                        lbl.BorderStyle = BorderStyle.None;
					}
				}
			}
		}
		/// <summary>
		/// Records the label-relative grab point that MouseMove uses to compute the drag offset.
		/// </summary>
		private void lblText_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			pTemp=new Point(e.X,e.Y);
		}
		private void lblText_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Resetting the cursor means the next drag is a move unless the pointer hovers over
			// the corner again first.
			Label lbl =(Label)sender;
			lbl.Cursor=Cursors.Default;
		}
		private void cntMenuRemoveText_Click(object sender, System.EventArgs e)
		{
			// contextMenu2 is attached to description labels in pnlMain_addLabel, which is why
			// SourceControl is cast to Label. The label is disposed after it is removed from the
			// panel.
			Label lbl =(Label)contextMenu2.SourceControl;
			pnlMain.Controls.Remove(lbl);
			lbl.Dispose();
			Changed=true;
		}
		private void cntMenuEditText_Click(object sender, System.EventArgs e)
		{
			Label lbl =(Label)contextMenu2.SourceControl;
			lblText_DoubleClick(lbl,e);
		}
		#endregion

		/// <summary>
		/// Acts only outside design state and when no alert is already showing; mAlert blocks
		/// re-entry while the modal message box is open. Type 0 shows alertError10, type 1 shows
		/// alertMotor1, and any other type shows alertError11. Afterwards State is set back to
		/// Norm.
		/// </summary>
		public void c1AlertElement(Elements e, int type)
		{
			if (State!=States.Norm && !mAlert)
			{
				mAlert=true;
				e.Alert=true;
				switch (type)
				{
					case 0: //tümlleyici aláltma kontakları
						MessageBox.Show(htCaptionsGet("alertError10"));
						break;
					case 1: //Motor yanıyor alarmı
						MessageBox.Show(htCaptionsGet("alertMotor1"));
						break;
					default:
						MessageBox.Show(htCaptionsGet("alertError11"));
						break;
				}
				State=States.Norm;
				mAlert=false;
			}
		}
		

		#region Generic Menu Items
		private void mnuFileNew_Click(object sender, System.EventArgs e)
		{
			this.pnlMain_New();
		}

		private void mnuFileOpen_Click(object sender, System.EventArgs e)
		{
			// Opening goes ahead only when pnlMain_New returns true.
			if (pnlMain_New())
				pnlMain_Open();
		}

		private void mnuFileSave_Click(object sender, System.EventArgs e)
		{
			this.pnlMain_Save(false);
		}

		private void mnuFileSaveAs_Click(object sender, System.EventArgs e)
		{
			this.pnlMain_Save(true);
		}

		/// <summary>
		/// If the printer settings are not valid, the print dialog is shown first, and the preview
		/// opens only if the user confirms it with OK.
		/// </summary>
		private void mnuFilePrintPrev_Click(object sender, System.EventArgs e)
		{
			pnlMainDeselect(null);
			if (printDocument1.PrinterSettings.IsValid)
			{
				this.printPreviewDialog1.ShowDialog();
			}
			else
			{
				DialogResult dr = this.printDialog1.ShowDialog();
				if (dr == DialogResult.OK)
				{
					this.printPreviewDialog1.ShowDialog();
				}
			}
		}

		private void mnuFilePrintSet_Click(object sender, System.EventArgs e)
		{
			printDialog1.ShowDialog();
		}

		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void mnuViewRefresh_Click(object sender, System.EventArgs e)
		{
			pnlMain.Invalidate(true);
		}

		private void mnuEditDelete_Click(object sender, System.EventArgs e)
		{
			pnlMain_Delete();
		}

		private void mnuEditDeselect_Click(object sender, System.EventArgs e)
		{
			pnlMainDeselect(null);
		}

		private void mnuEditSelectAll_Click(object sender, System.EventArgs e)
		{
			pnlMainSelectAll();
		}

		private void mnuEditAddtext_Click(object sender, System.EventArgs e)
		{
			// Places a new label at (5,5) with its default size, using the tbText caption for the
			// current language.
			pnlMain_addLabel(htCaptionsGet("tbText"),new Point(5,5),new Size(0,0));
		}
		
		#endregion

		#region ContextMenu
		/// <summary>
		/// Shows the Color submenu only for Lamba elements and ticks the item whose colour matches
		/// the element's mColor. Item i is compared with colors[i], so cntMenuColor must not have
		/// more than the five items in this array, and the items must be in the same order.
		/// </summary>
		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
			Elements el = (Elements)contextMenu1.SourceControl;
			Color[] colors={Color.Red,Color.Blue, Color.Green,Color.Magenta, Color.Yellow};
			if (el.Type==Elements.ElementType.Lamba)
			{
				if (!this.contextMenu1.MenuItems.Contains(this.cntMenuColor))
				{
					contextMenu1.MenuItems.Add(cntMenuColor);
				}
				for (int i=0;i<this.cntMenuColor.MenuItems.Count;i++)
				{
					if (el.mColor==colors[i])
					{
						this.cntMenuColor.MenuItems[i].Checked=true;
					}
					else
					{
						this.cntMenuColor.MenuItems[i].Checked=false;
					}
				}
			}
			else
			{
				if (this.contextMenu1.MenuItems.Contains(this.cntMenuColor))
				{
					contextMenu1.MenuItems.Remove(cntMenuColor);
				}
			}
		}
		private void cntMenuColor_Click(object sender, System.EventArgs e)
		{
			Elements el = (Elements)contextMenu1.SourceControl;
			Color[] colors={Color.Red, Color.Blue,Color.Green,Color.Magenta,Color.Yellow}; //sırası önemli
			// MenuItem.Index is the clicked item's position inside cntMenuColor, so this array
			// must list the colours in the same order as the menu items and as the array in
			// contextMenu1_Popup.
			el.mColor=colors[((MenuItem)sender).Index];
		}
		#endregion
		#region read write File
		/// <summary>
		/// Reads the whole file as UTF-16. On any error it shows the exception message and returns
		/// an empty string, which sCaptionsLoad takes as the signal to use the built-in captions.
		/// </summary>
		private string readFile(string sFileName)
		{
			string sDizi="";
			try 
			{
				sDizi = System.IO.File.ReadAllText(sFileName,System.Text.Encoding.Unicode);
				return sDizi;
			}
			catch (Exception exp)
			{
				MessageBox.Show(exp.Message);
				return sDizi;
			}
		}
		#endregion
		#region config procedures
		/// <summary>
		/// Reads the values in the exact order SaveConfig writes them. A wrong header returns
		/// early, and finally still closes the stream. A truncated file throws partway through;
		/// values read before the error stay applied, the rest keep their current values, and the
		/// exception is swallowed.
		/// </summary>
		private void LoadConfig()
		{
			string sPath=Application.StartupPath+"/escs.cfg";
			if (System.IO.File.Exists(sPath)) 
			{												
				System.IO.FileStream s = System.IO.File.OpenRead(sPath);
				try
				{
					System.IO.BinaryReader br = new System.IO.BinaryReader(s);
					if (br.ReadString()!=sConfigHeader)
					{
						return;
					}
					this.WindowState=(FormWindowState)br.ReadInt32();
					this.Location=new Point(br.ReadInt32(),br.ReadInt32());
					this.Size=new Size(br.ReadInt32(),br.ReadInt32());
					this.mFrmLibrary.Location=new Point(br.ReadInt32(),br.ReadInt32());
					this.mFrmLibrary.Size=new Size(br.ReadInt32(),br.ReadInt32());
					this.mFrmLibrary.Visible=br.ReadBoolean();
					this.iLng=br.ReadInt32();
				}
				catch (Exception)
				{
				}
				finally
				{
					s.Close();
				}
			}
		}
		/// <summary>
		/// Stores the real window state, then switches to Normal so that the Location and Size
		/// written are the normal window bounds rather than maximized or minimized ones.
		/// File.Create overwrites the file, and write errors are ignored.
		/// </summary>
		private void SaveConfig()
		{
			FormWindowState ws=this.WindowState;
			if (this.WindowState!=FormWindowState.Normal)
			{
				this.WindowState=FormWindowState.Normal;
			}
			System.IO.FileStream s = null;
			try
			{
				s = System.IO.File.Create(Application.StartupPath+"/escs.cfg");
				System.IO.BinaryWriter bw = new System.IO.BinaryWriter(s);
				bw.Write(sConfigHeader);
				bw.Write((int)ws);
				bw.Write(this.Location.X);
				bw.Write(this.Location.Y);
				bw.Write(this.Size.Width);
				bw.Write(this.Size.Height);
				bw.Write(this.mFrmLibrary.Location.X);
				bw.Write(this.mFrmLibrary.Location.Y);
				bw.Write(this.mFrmLibrary.Size.Width);
				bw.Write(this.mFrmLibrary.Size.Height);
				bw.Write(this.mFrmLibrary.Visible);
				bw.Write(this.iLng);
				bw.Flush();
			}
			catch (Exception)
			{
			}
			finally
			{
				if (s!=null) s.Close();
			}
		}

		/// <summary>
		/// Builds htCaptions, which maps each key to an ArrayList of translations in column order;
		/// iLng indexes into that list. For example, the row "mnuFile\tFile\tDosya" stores key
		/// mnuFile with [File, Dosya]. Blank lines give an empty key and are skipped. A repeated
		/// key makes Hashtable.Add throw.
		/// </summary>
		private void sCaptionsLoad()
		{
			string sFileTxt;
			string sKey="";
			ArrayList alRows = new ArrayList();
			sFileTxt=this.readFile(Application.StartupPath+"/ulng.txt");
			if (sFileTxt=="")
			{
                sFileTxt = loadDefaultCaptions();
			}
			string[] sRows = sFileTxt.Split('\n');
			htCaptions = new Hashtable();
			Int32 i;
			foreach (String sRow in sRows)
			{
				// The trailing carriage return is trimmed so that files with CRLF line endings do
				// not leave it on the last column.
				string[] sCalismaDizisi= sRow.TrimEnd('\r').Split('\t');
				i=0;
				alRows = new ArrayList();
				foreach (String sCap in sCalismaDizisi)
				{
					if (i==0)
					{
						sKey=sCap; 
					}
					else
					{
						alRows.Add(sCap);
					}
					i++;
				}
				if (sKey.ToString()!="")
				{
					htCaptions.Add(sKey,alRows);
				}
			}
		}

		/// <summary>
		/// Uses the same format as ulng.txt but has a single language column, so with these
		/// captions only iLng 0 resolves.
		/// </summary>
		private String loadDefaultCaptions()
		{
			return "key\tEN\r\nmnuLng\tEnglish\r\nmnuFile\tFile\r\nmnuFileNew\tNew\r\nmnuFileOpen\tOpen\r\nmnuFileSave\tSave "+
				"\r\nmnuFileSaveAs\tSave As\r\nmnuFilePrintPrev\tPrint Preview\r\nmnuFilePrintSet\tPrint Settings\r\nmnuFileExit\tExit\r\nmnuEdit\tEdit\r\n"+
				"mnuEditAddText\tAdd Description Text\r\nmnuEditSelectAll\tSelect All\r\nmnuEditDeselect\tDeselect\r\nmnuEditDelete\tDelete"+
				"\r\nmnuWindow\tWindow\r\nmnuWindowLibrary\tLibrary\r\nmnuWindowLimits\tShow print page limits\r\nmnuHelp\tHelp\r\nmnuHelpHelp\tHelp"+
				"\r\nmnuWindowLang\tLanguage\r\nfrmMainText\tNew\r\nfrmLibText\tNew\r\nmnuHelpWeb\tVisit web site\r\nmnuHelpAbout\tAbout ESCS\r\n"+
				"libGroupMotor\tMotors\r\nlibGroupPower\tPower supplyes\r\nlibGroupElement\tElements\r\nlibGroupSystem\tSystems\r\n"+
				"SinirAnahtar2\tSwitch 2 pole\r\nStart3x3\t3 pole double state switch\r\nStartx3\t3 pole single state switch\r\n"+
				"Lamba\tLamp\r\nSinirAnahtar\tSwitch\r\nStartStopButon\tStart Stop Button\r\nStopButon\tStop Button\r\nStartButon\tStart Button\r\n"+
				"KapaliKontak\tNormally Closed Contact\r\nAcikKontak\tNormally Open Contact\r\nUcAcikKontak\tNormally Open Triple Contact\r\n"+
				"UcKapaliKontak\tNormally Closed Triple Contact\r\nTersZamanRolesi\tReverse Time Relay\r\nZamanRolesi\tTime Relay\r\nRole\tRelay\r\n"+
				"BirFazMotor2\tSingle Phase Motor with automatic switch\r\nUcFazliMotor2\tStar Delta Connectible 3 Phase Motor\r\nBirFazMotor\tSingle Phase Motor"+
				"\r\nUcFazliMotor\tThree Phase Motor\r\n"+
				"UcFazGuc\t3-Phase Supply\r\nGucN\tNeutral \r\nGucT\tT phase\r\nGucS\tS phase\r\nGucR\tR phase"+
				"\r\nKapi1\tDoor system 1\r\nKapi2\tDoor system 2\r\nAsansor\tElevator\r\nalertSaveChanges"+
				"\tDo you want to save the changes to \r\nalertError1\tThis contact have many contactors."+
				"\r\nalertError2\tThis label is used twice. Use different labels."+
				"\r\nalertError3\tThis contact have no relays.\r\nalertError4"+
				"\tOnly one Relay or Motor must be connected on this connection.\r\nalertError5\tThis connection have shortcircuit"+
				"\r\nalertError6\tTwo phases connected to to each other\r\nalertError7\tMotor hasn’t  one phase\r\nalertError8\tMotor hasn’t two phases"+
				"\r\nalertError9\tMotor connected not correctly\r\nalertError10\tMotor's complementary coil 's not seperated\r\nalertError11\tThis "+
				"Element have an error\r\nalertError12\tFile read error. \r\nalertMotor1\tMotor burned over!\r\nstatusOpening\tOpening\r\nstatusSaving"+
				"\tSaving\r\ncmRotate\tRotate\r\ncmColor\tColor\r\ncmcRed\tRed\r\ncmcBlue\tBlue\r\ncmcGreen\tGreen\r\ncmcMagenta\tMeganta\r\ncmcYellow"+
				"\tYellow\r\ntbText\tWrite text here\r\ncmtEdit\tEdit text\r\ncmtRemove\tRemove description text\r\nHelpFile\tEKTS_en.chm"+
				"\r\nsumElType\tElement\r\nsumQuantity\tQuantity\r\nsumLabel\tLabel\r\nsumNoSummary\tElements not used\r\nstOpening\tOpening File\r\n"+
				"stIdle\t.\r\nmnuWindowSummary\tList used Elements"+
				"\r\ntbBtnNew\tNew\r\ntbBtnOpen\tOpen\r\ntbBtnSave\tSave\r\ntbBtnDelete\tDelete\r\ntbBtnPrint\tPrint"+
				"\r\ntbBtnLibrary\tLibrary\r\ntbBtnSum\tList of used Elements\r\ntbBtnRun\tRun\r\nalertMessage\tShowing print page limits may "+
				"couse circuit layout delays. It is recommended to hide print page limits when not used.";
		}

		/// <summary>
		/// Adds one menu item per language name in the mnuLng row. Each item's Index is its column
		/// position, which mnuWindowLangL1_Click stores as iLng. htCaptions must already be loaded.
		/// </summary>
		private void initLangMenu()
		{
			MenuItem mi;
			int i=0;
			foreach (string s in (ArrayList)htCaptions["mnuLng"])
			{
				mi = new MenuItem();
				mi.Index=i;
				mi.Text=s;
				mi.Click +=new EventHandler(this.mnuWindowLangL1_Click);
				this.mnuWindowLang.MenuItems.Add(mi);
				i++;
			}
		}

		private void mnuWindowLangL1_Click(object sender, System.EventArgs e)
		{
			this.iLng= ((MenuItem)sender).Index;		
			ApplyLng();
		}
		
		/// <summary>
		/// Checks iLng by indexing the mnuLng row. An out-of-range value, such as a saved 2 when
		/// only the default captions exist, resets it to 0. Then it ticks the matching language
		/// item and reassigns every caption.
		/// </summary>
		private void ApplyLng()
		{
			String sLng;
			try
			{
				sLng=(String)((ArrayList)htCaptions["mnuLng"])[iLng];
			}
			catch
			{
				iLng=0;
			}
			foreach (MenuItem mi in this.mnuWindowLang.MenuItems)
			{
				if (mi.Index==iLng)
				{
					mi.Checked=true;
				}
				else
				{
					mi.Checked=false;
				}
			}
			//menu
			mnuFile.Text = htCaptionsGet("mnuFile");
			mnuFileNew.Text = htCaptionsGet("mnuFileNew");
			mnuFileOpen.Text = htCaptionsGet("mnuFileOpen");
			mnuFileSave.Text = htCaptionsGet("mnuFileSave");
			mnuFileSaveAs.Text = htCaptionsGet("mnuFileSaveAs");
			mnuFilePrintPrev.Text =htCaptionsGet("mnuFilePrintPrev");
			mnuFilePrintSet.Text = htCaptionsGet("mnuFilePrintSet");
			mnuFileExit.Text =htCaptionsGet("mnuFileExit");
			mnuEdit.Text =htCaptionsGet("mnuEdit");
			mnuEditAddtext.Text = htCaptionsGet("mnuEditAddText");
			mnuEditSelectAll.Text = htCaptionsGet("mnuEditSelectAll");
			mnuEditDeselect.Text = htCaptionsGet("mnuEditDeselect");
			mnuEditDelete.Text = htCaptionsGet("mnuEditDelete");
			mnuWindow.Text = htCaptionsGet("mnuWindow");
			mnuWindowLibrary.Text =htCaptionsGet("mnuWindowLibrary");
			mnuWindowLimits.Text =htCaptionsGet("mnuWindowLimits");
			mnuHelp.Text = htCaptionsGet("mnuHelp");
			mnuHelpHelp.Text = htCaptionsGet("mnuHelpHelp");
			mnuHelpWeb.Text =htCaptionsGet("mnuHelpWeb");
			mnuHelpAbout.Text = htCaptionsGet("mnuHelpAbout");
			mnuWindowLang.Text =htCaptionsGet("mnuWindowLang");
			mnuWindowSummary.Text=htCaptionsGet("mnuWindowSummary");
			//forms text
			this.mFrmLibrary.Text =htCaptionsGet("frmLibText");
			//context menu
			cntMenuRotate.Text =htCaptionsGet("cmRotate");
			cntMenuColor.Text =htCaptionsGet("cmColor");
			cntMenuColorRed.Text =htCaptionsGet("cmcRed");
			cntMenuColorBlue.Text =htCaptionsGet("cmcBlue");
			cntMenuColorGreen.Text =htCaptionsGet("cmcGreen");
			cntMenuColorMagenta.Text =htCaptionsGet("cmcMagenta");
			cntMenuColorYellow.Text =htCaptionsGet("cmcYellow");
			cntMenuEditText.Text =htCaptionsGet("cmtEdit");
			cntMenuRemoveText.Text =htCaptionsGet("cmtRemove");
			foreach (ToolBarButton tb in this.toolBar1.Buttons)
			{
				// A toolbar button's Tag doubles as its caption key; buttons without a Tag keep
				// their tooltip.
				if (tb.Tag!=null)
				tb.ToolTipText=htCaptionsGet(tb.Tag.ToString());
			}
			this.initSummaryVariables();
			mFrmLibrary.loadLibLng();
		}

		/// <summary>
		/// When there are unsaved changes, Yes calls pnlMain_Save. If Changed is still set
		/// afterwards, the save did not happen and the close is cancelled. Cancel also stops before
		/// SaveConfig, so the config is written only when the form actually closes.
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (Changed)
			{
				DialogResult result = DialogResult.None;
				String sCaption;
				// An untitled drawing is named with the frmMainText caption in the prompt.
				if (FileName==null || FileName=="")
				{
					sCaption = htCaptionsGet("frmMainText");
				}
				else
				{
					sCaption = FileName;
				}
				result=MessageBox.Show(htCaptionsGet("alertSaveChanges")+sCaption+" ?","EKTS", MessageBoxButtons.YesNoCancel,MessageBoxIcon.Warning);
				switch (result)
				{
					case DialogResult.No:
						break;
					case DialogResult.Yes:
						pnlMain_Save(false);
						if (Changed) //the save was cancelled
						{
							e.Cancel=true;
							return;
						}
						break;
					case DialogResult.Cancel:
						e.Cancel=true;
						return;
					default:
						MessageBox.Show("different return value from dialog in pnlMain_New()");
						break;
				}
			}
			SaveConfig();
		}

		/// <summary>
		/// Looks up the translation of a key for the current iLng. An unknown key gives an empty
		/// string. An empty or single-space translation gives "? key". A row with fewer columns
		/// than iLng throws, which is caught and gives "??? key"; for example, a key with only an
		/// EN column and iLng 1 gives "??? key".
		/// </summary>
		public String htCaptionsGet(String s)
		{
			string sRet="";
			try
			{
				ArrayList al = (ArrayList)htCaptions[s];
				if (al!=null)
				{
					sRet=(string)al[iLng];
					if (sRet=="" || sRet==" ")
				{
					sRet="? "+s;
				}
				}
			}
			catch (Exception)
			{
				sRet="??? "+s;
			}
			return sRet;
		}
        #endregion

		private void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			mFrmScreen.Show(); 
		}
		#region pnlMain simülasyon
		/// <summary>
		/// Leaves run mode by enabling every menu and toolbar button again. Delete is then disabled
		/// because pnlMainDeselect has just cleared the selection. It also releases the simulation
		/// data and stops scanTimer.
		/// </summary>
		private void pnlMain_Stop()
		{
			pnlMainDeselect(null);
			foreach (MenuItem mi in mainMenu1.MenuItems)
			{
				mi.Enabled=true;
			}
			foreach (ToolBarButton tb in this.toolBar1.Buttons)
			{
				tb.Enabled=true;
			}
			tbBtnRun.Enabled=true;
			tbBtnRun.Pushed=false;
			// Stop sets image 6 and Run sets image 7, so the run button's icon shows which mode
			// the form is in.
			tbBtnRun.ImageIndex=6;

			tbBtnDelete.Enabled=false;
			//gc birşeyleri tutuyor atılanları boşalt
			if (alModifNode !=null)
			{
				foreach (ModifNode mn in alModifNode)
				{
					foreach (CPoint cp in mn.alCP)
					{
						cp.modifNode=null;
					}
				}
			}
			alModifNode=null;
			if (alModifCP!=null) c1ResetModify();
			alStrLabel=null;
			ways=null;
			alChangeContacts = new ArrayList();
			mCompiling=false;
			mScanning=false;
			mRescan=false;
			scanTimer.Enabled=false;
		}

		/// <summary>
		/// Enters run mode by hiding every editing overlay and disabling all menus and toolbar
		/// buttons except the run button, which stays pushed so it can be clicked to stop. State is
		/// not changed here.
		/// </summary>
		private void pnlMain_Run()
		{
			pnlMainDeselect(null);
			this.Selected=false;
			gDot=null;
			gLine=null;
			dot1.Visible=false;
			dot2.Visible=false;
			line1.Visible=false;
			comboBox1.Visible=false;
			textBox1.Visible=false;
			textBox2.Visible=false;

			foreach (MenuItem mi in mainMenu1.MenuItems)
			{
				mi.Enabled=false;
			}
			foreach (ToolBarButton tb in this.toolBar1.Buttons)
			{
				tb.Enabled=false;
			}
			tbBtnRun.Enabled=true;
			tbBtnRun.Pushed=true;
			tbBtnRun.ImageIndex=7;
		}
		#endregion

		private void mnuHelpHelp_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The help file name comes from the HelpFile caption for the current language. If
				// ShowHelp throws, the English file is opened instead.
				Help.ShowHelp(this,Application.StartupPath+"/help/"+htCaptionsGet("HelpFile"));
			}
			catch
			{
				Help.ShowHelp(this,Application.StartupPath+"/help/EKTS_en.chm");
			}
		}
			
		#region Summary
		/// <summary>
		/// Only runs while the summary panel is visible. It groups the panel's Elements by Type and
		/// skips the four contact types, which addToSummary counts per relay instead. Each entry is
		/// [sample element, localized name, count, list of relay rows]. Column widths in alSumWidht
		/// are first tracked as maxima and then turned into cumulative right edges with 3 pixels of
		/// padding on each side.
		/// </summary>
		private void generateUsedElementsDataGrid()
		{
			if (!pnlSummary.Visible)
			{
				return;
			}
			alSummary = new ArrayList();
			this.initAlSumWidth();
			Elements el,h;
			ArrayList al,al2;
			bool b;
			int i=3;//y yazı boşluğu;
            int min = 10; // int value yazı genişliği
            int chs = 7; // Character lenght bytes
			foreach (Object o in pnlMain.Controls)
			{
				// Compares the exact type, so controls of a type derived from Elements are not
				// counted.
				if (o.GetType()==typeof(Elements))
				{
					el=(Elements)o;
					if (el.Type!=Elements.ElementType.AcikKontak
						&& el.Type!=Elements.ElementType.KapaliKontak
						&& el.Type!=Elements.ElementType.UcAcikKontak
						&& el.Type!=Elements.ElementType.UcKapaliKontak)
					{
						b=false;
						foreach (ArrayList al1 in alSummary)
						{
							if (((Elements)al1[0]).Type==el.Type)
							{
								al1[2]=(int)al1[2]+1;
								b=true;
								this.addToSummary(el,(ArrayList)al1[3]);
								break;
							}
						}
						if (!b)
						{
							al=new ArrayList();
							al2=new ArrayList();
							h = new Elements(el.Type);
							al.Add(h);
							al.Add(htCaptionsGet(el.Type.ToString()));
							al.Add(1);
							al.Add(al2);							
							this.addToSummary(el,al2);
							alSummary.Add(al);
							if (alSumWidht[0]<h.Width) alSumWidht[0]=h.Width;
							// Text width is estimated at 7 pixels per character for names and 10
							// per digit for numbers.
							if (alSumWidht[1]<((string)al[1]).Length * chs) alSumWidht[1]=((string)al[1]).Length * chs;
							if (alSumWidht[2]<al[2].ToString().Length * min) alSumWidht[2]=al[2].ToString().Length* min;
						}
					}
				}
			}
			// For example, maximum widths of 40, 70 and 10 become the right edges 46, 122 and 138.
			alSumWidht[0]=alSumWidht[0]+2*i;
			alSumWidht[1] = alSumWidht[0]+alSumWidht[1] + 2*i;
			alSumWidht[2] = alSumWidht[1]+alSumWidht[2] + 2*i;
			alSumWidht[3] = alSumWidht[2]+alSumWidht[3] + 2*i;
			alSumWidht[4] = alSumWidht[3]+alSumWidht[4] + 2*i;
			alSumWidht[5] = alSumWidht[4]+alSumWidht[5] + 2*i;
			pnlSummary.BringToFront();
			pnlSummary.Invalidate();
		}

		/// <summary>
		/// Adds a row only for Role, ZamanRolesi and TersZamanRolesi. The row is [label, open
		/// contact count, closed contact count], and each triple contact adds 3. For example, relay
		/// K1 with one AcikKontak and one UcKapaliKontak gives [K1, 1, 3]. It widens columns 3 to 5
		/// to fit, so it must run after initAlSumWidth and before the caller converts the widths to
		/// right edges.
		/// </summary>
		private void addToSummary(Elements el, ArrayList al)
		{
			ArrayList al1;
            int min = 10; // int value yazı genişliği

			if (el.Type==Elements.ElementType.Role || el.Type==Elements.ElementType.ZamanRolesi || el.Type==Elements.ElementType.TersZamanRolesi)
			{
				//röle params[3]
				al1= new ArrayList();
				al1.Add(el.label1.Text);
				al1.Add(0);//acik kontak sayısı
				al1.Add(0);//kapali kontak sayısı
				foreach (Elements contact in el.alElements)
				{
					switch (contact.Type)
					{
						case Elements.ElementType.AcikKontak:
							al1[1] = (int)al1[1]+1;
							break;
						case Elements.ElementType.KapaliKontak:
							al1[2]= (int)al1[2]+1;
							break;
						case Elements.ElementType.UcAcikKontak:
							al1[1] =(int)al1[1]+3;
							break;
						case Elements.ElementType.UcKapaliKontak:
							al1[2] =(int)al1[2]+3;
							break;
					}
				}
				al.Add(al1);
				if (alSumWidht[3]<al1[0].ToString().Length* min)
				{
					alSumWidht[3]=al1[0].ToString().Length* min;
				}
				if (alSumWidht[4]<al1[1].ToString().Length* min)
				{
					alSumWidht[4]=al1[1].ToString().Length* min;
				}
				if (alSumWidht[5]<al1[2].ToString().Length* min)
				{
					alSumWidht[5]=al1[2].ToString().Length* min;
				}
			}
		}
		private void pnlSummary_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Painting relies on alSummary and alSumWidht having been built by
			// generateUsedElementsDataGrid.
			paintSummary(e);
		}
		#endregion
	}
}
