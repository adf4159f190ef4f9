/*
 * Shows a borderless, topmost splash window centred on the screen, with a picture filling it and a
 * label showing Application.ProductVersion. Clicking the picture, the version label or the form
 * hides the window rather than closing it, so the instance can be shown again. The link label
 * starts hidden; whenever it paints, its Region is cut to the outline of its text.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace ESCS
{
	public class frmScreen : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.ComponentModel.Container components = null;

		public frmScreen()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			this.label1.Text = "version: " + System.Windows.Forms.Application.ProductVersion;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(frmScreen));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.linkLabel1 = new System.Windows.Forms.LinkLabel();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Image = ((System.Drawing.Bitmap)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(400, 248);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new System.EventHandler(this.frmScreen_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this.label1.Location = new System.Drawing.Point(8, 232);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(35, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "label1";
			this.label1.Click += new System.EventHandler(this.frmScreen_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this.label2.Location = new System.Drawing.Point(360, 232);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(29, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "2005";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this.label3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(162)));
			this.label3.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(12)), ((System.Byte)(68)), ((System.Byte)(129)));
			this.label3.Location = new System.Drawing.Point(56, 208);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(305, 19);
			this.label3.TabIndex = 3;
			this.label3.Text = "Electric Control Techniques Simulator";
			// 
			// linkLabel1
			// 
			this.linkLabel1.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(224)), ((System.Byte)(224)), ((System.Byte)(224)));
			this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
			this.linkLabel1.LinkColor = System.Drawing.Color.Black;
			this.linkLabel1.Location = new System.Drawing.Point(240, 56);
			this.linkLabel1.Name = "linkLabel1";
			this.linkLabel1.Size = new System.Drawing.Size(136, 23);
			this.linkLabel1.TabIndex = 4;
			this.linkLabel1.TabStop = true;
			this.linkLabel1.Text = "contact@mail.example";
			this.linkLabel1.Visible = false;
			this.linkLabel1.Paint += new System.Windows.Forms.PaintEventHandler(this.linkLabel1_Paint);
			// 
			// frmScreen
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 248);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.linkLabel1,
																		  this.label1,
																		  this.label3,
																		  this.label2,
																		  this.pictureBox1});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "frmScreen";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "frmScreen";
			this.TopMost = true;
			this.Click += new System.EventHandler(this.frmScreen_Click);
			this.ResumeLayout(false);

		}
		#endregion

		private void frmScreen_Click(object sender, System.EventArgs e)
		{
			this.Hide();
		}

		/// <summary>
		/// Builds the outline from the label's text, font family and style at a fixed em size of 12
		/// from the origin, so only the glyph shapes are drawn and take mouse input.
		/// </summary>
		private void linkLabel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			GraphicsPath gP = new GraphicsPath();
			string str = this.linkLabel1.Text;
			FontFamily fP = this.linkLabel1.Font.FontFamily;
			int fs = (int) this.linkLabel1.Font.Style;
			int size = 12;
			PointF p1 = new PointF(0f, 0f);
			StringFormat sF = new StringFormat(StringFormat.GenericDefault);
			gP.AddString(str, fP, fs, size, p1, sF);
			this.linkLabel1.Region = new Region(gP);
		}

	}
}
