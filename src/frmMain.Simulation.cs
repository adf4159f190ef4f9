/*
 * Lets the user edit a circuit diagram and simulates current flowing through it. The edit handlers
 * drag dots and use textBox1 and comboBox1 as inline editors for element names, numbers and
 * contact links. compile1 groups wire-joined connection points into ModifNode nets, checks names,
 * contact links and supply clashes, then starts scanTimer and the first scan. Each scan applies
 * queued contact changes and searches from every R, S or T supplied point to N or LevelM
 * endpoints, then energizes or analyzes the loads it reaches. Any check failure shows a message
 * and sets State to 0, which every stage tests before going on.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace ESCS
{
    public partial class frmMain : Form
    {
        
		#region - Diagram -

        /// <summary>
        /// Releasing the mouse clears gDot, so later moves no longer drag anything.
        /// </summary>
        private void dot_MouseUp1(object sender, MouseEventArgs e)
        {
            if (gDot != null)
            {
                gDot = null;
            }
        }

        private void dot_MouseMove1(object sender, MouseEventArgs e)
        {
            // Drags only while gDot is set, the left button is held and the dot's State is 0. The
            // new position is the mouse offset inside the dot added to gDot's location.
            if (gDot != null && e.Button == MouseButtons.Left && ((Dot)sender).State == 0)
            {
				MoveDot((Dot)sender, new Point(e.X + gDot.Location.X, e.Y + gDot.Location.Y));
				Changed = true;
            }
        }
		
		/// <summary>
		/// Tag "1" means name editing and any other tag means numeric editing. Empty text leaves
		/// the label unchanged, but the box is still hidden.
		/// </summary>
		private void textBox1_Validated(object sender, EventArgs e)
		{
			if (textBox1.Text != "")
			{
				Elements ed;
				string str;
				if (textBox1.Tag.ToString() == "1")
				{
					// Names are upper-cased. For relay-like types, the new name is copied into
					// label1 of every linked element so that linked contacts keep matching it.
					str = textBox1.Text.ToUpper();
					gLabel.Text = str;
					ed = (Elements)gLabel.Tag;
					if (ed != null && (ed.Type == Elements.ElementType.Role || ed.Type == Elements.ElementType.ZamanRolesi || ed.Type == Elements.ElementType.TersZamanRolesi))
					{
						foreach (Elements ed1 in ed.alElements)
						{
							ed1.label1.Text = str;
						}
						generateUsedElementsDataGrid();
					}
				}
				else
				{
					// Parsing and printing normalizes the digits, so "007" becomes "7". A number
					// above int.MaxValue makes int.Parse throw an OverflowException.
					str = int.Parse(textBox1.Text).ToString();
					gLabel.Text = str;
					ed = (Elements)gLabel.Tag;
					if (ed != null)
					{
						// Only ZamanRolesi and TersZamanRolesi store the value in int1 and copy it
						// to label2 of each linked element.
						if (ed.Type == Elements.ElementType.ZamanRolesi || ed.Type == Elements.ElementType.TersZamanRolesi)
						{
							ed.int1 = int.Parse(str);
							foreach (Elements ed1 in ed.alElements)
							{
								ed1.label2.Text = str;
							}
						}
					}
				}
			}
			textBox1.Visible = false;
		}
		
		private void textBox1_KeyDown(object sender, KeyEventArgs e)
		{
			// Moving focus to pnlMain makes textBox1 lose focus, which raises Validated and
			// commits the edit.
			if (e.KeyCode == Keys.Enter)
			{
				pnlMain.Focus();
			}
		}
		
		private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
		{
			// In numeric mode only digits and Backspace get through. Any other key is dropped by
			// setting Handled.
			if (textBox1.Tag.ToString() == "2")
			{
				if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back)
				{
					e.Handled = true;
				}
			}
		}
		
		/// <summary>
		/// Links the edited element to the element whose label1 matches the chosen name. The link
		/// is stored on both sides.
		/// </summary>
		private void comboBox1_Validated(object sender, EventArgs e)
		{
			if (comboBox1.SelectedIndex != -1)
			{
				gLabel.Text = comboBox1.SelectedItem.ToString();
				Elements ed = (Elements)gLabel.Tag;
				Elements mEd = pnlMain_FindElementRole(ed.label1.Text);
				// The old first link is removed from both ends before the new one is made. If
				// links still remain, alertError1 is shown, but the new link is added anyway.
				if (ed.alElements.Count > 0)
				{
					Elements e1 = (Elements)ed.alElements[0];
					e1.alElements.Remove(ed);
					ed.alElements.Remove(e1);
				}
				if (ed.alElements.Count > 0)
				{
					MessageBox.Show(htCaptionsGet("alertError1"));
				}
				ed.alElements.Add(mEd);
				mEd.alElements.Add(ed);
				// When the target is a timer type, label2 takes the target's value if it is
				// already enabled; otherwise pnlMain_Label2 is called with true. For other targets
				// it is called with false.
				if (mEd.Type == Elements.ElementType.ZamanRolesi || mEd.Type == Elements.ElementType.TersZamanRolesi)
				{
					if (ed.label2.Enabled)
					{
						ed.label2.Text = mEd.label2.Text;
					}
					else
					{
						pnlMain_Label2(ed, true);
					}
				}
				else
				{
					pnlMain_Label2(ed, false);
				}
				generateUsedElementsDataGrid();
			}
			comboBox1.Visible = false;
		}
		
		/// <summary>
		/// Rebuilds the list from the label1 of every relay-like element on pnlMain. Duplicate
		/// names are still added, but they raise a single alertError2 after the loop.
		/// </summary>
		private void comboBox1_Enter(object sender, EventArgs e)
		{
			int i, s;
			bool mError = false;
			comboBox1.Items.Clear();
			for (i=0;i<pnlMain.Controls.Count;i++)
			{
				if (pnlMain.Controls[i].ToString() == "ESCS.Elements")
				{
					Elements item = (Elements)pnlMain.Controls[i];
					if (item.Type == Elements.ElementType.Role || item.Type == Elements.ElementType.ZamanRolesi || item.Type == Elements.ElementType.TersZamanRolesi)
					{
						for (s=0;s<comboBox1.Items.Count;s++)
						{
							if (comboBox1.Items[s].ToString() == item.label1.Text)
							{
								mError = true;
							}
						}
						comboBox1.Items.Add(item.label1.Text);
					}
				}
			}
			if (mError)
			{
				MessageBox.Show(htCaptionsGet("alertError2"));
			}
		}
		
		/// <summary>
		/// Grouping must run before the short-circuit check, and both must run before scanning,
		/// because scanning reads modifNode on each point. While mCompiling is set, a scan
		/// requested by the timer only sets mRescan.
		/// </summary>
		private void compile1()
		{
			if (State == 0)
			{
				return;
			}
			mCompiling = true;
			c1GrupOlustur();
			c1GrupKisadevreKontrol();
			mCompiling = false;
			scanTimer.Enabled = true;
			c1ScanCircuit();
		}
		
		public void c1ScanCircuit()
		{
			if (State == 0)
			{
				return;
			}
			c1ScanCircuit2();
		}

		/// <summary>
		/// Guards against re-entry: a scan requested while another scan or a compile is running is
		/// only recorded in mRescan.
		/// </summary>
		private void c1ScanCircuit2()
		{
			if (State == 0)
			{
				return;
			}
			if (mScanning  || mCompiling)
			{
				mRescan = true;
				return;
			}
			Elements e;
			Line l;
			// Pending contact changes are copied and the shared list is cleared before they are
			// applied. Changes queued while applying them wait for the next scan. Each entry holds
			// an element at [0] and an int at [1].
			ArrayList alx = (ArrayList)alChangeContacts.Clone();
			mScanning = true;
			alChangeContacts.Clear();
			foreach (ArrayList al in alx)
			{
				((Elements)al[0]).ChangeContacts((int)al[1]);
			}
			// Every route is cleared before the new search, so a load fed in the previous scan
			// doesn't count as fed now.
			ways = new ArrayList();
			foreach (ModifNode mn in alModifNode)
			{
				foreach (CPoint cpx in mn.alCP)
				{
					cpx.route = null;
				}
			}
			foreach (ModifNode mn in alModifNode)
			{
				foreach (CPoint cpx in mn.alCP)
				{
					if(cpx.Energy == CPoint.Energyes.LevelR || cpx.Energy == CPoint.Energyes.LevelS || cpx.Energy == CPoint.Energyes.LevelT)
					{
						c1MakeWay(cpx);
					}
				}
			}
			// c1MakeWay can call c1AlertWay after finding a short, and that sets State to 0.
			if (State == 0)
			{
				return;
			}
			CPoint cp;
			// The last item of a way is the element reached and the item before it is the point it
			// entered. Ways ending at a LevelM point are handed to that element's own analysis,
			// and modifyWay marks elements already handled in this scan.
			foreach (ArrayList alx2 in ways)
			{
				e = (Elements)alx2[alx2.Count - 1];
				cp = (CPoint)alx2[alx2.Count - 2];
				if (cp.Energy == CPoint.Energyes.LevelM)
				{
					if (e.Type == Elements.ElementType.UcFazliMotor2)
					{
						if (e.modifyWay || c1Motor3Faz2(e))
						{
							continue;
						}
						return;
					}
					else if(e.Type == Elements.ElementType.UcFazliMotor)
					{
						if (e.modifyWay || c1Motor3Faz(e))
						{
							continue;
						}
						return;
					}
					else
					{
						if (e.modifyWay || e.AnalizeState())
						{
							continue;
						}
						return;
					}
				}
				// Ways ending at N must contain exactly one load of each allowed kind before they
				// are activated. Any rejection ends the scan.
				if (c1CheckWayLoad(alx2))
				{
					return;
				}
				if(!c1ActivateWay(alx2))
				{
					return;
				}
			}
			// Second pass: an element or line not touched by an active way in this scan (modifyWay
			// false) goes back to State 1. Touched ones only have their flag cleared for the next
			// scan.
			foreach (Control c in pnlMain.Controls)
			{
				if (c.GetType() == typeof(Elements))
				{
					e = (Elements)c;
					switch (e.Type)
					{
						case Elements.ElementType.Role:
						case Elements.ElementType.ZamanRolesi:
						case Elements.ElementType.TersZamanRolesi:
						case Elements.ElementType.Lamba:
						case Elements.ElementType.BirFazMotor:
						case Elements.ElementType.BirFazMotor2:
							if (e.modifyWay)
							{
								e.modifyWay = false;
								continue;
							}
							e.State = 1;
							continue;
						case Elements.ElementType.UcFazliMotor:
							if (e.modifyWay)
							{
								e.modifyWay = false;
								continue;
							}
							if (c1Motor3Faz(e))
							{
								continue;
							}
							return;
						case Elements.ElementType.UcFazliMotor2:
							if (e.modifyWay)
							{
								e.modifyWay = false;
								continue;
							}
							if (c1Motor3Faz2(e))
							{
								continue;
							}
							return;
						default:
							// Among the remaining types, only elements with iGroup 3 are analyzed.
							if (e.iGroup != 3)
							{
								continue;
							}
							if (e.modifyWay)
							{
								e.modifyWay = false;
								continue;
							}
							if (e.AnalizeState())
							{
								continue;
							}
							return;
					}
				}
				else if (c.GetType() == typeof(Line))
				{
					l = (Line)c;
					if (l.modifyWay)
					{
						l.modifyWay = false;
					}
					else
					{
						l.State = 1;
					}
				}
			}
			mScanning = false;
		}

		/// <summary>
		/// Rebuilds the nets from scratch. Each element point not yet marked modif starts a new
		/// ModifNode, and c1Modify fills it by walking the wires.
		/// </summary>
		private void c1GrupOlustur()
		{
			if (State == 0)
			{
				return;
			}
			alStrLabel = new ArrayList();
			alModifNode = new ArrayList();
			alModifCP = new ArrayList();
			ModifNode lModifNode;
			for (int i=0; i<pnlMain.Controls.Count; i++)
			{
				if (pnlMain.Controls[i].ToString() == "ESCS.Elements")
				{
					Elements elm = (Elements)pnlMain.Controls[i];
					for (int a=0; a<elm.mCPointLength(); a++)
					{
						if (!elm.oCPoint(a).modif)
						{
							lModifNode = new ModifNode();
							alModifNode.Add(lModifNode);
							c1Modify(elm.oCPoint(a), lModifNode);
						}
					}
					switch (elm.Type)
					{
						case Elements.ElementType.Role:
						case Elements.ElementType.ZamanRolesi:
						case Elements.ElementType.TersZamanRolesi:
							// Relay-like names must be unique across the diagram, because contacts
							// find their relay by name.
							if (alStrLabel.Contains(elm.label1.Text))
							{
								elm.Alert = true;
								MessageBox.Show(htCaptionsGet("alertError2"));
								State = 0;
								return;
							}
							alStrLabel.Add(elm.label1.Text);
							break;
						case Elements.ElementType.AcikKontak:
						case Elements.ElementType.KapaliKontak:
						case Elements.ElementType.UcAcikKontak:
						case Elements.ElementType.UcKapaliKontak:
							// A contact must be linked to exactly one element: no link gives
							// alertError3 and more than one gives alertError1.
							if (elm.alElements.Count == 0)
							{
								elm.Alert = true;
								MessageBox.Show(htCaptionsGet("alertError3"));
								State = 0;
								return;
							}
							if (elm.alElements.Count > 1)
							{
								elm.Alert = true;
								MessageBox.Show(htCaptionsGet("alertError1"));
								State = 0;
								return;
							}
							break;
					}
				}
			}
			// Clears the modif marks so that later walks, such as the one in c1AlertWay, can mark
			// points again.
			c1ResetModify();
		}
		
		private void c1GrupKisadevreKontrol()
		{
			if (State == 0)
			{
				return;
			}
			Color color;
			Random rnd = new Random();
			foreach (ModifNode mn in alModifNode)
			{
				// Gives each net a random color. rnd.Next(10) returns 0 to 9, so each channel is
				// one of 0, 25, …, 225.
				color = Color.FromArgb(rnd.Next(10)*25, rnd.Next(10)*25, rnd.Next(10)*25);
				foreach (Line l in mn.alLine)
				{
					l.BackColor = color;
				}
				Elements ed;
				foreach (CPoint cp in mn.alCP)
				{
					ed = (Elements)cp.oParent;
					switch (ed.Type)
					{
						case Elements.ElementType.GucR:
						case Elements.ElementType.GucS:
						case Elements.ElementType.GucT:
						case Elements.ElementType.GucN:
							// The first Guc element found sets the net's tag and mainCP. A second
							// Guc of the same type is allowed, but a different type alerts the
							// net's lines and stops with alertError5.
							if (mn.tag == "")
							{
								mn.tag = ed.Type.ToString();
								mn.mainCP = cp;
							}
							else
							{
								if (mn.tag != ed.Type.ToString())
								{
									c1AlertModifNode(mn);
									MessageBox.Show(htCaptionsGet("alertError5"));
									State = 0;
									return;
								}
							}
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Follows the wire chain from an element or dot point and adds everything it reaches to
		/// modifnode. It does nothing unless the point is attached to a Line.
		/// </summary>
		private void c1Modify(CPoint cp, ModifNode modifnode)
		{
			if (cp.ConnectedParent != null && cp.ConnectedParent.ToString() == "ESCS.Line")
			{
				if (cp.oParent.GetType() == typeof(Elements))
				{
					modifnode.alCP.Add(cp);
					cp.modifNode = modifnode;
				}
				// Each hop marks both wire ends, records the line and continues from the line's
				// other end.
				while (cp.ConnectedParent != null && cp.ConnectedParent.ToString() == "ESCS.Line")
				{
					c1ModifCP(cp, true);
					cp = cp.connectedPoint;
					c1ModifCP(cp, true);
					Line lx = (Line)cp.oParent;
					modifnode.alLine.Add(lx);
					cp = lx.nextCPoint(cp);
				}
				if (cp.ConnectedParent == null) return; // a loose wire end reaches nothing
				switch (cp.ConnectedParent.ToString())
				{
					// Reaching an element ends the chain, and that element's point joins the net.
					case "ESCS.Elements":
						c1ModifCP(cp, true);
						cp = cp.connectedPoint;
						c1ModifCP(cp, true);
						modifnode.alCP.Add(cp);
						cp.modifNode = modifnode;
						return;
					// At a dot, the walk recurses into each unmarked dot point. A marked point
					// other than the arrival point means another wire already reached this dot, so
					// the walk stops with a message.
					case "ESCS.Dot":
						c1ModifCP(cp, true);
						cp = cp.connectedPoint;
						c1ModifCP(cp, true);
						Dot dot = (Dot)cp.oParent;
						for (int a = 0; a < dot.mCPointLength(); a++)
						{
							if (!dot.oCPoint(a).modif)
							{
								c1Modify(dot.oCPoint(a), modifnode);
							}
							else if (dot.oCPoint(a) != cp)
							{
								MessageBox.Show("Elemana ulasmadan lineler arasinda kesisme var.");
								State = 0;
								return;
							}
						}
						return;
					default:
						MessageBox.Show("Line e bizim haberimiz olmayan yeni bir tur baglamissin.");
						return;
				}
			}
		}
		
		private void c1ModifCP(CPoint cp, bool b)
		{
			// Keeps alModifCP in step with the modif flags so that c1ResetModify can clear every
			// mark.
			if (b)
			{
				alModifCP.Add(cp);
			}
			else
			{
				alModifCP.Remove(cp);
			}
			cp.modif = b;
		}

		private void c1AlertModifNode(ModifNode mn)
		{
			foreach (object o in mn.alLine)
			{
				if (o.GetType() != typeof(Line))
				{
					MessageBox.Show("mn.alLine içinde line olmayan elemanlar var");
					continue;
				}
				((Line)o).Alert = true;
			}
		}
		
		/// <summary>
		/// Clears line alerts, then for each pair of consecutive points in the way that share a
		/// net, marks the lines c1ShowWayLoop finds between them. It ends by showing sMsg and
		/// setting State to 0.
		/// </summary>
		public void c1AlertWay(ArrayList way, string sMsg)
		{
			CPoint copx = null;
			c1ResetAllLines();
			foreach (object o in way)
			{
				if (o.GetType() == typeof(CPoint))
				{
					CPoint cp = (CPoint)o;
					if (copx != null && copx.modifNode == cp.modifNode)
					{
						ArrayList alOfAl = new ArrayList();
						ArrayList al = new ArrayList();
						alOfAl.Add(al);
						c1ResetModify();
						c1ShowWayLoop(alOfAl, al, copx, cp);
						if (alOfAl.Count == 0)
						{
							MessageBox.Show("Bu iki nokta bir ModifNodun icinde degil.");
						}
						foreach (ArrayList alx in alOfAl)
						{	
							foreach (Line l in alx)
							{
								l.Alert = true;
							}
						}
					}
					copx = cp;
				}
			}
			MessageBox.Show(sMsg);
			State = 0;
		}
		
		private void c1ResetModify()
		{
			foreach (CPoint cp in alModifCP)
			{
				cp.modif = false;
			}
			alModifCP.Clear();
		}
		
		/// <summary>
		/// A way list starts with element, point, net and then alternates point, element, point,
		/// net, ending with point, element. Example: supply E0, p0, n0, p1 on relay E1, E1's p2,
		/// n1, p3 on element E2. One cloned branch is started for each other point in the net.
		/// </summary>
		private void c1MakeWay(CPoint cp)
		{
			if (cp.modifNode != null)
			{
				ArrayList al = new ArrayList();
				al.Add(cp.oParent);
				al.Add(cp);
				al.Add(cp.modifNode);
				ArrayList aln;
				foreach (CPoint cpx in cp.modifNode.alCP)
				{
					if (cpx != cp)
					{
						aln = (ArrayList)al.Clone();
						c1CompleteWay(aln, cpx);
					}
				}
			}
		}
		
		private void c1CompleteWay(ArrayList way, CPoint cp)
		{
			// A branch is dropped when it comes back to a point it already holds or reaches a
			// point at the same energy as its start (way[1]).
			if (way.Contains(cp) || ((CPoint)way[1]).Energy == cp.Energy)
			{
				ways.Remove(way);
				return;
			}
			else
			{
				way.Add(cp);
				way.Add(cp.oParent);
			}
			ArrayList alx, aln;
			switch (cp.Energy)
			{
				// Reaching LevelM completes the way and stores it as that point's route, which the
				// load analyses read.
				case CPoint.Energyes.LevelM:
					ways.Add(way);
					((CPoint)way[way.Count-2]).route = way;
					return;
				case CPoint.Energyes.LevelR:
				case CPoint.Energyes.LevelS:
				// Reaching another R, S or T point means two supplies are connected, so the search
				// reports alertError6 and stops the simulation.
				case CPoint.Energyes.LevelT:
					c1AlertWay(way, htCaptionsGet("alertError6"));
					return;
				case CPoint.Energyes.LevelN:
					ways.Add(way);
					return;
				default:
					// At any other level, current passes through the element via cp.arrCP into
					// each linked point whose net is not yet on the way. The search then branches
					// over that net's points.
					foreach (CPoint cpx in cp.arrCP)
					{
						if (cpx.modifNode != null && !way.Contains(cpx.modifNode))
						{
							alx = (ArrayList)way.Clone();
							alx.Add(cpx);
							alx.Add(cpx.modifNode);
							foreach (CPoint cpy in cpx.modifNode.alCP)
							{
								if (!alx.Contains(cpy) && cpy != cp)
								{
									aln = (ArrayList)alx.Clone();
									c1CompleteWay(aln, cpy);
								}
							}
						}
					}
					if (ways != null)
					{
						ways.Remove(way);
					}
					return;
			}
		}
		
		/// <summary>
		/// Works like c1MakeWay but searches for the specific point cp2 and ignores energy levels.
		/// Complete paths go into the target element's alWay, and the result is true if any path
		/// was found.
		/// </summary>
		private bool c1MakeWay2(CPoint cp, CPoint cp2)
		{
			ArrayList al, aln;
			bool b = false;
			if (cp.modifNode != null)
			{
				al = new ArrayList();
				al.Add(cp.oParent);
				al.Add(cp);
				al.Add(cp.modifNode);
				foreach (CPoint cpx in cp.modifNode.alCP)
				{
					if (cpx != cp)
					{
						aln = (ArrayList)al.Clone();
						if (c1CompleteWay2(aln, cpx, cp2))
						{
							b = true;
						}
					}
				}
			}
			return b;
		}
		
		private bool c1CompleteWay2(ArrayList way, CPoint cp, CPoint cp2)
		{
			ArrayList alx, aln;
			bool b = false;
			if (way.Contains(cp))
			{
				return false;
			}
			if (cp == cp2)
			{
				way.Add(cp);
				way.Add(cp.oParent);
				((Elements)cp.oParent).alWay.Add(way);
				return true;
			}
			else
			{
				way.Add(cp);
				way.Add(cp.oParent);
			}
			foreach (CPoint cpx in cp.arrCP)
			{
				if (cpx.modifNode != null && !way.Contains(cpx.modifNode))
				{
					alx = (ArrayList)way.Clone();
					alx.Add(cpx);
					alx.Add(cpx.modifNode);
					foreach (CPoint cpy in cpx.modifNode.alCP)
					{
						if (!alx.Contains(cpy) && cpy != cp)
						{
							aln = (ArrayList)alx.Clone();
							if (c1CompleteWay2(aln, cpy, cp2))
							{
								b = true;
							}
						}
					}
				}
			}
			return b;
		}
		
		/// <summary>
		/// Counts relay-like elements (i) and lamp or BirFazMotor types (i2) on the way. No load
		/// gives alertError5 and more than one of either kind gives alertError4. Example: one Role
		/// and one Lamba gives i=1 and i2=1, which is accepted. Returns true when the way is
		/// rejected.
		/// </summary>
		public bool c1CheckWayLoad(ArrayList way)
		{
			Elements e;
			bool b = true;
			int i = 0;
			int i2 = 0;
			foreach (object o in way)
			{
				if (o.GetType() == typeof(Elements))
				{
					e = (Elements)o;
					switch (e.Type)
					{
						case Elements.ElementType.Role:
						case Elements.ElementType.ZamanRolesi:
						case Elements.ElementType.TersZamanRolesi:
							b = false;
							i++;
							break;
						case Elements.ElementType.Lamba:
						case Elements.ElementType.BirFazMotor:
						case Elements.ElementType.BirFazMotor2:
							i2++;
							b = false;
							break;
					}
				}
			}
			if (b)
			{
				c1AlertWay(way, htCaptionsGet("alertError5"));
				return true;
			}
			if (i > 1 || i2 > 1)
			{
				c1AlertWay(way, htCaptionsGet("alertError4"));
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Code 0 means no point is fed, so State is 1. Codes 1 and 2 set the direction in int1 to
		/// 1 or -1 and activate every point's route. Code 3 is an error.
		/// </summary>
		public bool c1Motor3Faz(Elements e)
		{
			bool b = false;
			int i, c;
			CPoint[] ar = new CPoint[3] {e.oCPoint(0), e.oCPoint(1), e.oCPoint(2)};
			c = c1Motor3FazControl(ar);
			switch (c)
			{
				case 0:
					e.State = 1;
					return true;
				case 1:
					e.int1 = 1;
					b = true;
					break;
				case 2:
					e.int1 = -1;
					b = true;
					break;
				case 3:
					return false;
			}
			if (b)
			{
				for (i=0;i<e.mCPointLength();i++)
				{
					c1ActivateWay(e.oCPoint(i).route);
				}
				e.modifyWay = true;
				e.State = 2;
			}
			return true;
		}
		
		/// <summary>
		/// Builds one letter per point from its route's start energy, using X when there is no
		/// route. Rotations of "RST" give 1 and rotations of "RTS" give 2. Example: "STR" gives 1.
		/// One or two missing routes give alertError7 or alertError8, and other strings such as
		/// "RRS" give alertError9.
		/// </summary>
		public int c1Motor3FazControl(CPoint[] arCP)
		{
			string s = "";
			int i = 0;
			int x;
			Elements ex = (Elements)arCP[0].oParent;
			foreach (CPoint cp in arCP)
			{
				if (cp.route == null)
				{
					i++;
					s += "X";
				}
				else
				{
					s += c1WayEnergy(((CPoint)cp.route[1]).Energy);
				}
			}
			if (i == 3)
			{
				x = 0;
			}
			else if (i == 1)
			{
				ex.Alert = true;
				MessageBox.Show(htCaptionsGet("alertError7"));
				State = 0;
				x = 3;
			}
			else if (i == 2)
			{
				ex.Alert = true;
				MessageBox.Show(htCaptionsGet("alertError8"));
				State = 0;
				x = 3;
			}
			else
			{
				switch (s)
				{
					case "RST":
					case "STR":
					case "TRS":
						x = 1;
						break;
					case "RTS":
					case "TSR":
					case "SRT":
						x = 2;
						break;
					default:
						ex.Alert = true;
						MessageBox.Show(htCaptionsGet("alertError9"));
						State = 0;
						x = 3;
						break;
				}
			}
			return x;
		}

		/// <summary>
		/// Six points: none fed gives State 1, and exactly three or six fed are the only counts
		/// accepted.
		/// </summary>
		public bool c1Motor3Faz2(Elements e)
		{
			string s = "";
			int j = 0;
			int i;
			int i2 = 0;
			for (i=0; i<e.mCPointLength(); i++)
			{
				if (e.oCPoint(i).route == null)
				{
					i2++;
					s += "X";
				}
				else
				{
					s += c1WayEnergy(((CPoint)e.oCPoint(i).route[1]).Energy);
				}
			}
			if (i2 == 6)
			{
				e.State = 1;
				return true;
			}
			else if (i2 == 5 || i2 == 4 || i2 == 2 || i2 == 1)
			{
				e.Alert = true;
				MessageBox.Show(htCaptionsGet("alertError9"));
				State = 0;
				return false;
			}
			else if (i2 == 3)
			{
				// With three fed, only the first three letters are checked, so the fed points must
				// be 0 to 2.
				switch (s.Substring(0, 3))
				{
					case "RST":
					case "STR":
					case "TRS":
						j = 1;
						e.int1 = 1;
						break;
					case "RTS":
					case "TSR":
					case "SRT":
						j = 1;
						e.int1 = -1;
						break;
					default:
						e.Alert = true;
						MessageBox.Show(htCaptionsGet("alertError9"));
						State = 0;
						return false;
				}
			}
			else
			{
				// With all six fed, the string must be a valid rotation repeated twice, such as
				// "RSTRST".
				switch (s)
				{
					case "RSTRST":
					case "STRSTR":
					case "TRSTRS":
						j = 2;
						e.int1 = 1;
						break;
					case "RTSRTS":
					case "TSRTSR":
					case "SRTSRT":
						j = 2;
						e.int1 = -1;
						break;
					default:
						e.Alert = true;
						MessageBox.Show(htCaptionsGet("alertError9"));
						State = 0;
						return false;
				}
			}
			if (j == 1)
			{
				if (e.alWay != null)
				{
					e.alWay.Clear();
				}
				else
				{
					e.alWay = new ArrayList();
				}
				// A three-fed motor also needs paths from point 3 to point 4 and from point 5 to
				// point 4. Without both, it stays at State 1.
				if (c1MakeWay2(e.oCPoint(3),e.oCPoint(4)) && c1MakeWay2(e.oCPoint(5),e.oCPoint(4)))
				{
					foreach (ArrayList alx in e.alWay)
					{
						c1ActivateWay(alx);
					}
					for (i=0;i<e.mCPointLength();i++)
					{
						c1ActivateWay(e.oCPoint(i).route);
					}
					e.modifyWay = true;
					e.State = 2;
					e.alWay.Clear();
					for (i=0;i<e.mCPointLength();i++)
					{
						e.oCPoint(i).route = null;
					}
				}
				else
				{
					e.State = 1;
					return true;
				}
			}
			else if(j == 2)
			{
				for (i=0;i<e.mCPointLength();i++)
				{
					c1ActivateWay(e.oCPoint(i).route);
				}
				e.modifyWay = true;
				e.State = 2;
				for (i=0;i<e.mCPointLength();i++)
				{
					e.oCPoint(i).route = null;
				}
			}
			return true;
		}
		
		public bool c1Motor1Faz(Elements e, ArrayList way, int position)
		{
			string s = "";
			// position is the element's index in the way, so way[position - 1] is the point where
			// it was reached. That point keeps the way as its route.
			if (e.oCPoint(0) == (CPoint)way[position - 1]) {e.oCPoint(0).route = way;}
			else if(e.oCPoint(1) == (CPoint)way[position - 1]) {e.oCPoint(1).route = way;}
			else if(e.oCPoint(2) == (CPoint)way[position - 1]) {e.oCPoint(2).route = way;}
			else if(e.oCPoint(3) == (CPoint)way[position - 1]) {e.oCPoint(3).route = way;}
			// Each point pair adds its route's start and end letters, and the second point of a
			// pair is read end first. Example: point 0 fed from R to N with nothing on points 2
			// and 3 gives "RNXX".
			if (e.oCPoint(0).route != null)
			{
				s += c1WayEnergy(((CPoint)e.oCPoint(0).route[1]).Energy);
				s += c1WayEnergy(((CPoint)e.oCPoint(0).route[e.oCPoint(0).route.Count-2]).Energy);
			}
			else if(e.oCPoint(1).route != null)
			{
				s += c1WayEnergy(((CPoint)e.oCPoint(1).route[e.oCPoint(1).route.Count-2]).Energy);
				s += c1WayEnergy(((CPoint)e.oCPoint(1).route[1]).Energy);
			}
			else
			{
				return true;
			}
			if (e.oCPoint(2).route != null)
			{
				s += c1WayEnergy(((CPoint)e.oCPoint(2).route[1]).Energy);
				s += c1WayEnergy(((CPoint)e.oCPoint(2).route[e.oCPoint(2).route.Count-2]).Energy);
			}
			else if(e.oCPoint(3).route != null)
			{
				s += c1WayEnergy(((CPoint)e.oCPoint(3).route[e.oCPoint(3).route.Count-2]).Energy);
				s += c1WayEnergy(((CPoint)e.oCPoint(3).route[1]).Energy);
			}
			else
			{
				s += "XX";
			}
			switch (s)
			{
				case "RNRN":
				case "SNSN":
				case "TNTN":
						e.int1 = 1;
						e.State = 5;
						e.modifyWay = true;
						break;
				case "RNNR":
				case "SNNS":
				case "TNNT":
				case "NRRN":
				case "NSSN":
				case "NTTN":
						e.int1 = -1;
						e.State = 5;
						e.modifyWay = true;
						break;
				case "RNXX":
				case "SNXX":
				case "TNXX":
				case "NRXX":
				case "NSXX":
				case "NTXX":
						// A one-sided feed gives State 3 when int2 is 10, otherwise State 2.
						// Two-sided patterns set int1 to 1 or -1 with State 5.
						if (e.int2 == 10)
						{
							e.State = 3;
							e.modifyWay = true;
						}
						else
						{
							e.State = 2;
							e.modifyWay = true;
						}
						break;
				default:
						e.Alert = true;
						MessageBox.Show(htCaptionsGet("alertError9"));
						State = 0;
						return false;
			}
			return true;
		}
		
		/// <summary>
		/// Any level other than R, S, T or N becomes "X", the same letter used for a missing route.
		/// </summary>
		public string c1WayEnergy(CPoint.Energyes en)
		{
			switch (en)
			{
				case CPoint.Energyes.LevelR: return "R";
				case CPoint.Energyes.LevelS: return "S";
				case CPoint.Energyes.LevelT: return "T";
				case CPoint.Energyes.LevelN: return "N";
				default: return "X";
			}
		}
		
		#endregion
		
    }

}
