/*
 * Edits the circuit drawing in pnlMain, where wires are chains of horizontal ("h") and vertical
 * ("v") Line controls joined end to end through paired CPoints and ending on Dots or Elements.
 * Mouse handlers put the target into the shared gLine or gDot fields, through pnlMain_Search or
 * the controls' own MouseDown handlers. While the button is held, MoveLine or MoveDot drags that
 * target, and on release ReduceLines merges collinear, overlapping or crossing segments of the
 * affected chains. When a segment whose end sits on a Dot or Element is moved, AddZeroLine first
 * inserts two arm lines so the wire stays orthogonal. Selection lives in the Selected flags of
 * each control and of the form. pnlMain_Delete removes selected items, unlinks their CPoints and
 * then folds away Dots left between lines.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ESCS {
   public partial class frmMain : System.Windows.Forms.Form {

      //functions
      #region pnlMainFunctions
      /// <summary>
      /// bitisik ve ayni cizgileri birlestirir
      /// </summary>
      private void ReduceLines(Line line) {
         // Merges the chain containing line. PreReduceLines first tidies both ends, and a
         // zero-length line between two lines is folded away. The chain from FindSetOfLines is
         // then searched for two segments that overlap or cross. The first such pair is joined
         // directly, the segments between them are removed, and the method recurses on the
         // survivor and returns. bez is never reset, but setting it always leads to a return.
         Line line1, line2;
         CPoint cp1, cp2;
         bool bez = false;
         PreReduceLines(line, line.StartCPoint); //birler ise ESCS.Line olanlar
         PreReduceLines(line, line.EndCPoint);
         // A zero-length line with lines on both ends: line1 is tied to whatever lay beyond line2,
         // so this line and line2 both disappear and reduction continues from line1.
         if (line.StartCPoint.location == line.EndCPoint.location &&
                 line.StartCPoint.ConnectedParent.ToString() == typeof(ESCS.Line).ToString() &&
                 line.EndCPoint.ConnectedParent.ToString() == typeof(ESCS.Line).ToString()) { // Ayni cizgiler
            line1 = ((Line)line.StartCPoint.ConnectedParent);
            line2 = ((Line)line.EndCPoint.ConnectedParent);
            cp1 = line.StartCPoint.connectedPoint;
            cp2 = line.EndCPoint.connectedPoint;
            // cp2 becomes line2's far end, and its partner is the point line1 gets joined to.
            cp2 = line2.nextCPoint(cp2);
            ConnectAndMove(cp1, cp2.connectedPoint);
            pnlMain.Controls.Remove(line);
            pnlMain.Controls.Remove(line2);
            line.Dispose();
            line2.Dispose();
            line1.RedrawLine();
            line = line1;
         }
         // Only pairs at least three positions apart are compared because of i_line < k_line - 2.
         // Example: for a chain h v h h, k_line 3 tries only i_line 0, and k_line 2 or less tries
         // nothing.
         Line[] l_set = FindSetOfLines(line);
         for (int k_line = l_set.Length - 1; k_line >= 0; k_line--) {
            for (int i_line = 0; i_line < k_line - 2; i_line++) {
               // Parallel pair: two h segments must share Y and overlap in X, and otherwise the
               // StartPoint X values and the Y ranges are compared. The three IsBetween tests
               // cover partial overlap and one segment lying inside the other.
               if (l_set[k_line].Type == l_set[i_line].Type) { // Cizgilerin tip'leri ayni
                  if (l_set[k_line].Type == "h" || l_set[k_line].Type == "v") {
                     if (l_set[k_line].Type == "h" && l_set[k_line].StartPoint.Y == l_set[i_line].StartPoint.Y) { // 2 Cizginin Y si ayni
                        if (IsBetween(l_set[k_line].StartPoint.X, l_set[i_line].StartPoint.X, l_set[i_line].EndPoint.X) ||
                           IsBetween(l_set[k_line].EndPoint.X, l_set[i_line].StartPoint.X, l_set[i_line].EndPoint.X) ||
                           IsBetween(l_set[i_line].StartPoint.X, l_set[k_line].StartPoint.X, l_set[k_line].EndPoint.X)) {
                           bez = true;
                        }
                     } else if (l_set[k_line].StartPoint.X == l_set[i_line].StartPoint.X) { // 2 Cizginin X i ayni
                        if (IsBetween(l_set[k_line].StartPoint.Y, l_set[i_line].StartPoint.Y, l_set[i_line].EndPoint.Y) ||
                           IsBetween(l_set[k_line].EndPoint.Y, l_set[i_line].StartPoint.Y, l_set[i_line].EndPoint.Y) ||
                           IsBetween(l_set[i_line].StartPoint.Y, l_set[k_line].StartPoint.Y, l_set[k_line].EndPoint.Y)) {
                           bez = true;
                        }
                     }
                     if (bez) {
                        // nehCP is the earlier segment's end facing forward along the chain, and
                        // eskiCP is the later segment's end facing away from it. Joining nehCP to
                        // eskiCP's partner makes the earlier segment run to whatever followed the
                        // later one. If the chain order does not match, the segment gets Alert and
                        // a trace line.
                        CPoint nehCP = null;
                        CPoint eskiCP = null;
                        if (l_set[i_line].StartCPoint.ConnectedParent == l_set[i_line + 1]) nehCP = l_set[i_line].StartCPoint;
                        else if (l_set[i_line].EndCPoint.ConnectedParent == l_set[i_line + 1]) nehCP = l_set[i_line].EndCPoint; else {
                           l_set[i_line].Alert = true;
                           System.Diagnostics.Trace.WriteLine(l_set[i_line], "ReduceLines dizi yanlis olabilir");
                           nehCP = null;
                        }
                        if (l_set[k_line].StartCPoint.ConnectedParent == l_set[k_line - 1]) eskiCP = l_set[k_line].EndCPoint;
                        else if (l_set[k_line].EndCPoint.ConnectedParent == l_set[k_line - 1]) eskiCP = l_set[k_line].StartCPoint; else {
                           l_set[k_line].Alert = true;
                           System.Diagnostics.Trace.WriteLine(l_set[k_line], "ReduceLines dizi yanlis olabilir");
                           eskiCP = null;
                        }
                        ConnectAndMove(nehCP, eskiCP.connectedPoint);
                        l_set[i_line].RedrawLine();
                        ReduceLines(l_set[i_line]);
                        // Inclusive of k_line, since the later segment has been bypassed as well.
                        for (int k = i_line + 1; k <= k_line; k++) {
                           pnlMain.Controls.Remove(l_set[k]);
                           l_set[k].Dispose();
                        }
                        return;
                     }
                     // Parallel segments that do not overlap are not tested for crossing.
                     continue;
                  }
               }
               // Perpendicular pair: the crossing point takes Y from the h segment and X from the
               // v segment, and it counts only if it lies within both, ends included. Example: h
               // (10,50)-(90,50) and v (40,0)-(40,80) cross at (40,50).
               if ((l_set[k_line].Type == "h" && l_set[i_line].Type == "v") ||
                  (l_set[k_line].Type == "v" && l_set[i_line].Type == "h")) { //h*v veya v*h
                  int cx = 0, cy = 0; // kesistikleri noktalar
                  if (l_set[k_line].Type == "h") {
                     cy = l_set[k_line].StartPoint.Y;
                     cx = l_set[i_line].StartPoint.X;
                     if (IsBetween(cy, l_set[i_line].StartPoint.Y, l_set[i_line].EndPoint.Y)) {
                        if (IsBetween(cx, l_set[k_line].StartPoint.X, l_set[k_line].EndPoint.X)) {
                           bez = true;
                        }
                     }
                  } else if (l_set[k_line].Type == "v") {
                     cy = l_set[i_line].StartPoint.Y;
                     cx = l_set[k_line].StartPoint.X;
                     if (IsBetween(cy, l_set[k_line].StartPoint.Y, l_set[k_line].EndPoint.Y)) {
                        if (IsBetween(cx, l_set[i_line].StartPoint.X, l_set[i_line].EndPoint.X)) {
                           bez = true;
                        }
                     }
                  }
                  if (bez) {
                     // Here both chosen ends face the stretch between the pair, and ConnectAndMove
                     // is given the crossing point, so the two segments are cut back to meet at
                     // (cx, cy). Only the segments strictly between them are removed, and k_line
                     // survives.
                     CPoint nehCP = null;
                     CPoint eskiCP = null;
                     if (l_set[i_line].StartCPoint.ConnectedParent == l_set[i_line + 1]) nehCP = l_set[i_line].StartCPoint;
                     else if (l_set[i_line].EndCPoint.ConnectedParent == l_set[i_line + 1]) nehCP = l_set[i_line].EndCPoint; else {
                        l_set[i_line].Alert = true;
                        MessageBox.Show("ReduceLines dizi yanlis olabilir");
                        nehCP = null;
                     }
                     if (l_set[k_line].StartCPoint.ConnectedParent == l_set[k_line - 1]) eskiCP = l_set[k_line].StartCPoint;
                     else if (l_set[k_line].EndCPoint.ConnectedParent == l_set[k_line - 1]) eskiCP = l_set[k_line].EndCPoint; else {
                        l_set[k_line].Alert = true;
                        MessageBox.Show("ReduceLines dizi yanlis olabilir");
                        eskiCP = null;
                     }
                     ConnectAndMove(nehCP, eskiCP, new Point(cx, cy));
                     l_set[k_line].RedrawLine();
                     l_set[i_line].RedrawLine();
                     ReduceLines(l_set[i_line]);
                     for (int k = i_line + 1; k < k_line; k++) {
                        pnlMain.Controls.Remove(l_set[k]);
                        l_set[k].Dispose();
                     }
                     return;
                  }
               } else {
                  // Reached for type pairs that are neither both h, both v, nor one of each.
                  System.Diagnostics.Trace.WriteLine("tip hatasi var");
               }
            }
         }
      }

      /// <summary>
      /// 3 sayı dizilimine göre true döndürür
      /// Örneğin IsBetween(5,1,10) 
      /// Dizilim şöyle olmalı: 
      /// Eğer a&lt;b ise a&lt;=x&lt;=b
      /// a&gt;b ise a&gt;=x&gt;=b
      /// </summary>
      private bool IsBetween(int x, int a, int b) {
         // Inclusive range test that accepts the bounds in either order. Example:
         // IsBetween(5,10,1) is true. When a equals b, only an x equal to both passes.
         if (a < b) {
            return a <= x && x <= b;
         } else if (a > b) {
            return a >= x && x >= b;
         } else {
            return a == x && b == x;
         }
      }

      // Ornek olarak h v h h dizisi gonderilince sonuna kadar (h v h h) gidip donus yaparak (h h)i dondurur
      private Line[] FindSetOfLines(Line line) {
         // Walks the chain both ways to count it, then fills an array in chain order starting from
         // the line reached by the second walk. A walk stops where the next CPoint's
         // ConnectedParent is not a Line. nextCPoint gives the other CPoint of the same line, and
         // that CPoint's connectedPoint belongs to the neighbouring line.
         Line line1, line2, line3;
         CPoint cp;
         int sonsozLen = 1, ind = 1;
         line1 = line;
         cp = line1.EndCPoint;
         while (line1.nextCPoint(cp).ConnectedParent.ToString() == typeof(ESCS.Line).ToString()) {
            cp = line1.nextCPoint(cp).connectedPoint;
            line1 = (Line)cp.oParent;
            sonsozLen++;
         }
         line2 = line;
         cp = line2.StartCPoint;
         while (line2.nextCPoint(cp).ConnectedParent.ToString() == typeof(ESCS.Line).ToString()) {
            cp = line2.nextCPoint(cp).connectedPoint;
            line2 = (Line)cp.oParent;
            sonsozLen++;
         }
         // sonsozLen counts this line plus every line passed on both walks, so it equals the chain
         // length.
         Line[] sonsoz = new Line[sonsozLen];
         sonsoz[0] = line2;
         line3 = line2;
         // cp was left on line2's CPoint facing back into the chain. Stepping to line2's other end
         // here makes each nextCPoint in the loop point back into the chain, filling index 1
         // onward.
         cp = line2.nextCPoint(cp);
         while (line3.nextCPoint(cp).ConnectedParent.ToString() == typeof(ESCS.Line).ToString()) {
            cp = line3.nextCPoint(cp).connectedPoint;
            line3 = (Line)cp.oParent;
            sonsoz[ind] = line3;
            ind++;
         }
         return sonsoz;
      }

      /// <summary>
      /// gonderilen cp'ye kendinden baslayarak butun bitistik lineleri yok eder. 
      /// </summary>
      private void ReduceLines(CPoint cp) {
         // Entry for a Dot or Element CPoint: reduction starts only when the partner belongs to a
         // Line, and an unconnected CPoint is ignored.
         if (cp.ConnectedParent == null)
            return;
         if (cp.ConnectedParent.ToString() == typeof(ESCS.Line).ToString())
            ReduceLines((Line)cp.ConnectedParent);
      }

      /// <summary>
      /// lineReduce metodundan once cp'nin sonunda line olup olmadigina, eger varsa
      /// onu oce o line ile uğraştırarak testi geçip geçmediğine bakar. 
      /// Eğer geçerse cpnin sonundaki linein sonraki cpsine onu sonraki lin sonraki cp yapar.
      /// Bu sayede onu lineReduce metodu silebilir
      /// </summary>
      private void PreReduceLines(Line line, CPoint cp) {
         // Works outward from cp: lineB is the neighbour across cp, cpA is this line's far end and
         // cpB is lineB's far end. After each merge it runs again on the same cp; otherwise it
         // moves on to lineB and cpB. It stops where a neighbour is not a Line.
         if (cp.ConnectedParent.ToString() == typeof(ESCS.Line).ToString()) {
            Line lineB = (Line)cp.ConnectedParent;
            Line line3;
            CPoint cpA = (line.StartCPoint == cp ? line.EndCPoint : line.StartCPoint);
            CPoint cpB = (lineB.StartCPoint.ConnectedParent == line ? lineB.EndCPoint : lineB.StartCPoint);

            // Same type and far ends sharing an X or Y means lineB only extends this line.
            // Example: h (0,10)-(20,10) followed by h (20,10)-(50,10). cp is tied to what lay
            // beyond lineB, and lineB is removed.
            if ((cpA.location.X == cpB.location.X || cpA.location.Y == cpB.location.Y) &&
                  line.Type == lineB.Type) { // h*h  v*v onlar icin yapildi
               ConnectAndMove(cp, cpB.connectedPoint);
               line.RedrawLine();
               pnlMain.Controls.Remove(lineB);
               lineB.Dispose();
               PreReduceLines(line, cp);
            } else if (lineB.StartCPoint.location == lineB.EndCPoint.location && cpB.ConnectedParent.ToString() == typeof(ESCS.Line).ToString()) {
               line3 = (Line)cpB.ConnectedParent;
               if (line.Type == line3.Type) { // h*h*h  v*v*v drt tane oldugu icin sonsuza gitmeyecek
                  CPoint cpC = cpB.connectedPoint;
                  cpC = line3.nextCPoint(cpC);
                  ConnectAndMove(cp, cpC.connectedPoint);
                  line.RedrawLine();
                  pnlMain.Controls.Remove(lineB);
                  pnlMain.Controls.Remove(line3);
                  lineB.Dispose();
                  line3.Dispose();
                  PreReduceLines(line, cp);
               } else {
                  PreReduceLines(lineB, cpB);
               }
            } else
               PreReduceLines(lineB, cpB);
         }
      }

      /// <summary>
      /// Degistirilecek cizginin StartCPoint, EndCPoint lerinden ConnectedParentlarinin line olup olmadigina bakar
      /// eger degilse ona bir line ekler. 
      /// Sonra cizgiyi verilen noktaya tasir
      /// </summary>
      public void MoveLine(Line line, Point pt) {
         // Ends sitting on a Dot or Element get arm lines first, so afterwards both ends lead to
         // lines and the casts at the end hold.
         if (line.StartCPoint.ConnectedParent.ToString() != typeof(ESCS.Line).ToString())
            AddZeroLine(line.StartCPoint, true);
         if (line.EndCPoint.ConnectedParent.ToString() != typeof(ESCS.Line).ToString())
            AddZeroLine(line.EndCPoint, true);
         // Only the coordinate across the line changes. Example: v (40,10)-(40,90) moved to pt
         // (70,50) becomes (70,10)-(70,90). A zero-length line takes the vertical branch.
         if (line.StartPoint.X == line.EndPoint.X) {
            line.StartCPoint.location.X = pt.X;
            line.EndCPoint.location.X = pt.X;
         } else if (line.StartPoint.Y == line.EndPoint.Y) {
            line.StartCPoint.location.Y = pt.Y;
            line.EndCPoint.location.Y = pt.Y;
         }
         line.RedrawLine();
         line.StartCPoint.connectedPoint.location = line.StartCPoint.location; // hic birsey tasimaz ama hic birsey yapmazsa
         line.EndCPoint.connectedPoint.location = line.EndCPoint.location;// ocpler ve o.conCplerin pleri farkli oluyor
         ((Line)line.StartCPoint.ConnectedParent).RedrawLine();
         ((Line)line.EndCPoint.ConnectedParent).RedrawLine();
      }

      /// <summary>
      /// Follows a Dot or Element CPoint that has moved, and unconnected CPoints are skipped. The
      /// line's attached end cp1 jumps to the CPoint's panel position. The far end cp2 moves only
      /// across the line's axis, so the line stays h or v. If cp2 does not lead to a line,
      /// AddZeroLine gives it arms first.
      /// </summary>
      public void MoveLine(CPoint cp) {
         if (cp.connectedPoint == null) return;
         CPoint cp1, cp2;
         Line line;
         Point pt = cp.ToParentPoint();
         cp1 = cp.connectedPoint;
         line = (Line)cp1.oParent;
         cp2 = line.nextCPoint(cp1);
         if (cp2.ConnectedParent.ToString() != typeof(ESCS.Line).ToString()) {
            AddZeroLine(cp2, true);
         }
         // Example: for a v line whose cp1 follows a dot to (60,30), cp2 at (40,90) moves to
         // (60,90).
         if (line.Type == "v") {
            cp2.location.X = pt.X;
         } else if (line.Type == "h") {
            cp2.location.Y = pt.Y;
         } else {
            MessageBox.Show("hatali line  x");
         }
         cp1.location = pt;
         line.RedrawLine();
         cp2.connectedPoint.location = cp2.location; // hic birsey tasimaz ama hic birsey yapmazsa
         //ocpler ve o.conCplerin pleri farkli oluyor
         ((Line)cp2.ConnectedParent).RedrawLine();
      }

      /// <summary>
      /// Moves the dot, then drags every attached line with it.
      /// </summary>
      public void MoveDot(Dot dot, Point pt) {
         dot.Origin = pt;
         dot.Refresh();
         for (int i = 0; i < dot.mCPointLength(); i++)
            MoveLine(dot.oCPoint(i));
      }

      /// <summary>
      /// iki kol cizerek gonderilen cp ile connect eder
      /// </summary>
      public void AddZeroLine(CPoint cp1, bool selected) {
         // Inserts a bend between cp1 and its partner. Whichever of the two has a Side becomes the
         // anchor kontrol, and line1 leaves it by space pixels toward that side. line2 starts with
         // zero length at p2 and takes over the link to the other CPoint. If neither has a Side, a
         // message is shown and the form closes.
         Line line1 = new Line(); // ilk
         Line line2 = new Line(); // ara
         CPoint cpBura = cp1.connectedPoint;

         Point p2;
         CPoint kontrol, connectsiz;

         if (cpBura.Side != CPoint.Sides.Null) { // yandaki cizgi var
            kontrol = cpBura;
            connectsiz = cp1;
         } else if (cp1.Side != CPoint.Sides.Null) { //yan cizgi yok
            kontrol = cp1;
            connectsiz = cpBura;
         } else {
            MessageBox.Show("Ikiside linemis zaten:)");
            this.Close();
            return;
         }
         // Example: a Right-side anchor at (100,50) gives p2 at (100 + space, 50). Any other Side
         // returns without adding either line.
         switch (kontrol.Side) {
            case CPoint.Sides.Bottom: p2 = new Point(kontrol.ToParentPoint().X, kontrol.ToParentPoint().Y + space); break;
            case CPoint.Sides.Left: p2 = new Point(kontrol.ToParentPoint().X - space, kontrol.ToParentPoint().Y); break;
            case CPoint.Sides.Right: p2 = new Point(kontrol.ToParentPoint().X + space, kontrol.ToParentPoint().Y); break;
            case CPoint.Sides.Top: p2 = new Point(kontrol.ToParentPoint().X, kontrol.ToParentPoint().Y - space); break;
            default: return;
         }
         // line1's type comes from RenewType after it is placed, while the zero-length line2 is
         // given the type perpendicular to line1.
         ConnectAndMove(line1.StartCPoint, kontrol);
         ConnectAndMove(line2.StartCPoint, line1.EndCPoint, p2);
         ConnectAndMove(connectsiz, line2.EndCPoint, p2);
         line_initialise(line1);
         line1.RenewType();
         line_initialise(line2);
         if (line1.Type == "h") {
            line2.Type = "v";
         } else if (line1.Type == "v") {
            line2.Type = "h";
         }
         // Both arms take the caller's selection state, and both MoveLine overloads pass true.
         line1.Selected = selected;
         line2.Selected = selected;
      }
      #endregion

      //eventler
      #region events
      #region pnlMain

      private void pnlMain_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
         // Focus gives the panel keyboard focus. A left click in State 0 clears all selections and
         // searches with mask 9, covering lines (1) and dot origins (8). The hit left in gDot or
         // gLine is then selected.
         pnlMain.Focus();
         if (e.Button == System.Windows.Forms.MouseButtons.Left) {
            if (State == 0) {
               pnlMainDeselect(null);
               pnlMain_Search(sender, new Point(e.X, e.Y), 9);
               if (gDot != null) {
                  pnlMainDeselect(gDot);
               } else if (gLine != null) {
                  pnlMainDeselect(gLine);
               }
            }
         }
      }

      private void pnlMain_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
         // Finishes any line drag first. If a dot was held, the chain on each of its CPoints is
         // reduced, so segments bent by the dot's move are merged.
         line_MouseUp1(sender, e);
         if (gDot != null) {
            for (int i = 0; i < gDot.mCPointLength(); i++) {
               ReduceLines(gDot.oCPoint(i));
            }
         }
      }

      private void pnlMain_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
         // With the left button down, the held dot or line follows the cursor. Otherwise the held
         // items are cleared and the cursor is hit-tested with mask 4, Element CPoints only.
         if (State == 0) {
            if ((gDot != null) && (e.Button == System.Windows.Forms.MouseButtons.Left)) {
               MoveDot(gDot, new Point(e.X, e.Y));
            } else if ((gLine != null) && (e.Button == System.Windows.Forms.MouseButtons.Left)) {
               MoveLine(gLine, new Point(e.X, e.Y));
            } else {
               gLine = null; gDot = null;
               pnlMain_Search(sender, new Point(e.X, e.Y), 4);
            }
         }
      }

      /// <summary>
      /// pnlMain içerisindeki cizgilerin bir noktasına (dot veya herhangi bir Elements ın üzeri) 
      /// gelindiyse bunu cursor position a göre arar ve aranmak istenen türdeyse gDot,gLine gibi değerlerini
      /// atar
      /// </summary>
      public void pnlMain_Search(Object sender, Point pSearch, int et) {
         // et is a bit mask: 1 tests lines within radius, 2 dot CPoints, 4 Element CPoints, and 8
         // dot origins within radius (tried only when 2 is absent). Controls are dispatched by
         // their string form in collection order, and the first hit returns. Invisible controls,
         // dot1 and dot2 never match. With no match, gLine and gDot are cleared.
         for (int i = 0; i < pnlMain.Controls.Count; i++) {
            if (pnlMain.Controls[i].Visible) {
               switch (pnlMain.Controls[i].ToString()) {
                  case "ESCS.Elements"://elementler icerlerine labelleride ekleyerek
                     if ((et & 4) == 4) {
                        if (SearchCPoint((ESCS.Elements)pnlMain.Controls[i], pSearch))
                           return;
                     } else {
                        continue;
                     }
                     break;
                  case "ESCS.Dot":
                     if (((Dot)pnlMain.Controls[i]) == dot1 || ((Dot)pnlMain.Controls[i]) == dot2)
                        continue;
                     if ((et & 2) == 2) {
                        if (SearchCPoint((Dot)pnlMain.Controls[i], pSearch))
                           return;
                     } else if ((et & 8) == 8) {
                        if (InRegion(((Dot)pnlMain.Controls[i]).Origin, radius, pSearch)) {
                           gDot = (Dot)pnlMain.Controls[i];
                           return;
                        }
                     } else {
                        continue;
                     }
                     break;
                  case "ESCS.Line":
                     if (((et & 1) == 1) && (InRegion((Line)(pnlMain.Controls[i]), radius, pSearch))) {
                        gLine = (Line)pnlMain.Controls[i];
                        return;
                     }
                     break;
               }
            }
         }
         gLine = null; gDot = null;
      }

      /// <summary>
      /// Tüm seçimleri kaldırır (gruplu seçim sürüklendiği yere bırakılır), sonra verileni seçer.
      /// </summary>
      public void pnlMainDeselect(object e) {
         // A visible group container means a group was dragged, so its offset d from the scroll
         // origin is added to every grouped control before it is shown again. Example: the
         // container resets to AutoScrollPosition (-20,0) and is dragged to (30,10), giving d =
         // (50,10). The reset afterwards keeps d zero until the next drag.
         if (cntSelectedElements != null && cntSelectedElements.Visible) {
            Point d = new Point(cntSelectedElements.Location.X - pnlMain.AutoScrollPosition.X, cntSelectedElements.Location.Y - pnlMain.AutoScrollPosition.Y);
            foreach (Control c in alSelectedElements) {
               switch (c.ToString()) {
                  case "ESCS.Elements": ((Elements)c).Elements_Move(d); break;
                  case "ESCS.Line":
                     Line l = (Line)c;
                     l.StartPoint = new Point(l.StartPoint.X + d.X, l.StartPoint.Y + d.Y);
                     l.EndPoint = new Point(l.EndPoint.X + d.X, l.EndPoint.Y + d.Y);
                     break;
                  case "ESCS.Dot": ((Dot)c).Origin = new Point(((Dot)c).Origin.X + d.X, ((Dot)c).Origin.Y + d.Y); break;
               }
               c.Visible = true;
            }
            alSelectedElements.Clear();
            cntSelectedElements.Visible = false;
            cntSelectedElements.Location = pnlMain.AutoScrollPosition;
         }
         // Every control's Selected flag and the form's own are cleared before e is selected, so
         // at most one item stays selected through this path.
         foreach (Control c in pnlMain.Controls) {
            switch (c.ToString()) {
               case "ESCS.Elements": if (((Elements)c).Selected) ((Elements)c).Selected = false; break;
               case "ESCS.Line": if (((Line)c).Selected) ((Line)c).Selected = false; break;
               case "ESCS.Dot": if (((Dot)c).Selected) ((Dot)c).Selected = false; break;
            }
         }
         this.Selected = false;
         pnlMainSelect(e);
      }

      /// <summary>
      /// gönderilen objecti selected komutu ile seçer. (Böylelikle mouse disarda da seçili kalabilir. 
      /// </summary>
      public void pnlMainSelect(object e) {
         // Marks e and the form as selected, and pnlMain_Delete checks the form's flag. null
         // selects nothing, and dot1 and dot2 are never selected.
         if (e == null)
            return;
         switch (e.ToString()) {
            case "ESCS.Elements":
               ((Elements)e).Selected = true;
               this.Selected = true;
               break;
            case "ESCS.Line":
               ((Line)e).Selected = true;
               this.Selected = true;
               break;
            case "ESCS.Dot":
               if (e != dot1 && e != dot2) {
                  ((Dot)e).Selected = true;
                  this.Selected = true;
               }
               break;
         }
      }


      /// <summary>
      /// Genaski cizgi haric pnlMimnde ki tüm Elements, cizgi ve DOTLARI seçili yapar
      /// </summary>
      public void pnlMainSelectAll() {
         // Selects every Element, Line and Dot except the form's line1, dot1 and dot2. Items
         // already selected are skipped, and the form's Selected is set whenever something new is
         // selected.
         for (int i = 0; i < pnlMain.Controls.Count; i++) {
            switch (pnlMain.Controls[i].ToString()) {
               case "ESCS.Elements":
                  if (((Elements)pnlMain.Controls[i]).Selected)
                     continue;
                  ((Elements)pnlMain.Controls[i]).Selected = true;
                  Selected = true;
                  break;
               case "ESCS.Line":
                  if (((Line)pnlMain.Controls[i]).Selected || ((Line)pnlMain.Controls[i]) == line1)
                     continue;
                  ((Line)pnlMain.Controls[i]).Selected = true;
                  Selected = true;
                  break;
               case "ESCS.Dot":
                  if (!((Dot)pnlMain.Controls[i]).Selected && ((Dot)pnlMain.Controls[i]) != dot1 && ((Dot)pnlMain.Controls[i]) != dot2) {
                     ((Dot)pnlMain.Controls[i]).Selected = true;
                     Selected = true;
                  }
                  break;
            }
         }
      }

      public void pnlMainAdd(System.Windows.Forms.Control c) {
         // Acts only in State 0, and c must be an Elements because it is cast directly. The
         // element gets its mouse, double-click and context-menu wiring and is placed at (10,20),
         // with label1 at (10,5). ZamanRolesi and TersZamanRolesi types also get label2 three
         // pixels below the element.
         if (State == 0) {
            ESCS.Elements e = (Elements)c;
            e.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Elements_MouseDown2);
            e.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Elements_MouseUp2);
            e.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Elements_MouseMove2);
            e.MouseMove += new System.Windows.Forms.MouseEventHandler(this.element_SearchCPoint);
            e.DoubleClick += new System.EventHandler(this.Elements_DoubleClick2);
            e.ContextMenu = contextMenu1;

            e.label1.DoubleClick += new System.EventHandler(label1_DoubleClick);
            e.Location = new Point(10, 20);
            e.label1.Location = new Point(10, 5);
            pnlMain.Controls.Add(c);
            pnlMain.Controls.Add(e.label1);

            if(e.Type == Elements.ElementType.ZamanRolesi || e.Type == Elements.ElementType.TersZamanRolesi) {
               e.label2.DoubleClick += new System.EventHandler(label2_DoubleClick);
               e.label2.Location = new System.Drawing.Point(e.Location.X, e.Location.Y
                                      + e.Size.Height + 3);
               e.label2.Enabled = true;
               pnlMain.Controls.Add(e.label2);
            }

            // The used-elements grid is rebuilt unless strStatus is "stOpening".
            if (strStatus != "stOpening") {
               generateUsedElementsDataGrid();
            }
         }
      }

      /// <summary>
      /// c&amp;p den sonra sadece labellerin konularini halletmek icin hazirlandi
      /// </summary>
      private void pnlMain_Label2(Elements e, bool show) {
         // When show is set, label2 goes three pixels under the element and, with exactly one
         // linked element, takes that element's label2 text. Otherwise label2 is taken off the
         // panel and disabled.
         if (show) {
            e.label2.Location = new System.Drawing.Point(e.Location.X, e.Location.Y
                                      + e.Size.Height + 3);
            e.label2.Enabled = true;
            if (e.alElements.Count == 1) {
               Elements veri = (Elements)e.alElements[0];
               e.label2.Text = veri.label2.Text;
            }
                pnlMain.Controls.Add(e.label2);
         } else {
            pnlMain.Controls.Remove(e.label2);
            e.label2.Enabled = false;
         }
      }


      /// <summary>
      /// Seçili elmanları siler. 
      /// </summary>
      public void pnlMain_Delete() {
         int k, i;

         //selected a bakarak for yapiyoruz. seçili elemanlardan biri seçili ve textbox açık değilse
         //ilk önce alselectedelementssi bak varsa onlara göre seç. onları birkez daha seç
         if (this.Selected && !textBox1.Visible) {
            alSelectedElements_selectAll();
            //pnlMainde ki her bir kontrol için bakıyor, not: labeller var Elements/Dot/Line dışında
            for (k = 0; k < pnlMain.Controls.Count; k++) {
               switch (pnlMain.Controls[k].ToString()) {
                  case "ESCS.Elements":
                     //pnlMain içindeki kontrol ESCS.Elemente çeviriliyor
                     Elements eleman = (Elements)pnlMain.Controls[k];
                     if (eleman.Selected) { //eleman seçili ise
                        for (i = 0; i < eleman.mCPointLength(); i++) {
                           //cp"'nin liniki varsa onunda linkini sil 
                           if (eleman.oCPoint(i).connectedPoint != null) { //link
                              eleman.oCPoint(i).connectedPoint.connectedPoint = null; //linkin conu
                           }
                           //cpi sahipsizleştir
                           eleman.oCPoint(i).connectedPoint = null; //link
                        }
                        //pnlmain den çıkar
                        pnlMain.Controls.Remove(eleman);
                        if (pnlMain.Controls.IndexOf(eleman.label1) != -1) {
                           if (pnlMain.Controls.IndexOf(eleman.label1) < k) k--;
                           pnlMain.Controls.Remove(eleman.label1);
                        }
                        if (pnlMain.Controls.IndexOf(eleman.label2) != -1) {
                           if (pnlMain.Controls.IndexOf(eleman.label2) < k) k--;
                           pnlMain.Controls.Remove(eleman.label2);
                        }
                        //kendinden birleşik olanlara bakılıyor
                        //eğer birleşikse etiketlerine "..." verip birleşikliği bitiriyor
                        foreach (Elements eleman2 in eleman.alElements) {
                           eleman2.alElements.Remove(eleman);
                           if (eleman.Type == Elements.ElementType.Role ||
                              eleman.Type == Elements.ElementType.ZamanRolesi ||
                              eleman.Type == Elements.ElementType.TersZamanRolesi)
                              eleman2.label1.Text = "...";
                        }
                        eleman.Dispose();
                        k--;
                     }
                     break;
                  case "ESCS.Line":
                     Line lin = (Line)pnlMain.Controls[k];
                     if (lin.Selected) {
                        lin.ForeColor = Color.Blue;
                        if (lin.StartCPoint.connectedPoint != null)
                           lin.StartCPoint.connectedPoint.connectedPoint = null;
                        lin.StartCPoint.connectedPoint = null;
                        if (lin.EndCPoint.connectedPoint != null)
                           lin.EndCPoint.connectedPoint.connectedPoint = null;
                        lin.EndCPoint.connectedPoint = null;
                        pnlMain.Controls.Remove(lin);
                        lin.Dispose();
                        k--;
                     }
                     break;
                  case "ESCS.Dot":
                     Dot d = (Dot)pnlMain.Controls[k];
                     if (d.Selected && d != dot1 && d != dot2) {
                        for (i = 0; i < d.mCPointLength(); i++) {
                           if (d.oCPoint(i).connectedPoint != null) {
                              d.oCPoint(i).connectedPoint.connectedPoint = null;
                           }
                           d.oCPoint(i).connectedPoint = null;
                        }
                        pnlMain.Controls.Remove(d);
                        d.Dispose();
                        k--;
                     }
                     break;
               }
            }
            // Afterwards the group list is emptied, selections are cleared and pnlMain_ReduceNodes
            // tidies the dots left behind.
            if (alSelectedElements != null) alSelectedElements.Clear();
            pnlMainDeselect(null);
            pnlMain_ReduceNodes();
         }
         // The grid is rebuilt on every call unless strStatus is "stNewFile", even when nothing
         // was deleted.
         if (strStatus != "stNewFile") {
            generateUsedElementsDataGrid();
         }
      }
      /// <summary>
      /// Re-marks every control in the group list as selected, so grouped items pass the Selected
      /// checks in pnlMain_Delete.
      /// </summary>
      private void alSelectedElements_selectAll() {
         if (alSelectedElements != null) {
            if (alSelectedElements.Count > 0) {
               foreach (Object o in alSelectedElements) {
                  switch (o.ToString()) { // o - tipi mi
                     case "ESCS.Elements":
                        ((Elements)o).Selected = true;
                        break;
                     case "ESCS.Dot":
                        ((ESCS.Dot)o).Selected = true;
                        break;
                     case "ESCS.Line":
                        ((Line)o).Selected = true;
                        break;
                  }
               }
            }
         }
      }
      /// <summary>
      /// Scans dots from the end of the collection. A dot with exactly two empty CPoints is removed
      /// and the lines on its connected CPoints, cast to Line, are joined. A dot with more empty
      /// CPoints is selected and deleted through pnlMain_Delete, which calls this method again.
      /// </summary>
      private void pnlMain_ReduceNodes() {
         //tüm görülebilir ESCS.Dotları çıkart
         for (int i = pnlMain.Controls.Count - 1; i >= 0; i--) {
            if (pnlMain.Controls[i].ToString() == typeof(ESCS.Dot).ToString()) {
               Dot d = (Dot)pnlMain.Controls[i];
               int emptyCount = d.CountEpmtyCP();
               int k;
               if (emptyCount == 2) { // dotu 2 line ile kullanmiyorsa dotlari oldugundan 4 farkli olmali
                  Line l1 = null, l2 = null;
                  CPoint cp1 = null, cp2 = null;
                  for (k = 0; k < d.mCPointLength(); k++) {
                     if (d.oCPoint(k).ConnectedParent != null) {
                        if (l1 == null) {
                           l1 = (Line)d.oCPoint(k).ConnectedParent;
                           cp1 = d.oCPoint(k).connectedPoint;
                        } else {
                           l2 = (Line)d.oCPoint(k).ConnectedParent;
                           cp2 = d.oCPoint(k).connectedPoint;
                        }
                     }
                  }
                  if (l1.Type == l2.Type) { //hh vv
                     // cp1 is l1's end at the dot. It is tied to the partner of l2's far end, so
                     // l1 spans both segments and l2 is removed.
                     ConnectAndMove(cp1, l2.nextCPoint(cp2).connectedPoint);
                     pnlMain.Controls.Remove(l2);
                     l2.Dispose();
                     l1.RedrawLine();
                  } else if ((l1.Type == "v" && l2.Type == "h") || (l1.Type == "h" && l2.Type == "v")) {
                     // For an h/v pair, the two line ends at the dot are paired with each other
                     // directly, forming a corner without the dot.
                     cp1.connectedPoint = cp2;
                     cp2.connectedPoint = cp1;
                  } else {
                     MessageBox.Show("hata node silerken iki linelerin tipleri: l1=" + l1.Type + " , l2=" + l2.Type);
                  }
                  pnlMain.Controls.Remove(d);
                  d.Dispose();
               } else if (emptyCount > 2) {
                  pnlMainDeselect(d);
                  pnlMain_Delete();
               }
            }
            // The nested delete can remove many controls, so i is pulled back to the collection
            // size. The loop's decrement then resumes at the last control.
            if (i > pnlMain.Controls.Count) {
               i = pnlMain.Controls.Count;
            }
         }
      }

      /// <summary>
      /// Verilen lableleri bulur
      /// </summary>
      private Elements pnlMain_FindElement(Label label) {
         // Returns the Element whose label1 or label2 is label, or null.
         for (int k = 0; k < pnlMain.Controls.Count; k++) {
            switch (pnlMain.Controls[k].ToString()) {
               case "ESCS.Elements":
                  if (((Elements)pnlMain.Controls[k]).label1 == label || ((Elements)pnlMain.Controls[k]).label2 == label) {
                     return (Elements)pnlMain.Controls[k];
                  }
                  break;
            }
         }
         return null;
      }

      /// <summary>
      /// Verilen rollerle eşleşen Elementi buluyor.
      /// </summary>
      private Elements pnlMain_FindElementRole(string str) {
         // Returns the first Role, ZamanRolesi or TersZamanRolesi Element whose label1 text equals
         // str, or null. Other element types with that text are skipped.
         for (int k = 0; k < pnlMain.Controls.Count; k++) {
            switch (pnlMain.Controls[k].ToString()) {
               case "ESCS.Elements":
                  Elements eleman = (Elements)pnlMain.Controls[k];
                  if (eleman.label1.Text == str) {
                     if (eleman.Type == Elements.ElementType.Role || eleman.Type == Elements.ElementType.ZamanRolesi || eleman.Type == Elements.ElementType.TersZamanRolesi) {
                        return eleman;
                     }
                  }
                  break;
            }
         }
          return null;
      }
      #endregion
      #region lineFunctions
      /// <summary>
      /// sağclick veya selected durumuyla, forecolor ile ilgili işaretleme 
      /// </summary>
      private void line_MouseDown1(object sender, System.Windows.Forms.MouseEventArgs e) {
         // A left press in State 0 grabs the line only if it is wider or taller than radius. The
         // non-short-circuit | evaluates both sides and gives the same result as ||.
         if (e.Button == System.Windows.Forms.MouseButtons.Left && ((Line)sender).State == 0) {
            if (((Line)sender).Width > radius | ((Line)sender).Height > radius) {
               gLine = (Line)sender;
               pnlMainDeselect(gLine);
            }
         }
      }

      /// <summary>
      /// çizgilerin ilk ve son hallerini birleştirme 
      /// </summary>
      private void line_MouseUp1(object sender, System.Windows.Forms.MouseEventArgs e) {
         // Releasing after a line drag merges the dragged line's chain and drops the hold.
         if (gLine != null) {
            ReduceLines(gLine);
            gLine = null;
         }
      }

      /// <summary>
      /// seçili, selected durumları ile ilgili işaretleme
      /// </summary>
      private void line_MouseMove1(object sender, System.Windows.Forms.MouseEventArgs e) {
         // Mouse coordinates here are relative to the line control, so adding its Location gives
         // the panel position that pnlMain_MouseMove also passes. Changed records the edit.
         if (gLine != null && e.Button == System.Windows.Forms.MouseButtons.Left && ((Line)sender).State == 0) {
            MoveLine(gLine, new Point(e.X + gLine.Location.X, e.Y + gLine.Location.Y));
            Changed = true;
         }
      }

      /// <summary>
      /// eklenen her lineın, control ve events özelliklerini atıyor.
      /// </summary>
      private void line_initialise(Line line) {
         // The line is brought to the front so it draws above other panel controls, and then its
         // press, release and drag handlers are attached.
         pnlMain.Controls.Add(line);
         line.RedrawLine();
         line.BringToFront();
         line.MouseDown += new System.Windows.Forms.MouseEventHandler(line_MouseDown1);
         line.MouseUp += new System.Windows.Forms.MouseEventHandler(line_MouseUp1);
         line.MouseMove += new System.Windows.Forms.MouseEventHandler(line_MouseMove1);
      }
      #endregion
      #region dotFunctions
      /// <summary>
      /// eklenen her ESCS.Dot için dotun  MouseDown Up Move metodlarını ekliyor
      /// </summary>
      private void dot_initialise(Dot dot) {
         // Adds the dot to pnlMain and attaches its press, release and drag handlers.
         pnlMain.Controls.Add(dot);
         dot.MouseDown += new System.Windows.Forms.MouseEventHandler(dot_MouseDown1);
         dot.MouseUp += new System.Windows.Forms.MouseEventHandler(dot_MouseUp1);
         dot.MouseMove += new System.Windows.Forms.MouseEventHandler(dot_MouseMove1);
      }

      /// <summary>
      /// sağclick veya selected durumuyla boya, forecolor ile ilgili işaretleme 
      /// </summary>
      private void dot_MouseDown1(object sender, System.Windows.Forms.MouseEventArgs e) {
         // A left press in State 0 makes the dot the held gDot and the only selected item.
         if (e.Button == System.Windows.Forms.MouseButtons.Left && ((Dot)sender).State == 0) {
            gDot = (Dot)sender;
            pnlMainDeselect(gDot);
         }
      }
      #endregion
      #endregion
   }
}
