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
		private int radius;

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
		//0-Run,
		//1-DEsign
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
						pnlMain_Run();				
					}
					else
					{
						//Stop all elements 
						pnlMain_Stop();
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

	}
}
