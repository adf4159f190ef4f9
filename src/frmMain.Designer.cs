using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

namespace ESCS
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		//menu variables
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.MenuItem mnuWindow;
		private System.Windows.Forms.MenuItem mnuWindowLibrary;
		//child forms
		private frmLibrary mFrmLibrary;
		private frmScreen mFrmScreen;

		public System.Windows.Forms.Panel pnlMain;
		//toolbar variables
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton tbBtnNew;
		private System.Windows.Forms.ToolBarButton tbBtnOpen;
		private System.Windows.Forms.ToolBarButton tbBtnSave;


		private System.Windows.Forms.ToolBarButton tbSep;
		private System.Windows.Forms.ToolBarButton tbBtnPrint;
		private System.Windows.Forms.ToolBarButton tbSep2;
		private System.Windows.Forms.ToolBarButton tbBtnLibrary;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox comboBox1;

		//local variables
		private System.Collections.ArrayList alSummary;
		private System.Collections.ArrayList alSummaryHeader;
		private int[] alSumWidht;
		private string strStatus ;
		private int radius = 7;

		private Line gLine;
		private Dot	 gDot;
		private System.Windows.Forms.Label gLabel;
		//modified contact points
		private ArrayList		alModifNode;
		private ArrayList		alStrLabel;
		private ArrayList		ways;
		private ArrayList		alModifCP;

		//captions
		public Hashtable		htCaptions;
		//states
		private bool mScanning;
		private bool mRescan;
		private bool mCompiling;
		private bool mAlert;
		private string FileName;

		private Point pTemp;
		private System.Diagnostics.TextWriterTraceListener myTextListener;

		//changed
		public bool				bChanged;
		public ArrayList		alChangeContacts;

		private ArrayList alPrintVars;

		private ArrayList alSelectedElements;
		private Control cntSelectedElements;

		//selected
		private System.Windows.Forms.ToolBarButton tbBtnDelete;
		private System.Windows.Forms.ToolBarButton tbSep1;
		private bool mSelected;

		private System.Windows.Forms.ToolBarButton tbBtnRun;

		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuEditSelectAll;
		private System.Windows.Forms.MenuItem mnuEditDeselect;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem mnuEditDelete;
		private System.Windows.Forms.Timer scanTimer;

		private System.Windows.Forms.SaveFileDialog saveFileDialog1;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.MenuItem mnuFileSaveAs;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem cntMenuRotate;
		private System.Windows.Forms.MenuItem cntMenuRotate1;
		private System.Windows.Forms.MenuItem cntMenuRotate2;
		private System.Windows.Forms.MenuItem cntMenuRotate3;

		private System.Windows.Forms.PrintPreviewDialog printPreviewDialog1;
		private System.Drawing.Printing.PrintDocument printDocument1;
		private System.Windows.Forms.MenuItem mnuFilePrintPrev;
		private System.Windows.Forms.PrintDialog printDialog1;
		private System.Windows.Forms.MenuItem mnuFilePrintSet;
		private System.Windows.Forms.MenuItem mnuEditAddtext;
		private System.Windows.Forms.ContextMenu contextMenu2;
		private System.Windows.Forms.MenuItem cntMenuRemoveText;
		private System.Windows.Forms.MenuItem cntMenuEditText;

		private System.Windows.Forms.MenuItem mnuFileNew;
		private System.Windows.Forms.MenuItem mnuFileOpen;
		private System.Windows.Forms.MenuItem mnuFileSave;
		private System.Windows.Forms.MenuItem mnuFileSapce1;
		private System.Windows.Forms.MenuItem mnuFileSpace2;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem cntMenuColor;	
		private System.Windows.Forms.MenuItem cntMenuColorRed;
		private System.Windows.Forms.MenuItem cntMenuColorBlue;
		private System.Windows.Forms.MenuItem cntMenuColorGreen;
		private System.Windows.Forms.MenuItem cntMenuColorMagenta;
		private System.Windows.Forms.MenuItem cntMenuColorYellow;

		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.TextBox textBox2;
		private System.Windows.Forms.MenuItem mnuWindowLang;

		private System.Windows.Forms.MenuItem mnuHelpAbout;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.Windows.Forms.MenuItem mnuHelpHelp;
		private System.Windows.Forms.ToolBarButton tbBtnSum;
		private System.Windows.Forms.MenuItem mnuWindowSummary;
		private System.Windows.Forms.MenuItem mnuHelpWeb;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Panel pnlSummary;
		private System.Windows.Forms.MenuItem mnuWindowLimits;
		private Dot dot2;
		private Dot dot1;

		private bool modal
		{
			get
			{
				if(textBox1.Visible)
				{
					pnlMain.Focus();
				}
				return ((State!=0)||textBox1.Visible);
			}
		}
		public bool Selected
		{
			get{return mSelected;}
			set { if(mSelected != value)
				  {
					  mSelected = value;
					  tbBtnDelete.Enabled=value;
					  mnuEditDelete.Enabled=value;
				  }
			}//set mSelected
		}//Selected
		//States
		private int mState;
		//0-Design,
		//1-Run
		public int State
		{
			get{return mState;}
			set
			{
				if(value>1)	value=0;
				if(value!=mState)	
				{
					if(value==0)	mState=0;
					for(int i=0;i<pnlMain.Controls.Count;i++)
					{
						switch (pnlMain.Controls[i].ToString())
						{
							case "ESCS.Elements":
							{
								((Elements)pnlMain.Controls[i]).State=value;
								if(value==0)	
								{
									((Elements)pnlMain.Controls[i]).ContextMenu=contextMenu1;
								}
								else
								{
									((Elements)pnlMain.Controls[i]).ContextMenu=null;
								}
								break;
							}
							case "ESCS.Line":
							{
								((Line)pnlMain.Controls[i]).State=value;
								break;
							}
							case "ESCS.Dot":
							{
								if(((Dot)pnlMain.Controls[i]) != dot1 && ((Dot)pnlMain.Controls[i]) !=dot2)
								{
									((Dot)pnlMain.Controls[i]).State=value;
								}
								break;
							}
						}
					}
					if(value!=0)	mState=value;
					if(value==0)	
					{
						pnlMain_Stop();				
					}
					else
					{
						//Run all elements 
						pnlMain_Run();
						compile1();
					}
				}
			}
		}
		public bool Changed
		{
			get{return bChanged;}
			set
			{
				if(value!=bChanged)
				{
					bChanged=value;
					if(value)
					{
						this.Text+="*";
					}
					else
					{
						this.Text=this.Text.Trim(new char[]{'*'});
					}
				}
			}
		}
		private Line line1;
		public frmMain()
		{
			mFrmScreen=new frmScreen();
			mFrmScreen.Show();
			mFrmScreen.ResumeLayout(true);
			InitializeComponent();
			sCaptionsLoad();
			initLangMenu();
			initSummaryVariables();
			this.ResumeLayout(true);
		}
		private int space=5;
		public int iLng=0;//language index
		[System.Diagnostics.Conditional("DEBUG")]
		void fileTrace() {
			System.IO.Stream myFile = System.IO.File.Create (Application.StartupPath + "/myTrace.txt");
			myTextListener = new System.Diagnostics.TextWriterTraceListener(myFile);
			myTextListener.WriteLine("this is mytrace");
			myTextListener.Flush();
		}
		[System.Diagnostics.Conditional("DEBUG")]
		void fileTraceWrite(string str)	{
			myTextListener.WriteLine(str);
			myTextListener.Flush();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuFileNew = new System.Windows.Forms.MenuItem();
			this.mnuFileOpen = new System.Windows.Forms.MenuItem();
			this.mnuFileSave = new System.Windows.Forms.MenuItem();
			this.mnuFileSaveAs = new System.Windows.Forms.MenuItem();
			this.mnuFileSapce1 = new System.Windows.Forms.MenuItem();
			this.mnuFilePrintPrev = new System.Windows.Forms.MenuItem();
			this.mnuFilePrintSet = new System.Windows.Forms.MenuItem();
			this.mnuFileSpace2 = new System.Windows.Forms.MenuItem();
			this.mnuFileExit = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.mnuEditAddtext = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.mnuEditSelectAll = new System.Windows.Forms.MenuItem();
			this.mnuEditDeselect = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.mnuEditDelete = new System.Windows.Forms.MenuItem();
			this.mnuWindow = new System.Windows.Forms.MenuItem();
			this.mnuWindowLibrary = new System.Windows.Forms.MenuItem();
			this.mnuWindowSummary = new System.Windows.Forms.MenuItem();
			this.mnuWindowLimits = new System.Windows.Forms.MenuItem();
			this.mnuWindowLang = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpWeb = new System.Windows.Forms.MenuItem();
			this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbBtnNew = new System.Windows.Forms.ToolBarButton();
			this.tbBtnOpen = new System.Windows.Forms.ToolBarButton();
			this.tbBtnSave = new System.Windows.Forms.ToolBarButton();
			this.tbSep = new System.Windows.Forms.ToolBarButton();
			this.tbBtnPrint = new System.Windows.Forms.ToolBarButton();
			this.tbSep1 = new System.Windows.Forms.ToolBarButton();
			this.tbBtnDelete = new System.Windows.Forms.ToolBarButton();
			this.tbSep2 = new System.Windows.Forms.ToolBarButton();
			this.tbBtnLibrary = new System.Windows.Forms.ToolBarButton();
			this.tbBtnSum = new System.Windows.Forms.ToolBarButton();
			this.tbBtnRun = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.pnlMain = new System.Windows.Forms.Panel();
			this.dot1 = new ESCS.Dot();
			this.dot2 = new ESCS.Dot();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.line1 = new ESCS.Line();
			this.comboBox1 = new System.Windows.Forms.ComboBox();
			this.pnlSummary = new System.Windows.Forms.Panel();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.scanTimer = new System.Windows.Forms.Timer(this.components);
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.cntMenuRotate = new System.Windows.Forms.MenuItem();
			this.cntMenuRotate1 = new System.Windows.Forms.MenuItem();
			this.cntMenuRotate2 = new System.Windows.Forms.MenuItem();
			this.cntMenuRotate3 = new System.Windows.Forms.MenuItem();
			this.cntMenuColor = new System.Windows.Forms.MenuItem();
			this.cntMenuColorRed = new System.Windows.Forms.MenuItem();
			this.cntMenuColorBlue = new System.Windows.Forms.MenuItem();
			this.cntMenuColorGreen = new System.Windows.Forms.MenuItem();
			this.cntMenuColorMagenta = new System.Windows.Forms.MenuItem();
			this.cntMenuColorYellow = new System.Windows.Forms.MenuItem();
			this.contextMenu2 = new System.Windows.Forms.ContextMenu();
			this.cntMenuEditText = new System.Windows.Forms.MenuItem();
			this.cntMenuRemoveText = new System.Windows.Forms.MenuItem();
			this.printDocument1 = new System.Drawing.Printing.PrintDocument();
			this.printPreviewDialog1 = new System.Windows.Forms.PrintPreviewDialog();
			this.printDialog1 = new System.Windows.Forms.PrintDialog();
			this.pnlMain.SuspendLayout();
			this.statusBar1.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.mnuEdit,
																					  this.mnuWindow,
																					  this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFileNew,
																					this.mnuFileOpen,
																					this.mnuFileSave,
																					this.mnuFileSaveAs,
																					this.mnuFileSapce1,
																					this.mnuFilePrintPrev,
																					this.mnuFilePrintSet,
																					this.mnuFileSpace2,
																					this.mnuFileExit});
			this.mnuFile.Text = "File";
			this.mnuFileNew.Index = 0;
			this.mnuFileNew.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
			this.mnuFileNew.Text = "New";
			this.mnuFileNew.Click += new System.EventHandler(this.mnuFileNew_Click);
			this.mnuFileOpen.Index = 1;
			this.mnuFileOpen.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
			this.mnuFileOpen.Text = "Open";
			this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
			this.mnuFileSave.Index = 2;
			this.mnuFileSave.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
			this.mnuFileSave.Text = "Save";
			this.mnuFileSave.Click += new System.EventHandler(this.mnuFileSave_Click);
			this.mnuFileSaveAs.Index = 3;
			this.mnuFileSaveAs.Text = "Save As";
			this.mnuFileSaveAs.Click += new System.EventHandler(this.mnuFileSaveAs_Click);
			this.mnuFileSapce1.Index = 4;
			this.mnuFileSapce1.Text = "-";
			this.mnuFilePrintPrev.Index = 5;
			this.mnuFilePrintPrev.Text = "Print Preview";
			this.mnuFilePrintPrev.Click += new System.EventHandler(this.mnuFilePrintPrev_Click);
			this.mnuFilePrintSet.Index = 6;
			this.mnuFilePrintSet.Text = "Print Settings";
			this.mnuFilePrintSet.Click += new System.EventHandler(this.mnuFilePrintSet_Click);
			this.mnuFileSpace2.Index = 7;
			this.mnuFileSpace2.Text = "-";
			this.mnuFileExit.Index = 8;
			this.mnuFileExit.Text = "Exit";
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuEditAddtext,
																					this.menuItem4,
																					this.mnuEditSelectAll,
																					this.mnuEditDeselect,
																					this.menuItem1,
																					this.mnuEditDelete});
			this.mnuEdit.Text = "Edit";
			this.mnuEditAddtext.Index = 0;
			this.mnuEditAddtext.Text = "Add text";
			this.mnuEditAddtext.Click += new System.EventHandler(this.mnuEditAddtext_Click);
			this.menuItem4.Index = 1;
			this.menuItem4.Text = "-";
			this.mnuEditSelectAll.Index = 2;
			this.mnuEditSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.mnuEditSelectAll.Text = "Select All";
			this.mnuEditSelectAll.Click += new System.EventHandler(this.mnuEditSelectAll_Click);
			this.mnuEditDeselect.Index = 3;
			this.mnuEditDeselect.Text = "Deselect";
			this.mnuEditDeselect.Click += new System.EventHandler(this.mnuEditDeselect_Click);
			this.menuItem1.Index = 4;
			this.menuItem1.Text = "-";
			this.mnuEditDelete.Enabled = false;
			this.mnuEditDelete.Index = 5;
			this.mnuEditDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
			this.mnuEditDelete.Text = "Delete";
			this.mnuEditDelete.Click += new System.EventHandler(this.mnuEditDelete_Click);
			// 
			// mnuWindow
			// 
			this.mnuWindow.Index = 2;
			this.mnuWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuWindowLibrary,
																					  this.mnuWindowSummary,
																					  this.mnuWindowLimits,
																					  this.mnuWindowLang});
			this.mnuWindow.Text = "Window";
			this.mnuWindowLibrary.Index = 0;
			this.mnuWindowLibrary.Text = "Library";
			this.mnuWindowLibrary.Click += new System.EventHandler(this.mnuWindowLibrary_Click);
			this.mnuWindowSummary.Index = 1;
			this.mnuWindowSummary.Text = "List of used elements";
			this.mnuWindowSummary.Click += new System.EventHandler(this.mnuWindowSummary_Click);
			this.mnuWindowLimits.Index = 2;
			this.mnuWindowLimits.Text = "Show print page limits";
			this.mnuWindowLimits.Click += new System.EventHandler(this.mnuWindowLimits_Click);
			this.mnuWindowLang.Index = 3;
			this.mnuWindowLang.Text = "Language";
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 3;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuHelpHelp,
																					this.mnuHelpWeb,
																					this.mnuHelpAbout});
			this.mnuHelp.Text = "Help";
			this.mnuHelpHelp.Index = 0;
			this.mnuHelpHelp.Shortcut = System.Windows.Forms.Shortcut.F1;
			this.mnuHelpHelp.Text = "Help";
			this.mnuHelpHelp.Click += new System.EventHandler(this.mnuHelpHelp_Click);
			this.mnuHelpWeb.Index = 1;
			this.mnuHelpWeb.Text = "Web site";
			this.mnuHelpWeb.Click += new System.EventHandler(this.mnuHelpWeb_Click);
			this.mnuHelpAbout.Index = 2;
			this.mnuHelpAbout.Text = "About";
			this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
			// 
			// toolBar1
			// 
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.tbBtnNew,
																						this.tbBtnOpen,
																						this.tbBtnSave,
																						this.tbSep,
																						this.tbBtnPrint,
																						this.tbSep1,
																						this.tbBtnDelete,
																						this.tbSep2,
																						this.tbBtnLibrary,
																						this.tbBtnSum,
																						this.tbBtnRun});
			this.toolBar1.ButtonSize = new System.Drawing.Size(23, 22);
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(792, 28);
			this.toolBar1.TabIndex = 0;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			this.tbBtnNew.ImageIndex = 0;
			this.tbBtnNew.Tag = "tbBtnNew";
			this.tbBtnOpen.ImageIndex = 1;
			this.tbBtnOpen.Tag = "tbBtnOpen";
			this.tbBtnSave.ImageIndex = 2;
			this.tbBtnSave.Tag = "tbBtnSave";
			this.tbSep.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbBtnPrint.ImageIndex = 3;
			this.tbBtnPrint.Tag = "tbBtnPrint";
			this.tbSep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbBtnDelete.Enabled = false;
			this.tbBtnDelete.ImageIndex = 4;
			this.tbBtnDelete.Tag = "tbBtnDelete";
			this.tbSep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			this.tbBtnLibrary.ImageIndex = 5;
			this.tbBtnLibrary.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbBtnLibrary.Tag = "tbBtnLibrary";
			this.tbBtnSum.ImageIndex = 8;
			this.tbBtnSum.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbBtnSum.Tag = "tbBtnSum";
			this.tbBtnRun.ImageIndex = 6;
			this.tbBtnRun.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			this.tbBtnRun.Tag = "tbBtnRun";
			// 
			// imageList1 (blank placeholder images)
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			for (int i = 0; i < 9; i++)
				this.imageList1.Images.Add(new System.Drawing.Bitmap(16, 16));
			// 
			// pnlMain
			// 
			this.pnlMain.AutoScroll = true;
			this.pnlMain.BackColor = System.Drawing.Color.White;
			this.pnlMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.dot1,
																				  this.dot2,
																				  this.textBox1,
																				  this.textBox2,
																				  this.line1,
																				  this.comboBox1,
																				  this.pnlSummary});
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.TabIndex = 1;
			this.pnlMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseDown);
			this.pnlMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseUp);
			this.pnlMain.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlMain_MouseMove);
			this.pnlMain.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlMain_Paint);
			this.dot1.Name = "dot1";
			this.dot1.Visible = false;
			this.dot1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dot1_MouseDown);
			this.dot1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.dot1_MouseMove);
			this.dot1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.dot1_MouseUp);
			this.dot2.Name = "dot2";
			this.dot2.Visible = false;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(60, 20);
			this.textBox1.Visible = false;
			this.textBox1.Validated += new System.EventHandler(this.textBox1_Validated);
			this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
			this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
			this.textBox2.Multiline = true;
			this.textBox2.Name = "textBox2";
			this.textBox2.Visible = false;
			this.textBox2.Validated += new System.EventHandler(this.textBox2_Validated);
			this.line1.Name = "line1";
			this.line1.Visible = false;
			this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new System.Drawing.Size(80, 21);
			this.comboBox1.Visible = false;
			this.comboBox1.Validated += new System.EventHandler(this.comboBox1_Validated);
			this.comboBox1.Enter += new System.EventHandler(this.comboBox1_Enter);
			this.pnlSummary.BackColor = System.Drawing.Color.White;
			this.pnlSummary.Location = new System.Drawing.Point(20, 20);
			this.pnlSummary.Name = "pnlSummary";
			this.pnlSummary.Size = new System.Drawing.Size(200, 50);
			this.pnlSummary.Visible = false;
			this.pnlSummary.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSummary_Paint);
			this.pnlSummary.Click += new System.EventHandler(this.pnlSummary_Click);
			this.pnlSummary.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lblText_MouseDown);
			this.pnlSummary.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlSummary_MouseMove);
			this.pnlSummary.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pnlSummary_MouseUp);
			// 
			// statusBar1
			// 
			this.statusBar1.Controls.Add(this.progressBar1);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(792, 22);
			this.statusBar1.TabIndex = 2;
			this.progressBar1.Location = new System.Drawing.Point(600, 4);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(180, 16);
			this.progressBar1.Visible = false;
			// 
			// scanTimer
			// 
			this.scanTimer.Tick += new System.EventHandler(this.scanTimer_Tick);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.Filter = "EKTS files|*.esc";
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.cntMenuRotate,
																						 this.cntMenuColor});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			this.cntMenuRotate.Index = 0;
			this.cntMenuRotate.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.cntMenuRotate1,
																						  this.cntMenuRotate2,
																						  this.cntMenuRotate3});
			this.cntMenuRotate.Text = "Rotate";
			this.cntMenuRotate1.Index = 0;
			this.cntMenuRotate1.Text = "90";
			this.cntMenuRotate1.Click += new System.EventHandler(this.cntMenuRotate_Click);
			this.cntMenuRotate2.Index = 1;
			this.cntMenuRotate2.Text = "180";
			this.cntMenuRotate2.Click += new System.EventHandler(this.cntMenuRotate_Click);
			this.cntMenuRotate3.Index = 2;
			this.cntMenuRotate3.Text = "270";
			this.cntMenuRotate3.Click += new System.EventHandler(this.cntMenuRotate_Click);
			this.cntMenuColor.Index = 1;
			this.cntMenuColor.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.cntMenuColorRed,
																						 this.cntMenuColorBlue,
																						 this.cntMenuColorGreen,
																						 this.cntMenuColorMagenta,
																						 this.cntMenuColorYellow});
			this.cntMenuColor.Text = "Color";
			this.cntMenuColorRed.Index = 0;
			this.cntMenuColorRed.Text = "Red";
			this.cntMenuColorRed.Click += new System.EventHandler(this.cntMenuColor_Click);
			this.cntMenuColorBlue.Index = 1;
			this.cntMenuColorBlue.Text = "Blue";
			this.cntMenuColorBlue.Click += new System.EventHandler(this.cntMenuColor_Click);
			this.cntMenuColorGreen.Index = 2;
			this.cntMenuColorGreen.Text = "Green";
			this.cntMenuColorGreen.Click += new System.EventHandler(this.cntMenuColor_Click);
			this.cntMenuColorMagenta.Index = 3;
			this.cntMenuColorMagenta.Text = "Magenta";
			this.cntMenuColorMagenta.Click += new System.EventHandler(this.cntMenuColor_Click);
			this.cntMenuColorYellow.Index = 4;
			this.cntMenuColorYellow.Text = "Yellow";
			this.cntMenuColorYellow.Click += new System.EventHandler(this.cntMenuColor_Click);
			// 
			// contextMenu2
			// 
			this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.cntMenuEditText,
																						 this.cntMenuRemoveText});
			this.cntMenuEditText.Index = 0;
			this.cntMenuEditText.Text = "Edit text";
			this.cntMenuEditText.Click += new System.EventHandler(this.cntMenuEditText_Click);
			this.cntMenuRemoveText.Index = 1;
			this.cntMenuRemoveText.Text = "Remove text";
			this.cntMenuRemoveText.Click += new System.EventHandler(this.cntMenuRemoveText_Click);
			// 
			// printDocument1
			// 
			this.printDocument1.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_BeginPrint);
			this.printDocument1.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument1_PrintPage);
			this.printDocument1.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument1_EndPrint);
			// 
			// printPreviewDialog1
			// 
			this.printPreviewDialog1.Document = this.printDocument1;
			this.printPreviewDialog1.Name = "printPreviewDialog1";
			this.printPreviewDialog1.Closing += new System.ComponentModel.CancelEventHandler(this.printPreviewDialog1_Closing);
			// 
			// printDialog1
			// 
			this.printDialog1.Document = this.printDocument1;
			// 
			// frmMain
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 553);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.pnlMain,
																		  this.statusBar1,
																		  this.toolBar1});
			this.Menu = this.mainMenu1;
			this.Name = "frmMain";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "EKTS";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.pnlMain.ResumeLayout(false);
			this.statusBar1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new frmMain());
		}

		private void frmMain_Load(object sender, System.EventArgs e)
		{
			mFrmLibrary = new frmLibrary();
			mFrmLibrary.mFrmMain = this;
			mFrmLibrary.Owner = this;
			frmLibShow(true);
			LoadConfig();
			frmLibShow(mFrmLibrary.Visible);
			ApplyLng();
			pnlMain_Stop();
		}

		private void mnuWindowLibrary_Click(object sender, System.EventArgs e)
		{
			frmLibShow(!mFrmLibrary.Visible);
		}

	}
}
