/*
 * Shows a tool window with a tree of element types grouped under group captions and a preview
 * panel above it. Selecting a type node shows a preview element of that type centred in the panel.
 * Double-clicking the preview or the tree adds a new element of that type to the owning frmMain.
 * Tree captions come from mFrmMain.htCaptionsGet, so mFrmMain must be set before the form loads,
 * and Owner must be a frmMain.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace ESCS
{
	public class frmLibrary : System.Windows.Forms.Form
	{        
		
		private System.Windows.Forms.Panel pnlLib;
		private Elements libElement;
		public frmMain mFrmMain;
		public System.Collections.ArrayList arrTree;
		private System.Collections.Hashtable mHashTable = new Hashtable();
		private System.Windows.Forms.TreeView treeLib;
		private System.Windows.Forms.Splitter splitter1;

		private System.ComponentModel.Container components = null;
	
		public frmLibrary()
		{		
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmLibrary));
			this.pnlLib = new System.Windows.Forms.Panel();
			this.libElement = new ESCS.Elements();
			this.treeLib = new System.Windows.Forms.TreeView();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.pnlLib.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlLib
			// 
			this.pnlLib.BackColor = System.Drawing.SystemColors.Window;
			this.pnlLib.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlLib.Controls.AddRange(new System.Windows.Forms.Control[] {
																				 this.libElement});
			this.pnlLib.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlLib.Name = "pnlLib";
			this.pnlLib.Size = new System.Drawing.Size(192, 100);
			this.pnlLib.TabIndex = 10;
			this.pnlLib.Resize += new System.EventHandler(this.pnlLib_Resize);
			// 
			// libElement
			// 
			this.libElement.BackColor = System.Drawing.SystemColors.Window;
			this.libElement.Location = new System.Drawing.Point(80, 32);
			this.libElement.modifyWay = false;
			this.libElement.Movable = false;
			this.libElement.Name = "libElement";
			this.libElement.oPoint = new System.Drawing.Point(0, 0);
			this.libElement.Rotation = 0;
			this.libElement.Selected = false;
			this.libElement.Size = new System.Drawing.Size(21, 21);
			this.libElement.State = 0;
			this.libElement.TabIndex = 1;
			this.libElement.Text = "Role";
			this.libElement.Type = ESCS.Elements.ElementType.Role;
			this.libElement.Visible = false;
			this.libElement.DoubleClick += new System.EventHandler(this.libElement_DoubleClick);
			// 
			// treeLib
			// 
			this.treeLib.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeLib.FullRowSelect = true;
			this.treeLib.HotTracking = true;
			this.treeLib.ImageIndex = -1;
			this.treeLib.Location = new System.Drawing.Point(0, 100);
			this.treeLib.Name = "treeLib";
			this.treeLib.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																				new System.Windows.Forms.TreeNode("Node0", new System.Windows.Forms.TreeNode[] {
																																									new System.Windows.Forms.TreeNode("Node1"),
																																									new System.Windows.Forms.TreeNode("Node2")}),
																				new System.Windows.Forms.TreeNode("Node3", new System.Windows.Forms.TreeNode[] {
																																									new System.Windows.Forms.TreeNode("Node4"),
																																									new System.Windows.Forms.TreeNode("Node5"),
																																									new System.Windows.Forms.TreeNode("Node6")})});
			this.treeLib.SelectedImageIndex = -1;
			this.treeLib.Size = new System.Drawing.Size(192, 284);
			this.treeLib.Sorted = true;
			this.treeLib.TabIndex = 12;
			this.treeLib.DoubleClick += new System.EventHandler(this.libElement_DoubleClick);
			this.treeLib.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeLib_AfterSelect);
			// 
			// splitter1
			// 
			this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 100);
			this.splitter1.MinExtra = 100;
			this.splitter1.MinSize = 100;
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(192, 3);
			this.splitter1.TabIndex = 11;
			this.splitter1.TabStop = false;
			// 
			// frmLibrary
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(192, 384);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.splitter1,
																		  this.treeLib,
																		  this.pnlLib});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Location = new System.Drawing.Point(300, 100);
			this.MaximumSize = new System.Drawing.Size(400, 600);
			this.MinimumSize = new System.Drawing.Size(150, 300);
			this.Name = "frmLibrary";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Library";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.frmLibrary_Closing);
			this.Load += new System.EventHandler(this.frmLibrary_Load);
			this.pnlLib.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Cancels the close so the form instance survives, calls frmMain.frmLibShow(false)
		/// instead, and returns focus to the main form.
		/// </summary>
		private void frmLibrary_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{					
			e.Cancel = true;
			this.mFrmMain.frmLibShow(false);			
			this.mFrmMain.Activate();
		}

		#region Events
		private void frmLibrary_Load(object sender, System.EventArgs e)
		{
			loadLib();
		}			

		/// <summary>
		/// The preview and the tree share this handler. Visible is true only while a type node is
		/// selected, so double-clicking a group node adds nothing.
		/// </summary>
		private void libElement_DoubleClick(object sender, System.EventArgs e)
		{
			if(libElement.Visible)
			{
				Elements myElements = new Elements(libElement.Type);
				((frmMain)Owner).pnlMainAdd(myElements);
				myElements.BringToFront();
				((frmMain)Owner).Changed = true;
			}
		}
		#endregion

		/// <summary>
		/// Builds a flat list where each group value is followed by its types, then turns it into
		/// the tree: a group entry starts a new root node and each type entry joins the latest
		/// root. Inserting at IndexOf(group)+1 puts each type right after its group, so types 0 and
		/// 1 of group 2 give [2, T1, T0], and the tree's Sorted flag reorders them by text. A group
		/// is always added before its first type, so the empty starting node never gets children.
		/// </summary>
		private void loadLib()
		{
			System.Collections.ArrayList arrT = new ArrayList();
			for(int i=0; i<Elements.maxType; i++)
			{
				Elements tmpElements = new Elements((Elements.ElementType) i);
				if(!arrT.Contains(tmpElements.iGroup))
					arrT.Add(tmpElements.iGroup);
				arrT.Insert(arrT.IndexOf(tmpElements.iGroup)+1, tmpElements.Type);
			}
			treeLib.Nodes.Clear();
			this.treeLib.SuspendLayout();
			TreeNode trTemp = new TreeNode();			
			TreeNode trElement = new TreeNode();
			foreach(Object o in arrT)
			{
				if(o.GetType() == typeof(Elements.ElementType))
				{
					trElement = new TreeNode(frmMainCaptions( ((Elements.ElementType)o).ToString()));
					trElement.Tag = o;
					trTemp.Nodes.Add(trElement);
				}
				else
				{					
					trTemp = new TreeNode(frmMainCaptions( (int)o));
					trTemp.Tag = o;
					treeLib.Nodes.Add(trTemp);
				}
			}
			
			this.treeLib.ResumeLayout();
    }
		public void loadLibLng()
		{
			loadLibLng2(this.treeLib.Nodes);
		}
		/// <summary>
		/// Walks the tree recursively and re-reads every caption, type nodes by enum name and group
		/// nodes by number.
		/// </summary>
		public void loadLibLng2(TreeNodeCollection trNode)
		{			
			foreach(TreeNode o in trNode)
			{
				if(o.Tag.GetType() == typeof(Elements.ElementType))
				{
					o.Text = frmMainCaptions(o.Tag.ToString());
				}
				else
				{
					o.Text = frmMainCaptions((int)o.Tag);
				}
				if(o.Nodes != null)
					loadLibLng2(o.Nodes);
			}			
		}
			
		private void treeLib_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(e.Node.Tag.GetType() == typeof(Elements.ElementType))
			{
				this.libElement.Type = (Elements.ElementType) e.Node.Tag;
				this.libElement.Location = new Point((this.pnlLib.Width - this.libElement.Width)/2,                    
					(this.pnlLib.Height - this.libElement.Height)/2);
				this.libElement.Visible = true;
			}
			else
			{
				this.libElement.Visible = false;
			}                  
		}

		private string frmMainCaptions(string str)
		{			
			return this.mFrmMain.htCaptionsGet(str);
		}

		private void pnlLib_Resize(object sender, System.EventArgs e)
		{
			this.libElement.Location = new Point((this.pnlLib.Width - this.libElement.Width)/2, (this.pnlLib.Height - this.libElement.Height)/2);
		}

		/// <summary>
		/// Groups 1, 2 and 3 have their own caption keys; any other number falls back to the
		/// generic element key.
		/// </summary>
		private string frmMainCaptions(int i)
		{
			string str;
			switch(i)
			{
				case 1:
					str = "libGroupMotor";
					break;
				case 2:
					str = "libGroupPower";
					break;
				case 3:
					str ="libGroupSystem";
					break;
				default:
					str = "libGroupElement";
					break;
			}
			return this.mFrmMain.htCaptionsGet(str);
		}
	}
}
