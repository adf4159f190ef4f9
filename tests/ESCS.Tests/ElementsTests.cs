/*
 * Exercises Elements inside a running main form. Each test works through Ui.Run, places elements
 * with Ui.Add at given coordinates or from the library, and drives mouse events, menu items and
 * handler methods directly. It then checks locations, labels, wires and inner terminal links.
 * Wires are followed from a terminal through Line segments with nextCPoint to the terminal at the
 * far end.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using T = ESCS.Elements.ElementType;

namespace ESCS.Tests
{
    public class ElementsTests
    {
        [Fact]
        public void DoubleClickInLibraryAddsSelectedTypeToCircuit()
        {
            Ui.Run(f =>
            {
                // Exactly one element must be on the panel, with its label1 also placed on the
                // panel as a separate control, and the circuit marked as changed.
                var e = Ui.AddFromLibrary(f, T.Lamba);
                Assert.Same(e, f.pnlMain.Controls.OfType<Elements>().Single());
                Assert.Contains(e.label1, f.pnlMain.Controls.Cast<Control>());
                Assert.True(f.Changed);
            });
        }

        [Fact]
        public void DraggingElementMovesItsLabelAndKeepsItsWireJoined()
        {
            Ui.Run(f =>
            {
                var r = Ui.Add(f, T.GucR, 100, 20);
                var lamp = Ui.Add(f, T.Lamba, 100, 100);
                f.Connect(r.oCPoint(0), lamp.oCPoint(0));
                var label = lamp.label1.Location;
                // Grabbing at (5, 5) and moving to (45, 25) is an offset of (40, 20), which takes
                // the lamp from (100, 100) to (140, 120) and moves its label by the same amount.
                Ui.Mouse(lamp, "MouseDown", 5, 5);
                Ui.Mouse(lamp, "MouseMove", 45, 25);
                Ui.Mouse(lamp, "MouseUp", 45, 25);
                Assert.Equal(new Point(140, 120), lamp.Location);
                Assert.Equal(new Point(label.X + 40, label.Y + 20), lamp.label1.Location);
                // follow the wire from R's terminal: straight segments end to end, ending at the lamp's terminal
                CPoint cp = r.oCPoint(0);
                // Each Line is left by its other end: nextCPoint goes from the end touching cp to
                // the opposite one. The walk stops when the next partner is not a Line.
                while (cp.ConnectedParent is Line)
                {
                    var l = (Line)cp.ConnectedParent;
                    Assert.True(l.StartPoint.X == l.EndPoint.X || l.StartPoint.Y == l.EndPoint.Y);
                    using (var g = l.CreateGraphics())
                        Assert.False(l.Region.IsEmpty(g)); // the wire is drawn
                    // At each joint, both terminals sit at the same point in parent coordinates.
                    Assert.Equal(cp.ToParentPoint(), cp.connectedPoint.ToParentPoint());
                    cp = l.nextCPoint(cp.connectedPoint);
                }
                Assert.Same(lamp.oCPoint(0), cp.connectedPoint);
                Assert.Equal(lamp.oCPoint(0).ToParentPoint(), cp.ToParentPoint());
            });
        }

        [Fact]
        public void WireDrawnPastAnotherWireIsMadeOnTheTerminalWhereItIsLetGo()
        {
            Ui.Run(f =>
            {
                var a = Ui.Add(f, T.Lamba, 100, 100);
                f.Connect(a.oCPoint(1), Ui.Add(f, T.Lamba, 100, 260).oCPoint(0));
                // Lamp terminals sit 10 px in, so c's terminal is at x 124, 14 px from the wire at
                // x 110.
                var c = Ui.Add(f, T.Lamba, 114, 200); // its terminal 14 px beside that wire
                var b = Ui.Add(f, T.Lamba, 250, 100);
                Point from = b.oCPoint(1).ToParentPoint(), to = c.oCPoint(0).ToParentPoint();
                // A bare hover over b's terminal 1 comes first, and dot1 is then pressed at that
                // same point.
                Ui.Call(b, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, from.X - b.Left, from.Y - b.Top, 0));
                var dot1 = Ui.Get<Dot>(f, "dot1");
                Ui.Mouse(dot1, "MouseDown", from.X - dot1.Left, from.Y - dot1.Top);
                // The drag passes 2 px from the wire before ending on c's terminal; both b's and
                // c's terminals must end up connected.
                Ui.Mouse(dot1, "MouseMove", to.X - 12 - dot1.Left, to.Y - dot1.Top); // by the wire
                Ui.Mouse(dot1, "MouseMove", to.X - dot1.Left, to.Y - dot1.Top);
                Ui.Mouse(dot1, "MouseUp", to.X - dot1.Left, to.Y - dot1.Top);
                Assert.NotNull(c.oCPoint(0).connectedPoint);
                Assert.NotNull(b.oCPoint(1).connectedPoint);
            });
        }

        [Fact]
        public void DescriptionTextIsResizedByItsCornerWhileThePointerRestsThere()
        {
            Ui.Run(f =>
            {
                Ui.Get<MenuItem>(f, "mnuEditAddtext").PerformClick();
                var text = f.pnlMain.Controls.OfType<Label>().Single(l => "desc".Equals(l.Tag));
                // This point is 4 px in from the bottom-right corner; Cursor.Position is moved
                // there too, so code reading the real pointer position sees it on the corner.
                var corner = new Point(text.Width - 4, text.Height - 4);
                Cursor.Position = text.PointToScreen(corner);
                Ui.Call(text, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, corner.X, corner.Y, 0));
                Assert.Equal(BorderStyle.Fixed3D, text.BorderStyle);
                // A leave while the pointer still rests on the corner must keep the resize border.
                Ui.Call(text, "OnMouseLeave", EventArgs.Empty); // as Mono raises it for the new border, under the pointer
                Assert.Equal(BorderStyle.Fixed3D, text.BorderStyle);
                Ui.Mouse(text, "MouseDown", corner.X, corner.Y);
                // Dragging the corner to (200, 80) must give size 200×80, so the size follows the
                // pointer in the label's coordinates.
                Ui.Mouse(text, "MouseMove", 200, 80);
                Ui.Mouse(text, "MouseUp", 200, 80);
                Assert.Equal(new Size(200, 80), text.Size);
                // Only once the pointer is really away does a leave drop the border.
                Cursor.Position = f.pnlMain.PointToScreen(new Point(400, 400));
                Ui.Call(text, "OnMouseLeave", EventArgs.Empty);
                Assert.Equal(BorderStyle.None, text.BorderStyle);
            });
        }

        [Fact]
        public void ContextMenuRotatesTerminalsAndColoursLamp()
        {
            Ui.Run(f =>
            {
                var lamp = Ui.Add(f, T.Lamba, 100, 100);
                var menu = Ui.Get<ContextMenu>(f, "contextMenu1");
                // Sets the menu's source control through a private field, so the menu items act on
                // the lamp.
                typeof(ContextMenu).GetField("src_control", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(menu, lamp);
                Ui.Get<MenuItem>(f, "cntMenuRotate1").PerformClick();
                // One turn makes 21×40 into 40×21 and Top/Bottom into Right/Left, moving terminal
                // 0 from (10, 0) to (39, 10).
                Assert.Equal(1, lamp.Rotation);
                Assert.Equal(new Size(40, 21), lamp.Size);
                Assert.Equal(new[] { CPoint.Sides.Right, CPoint.Sides.Left }, new[] { lamp.oCPoint(0).Side, lamp.oCPoint(1).Side });
                Assert.Equal(new Point(39, 10), lamp.oCPoint(0).location);
                // Three more turns bring it back to rotation 0 with terminal 0 on Top again.
                Ui.Get<MenuItem>(f, "cntMenuRotate3").PerformClick();
                Assert.Equal(0, lamp.Rotation);
                Assert.Equal(CPoint.Sides.Top, lamp.oCPoint(0).Side);
                // The popup handler runs before the colour item, as opening the menu would.
                Ui.Call(f, "contextMenu1_Popup", menu, EventArgs.Empty);
                Ui.Get<MenuItem>(f, "cntMenuColorBlue").PerformClick();
                Assert.Equal(Color.Blue, lamp.mColor);
            });
        }

        [Fact]
        public void ContactLabelComboLinksContactToRelayAndTakesItsNameAndSeconds()
        {
            Ui.Run(f =>
            {
                var relay = Ui.Add(f, T.ZamanRolesi, 100, 100);
                // Each edit goes through textBox1: double-click a label, set the text, validate.
                // "t1" names the relay, and "3" sets int1.
                Ui.Call(f, "label1_DoubleClick", relay.label1, EventArgs.Empty);
                var box = Ui.Get<TextBox>(f, "textBox1");
                box.Text = "t1";
                Ui.Call(f, "textBox1_Validated", box, EventArgs.Empty);
                Ui.Call(f, "label2_DoubleClick", relay.label2, EventArgs.Empty);
                box.Text = "3";
                Ui.Call(f, "textBox1_Validated", box, EventArgs.Empty);
                Assert.Equal(3, relay.int1);
                var contact = Ui.Add(f, T.KapaliKontak, 200, 100);
                // Linking copies the relay's name upper-cased as "T1", fills alElements both ways,
                // and shows the relay's seconds on the contact.
                Ui.Link(f, contact, relay);
                Assert.Equal("T1", contact.label1.Text);
                Assert.Equal(new[] { relay }, contact.alElements.Cast<Elements>());
                Assert.Equal(new[] { contact }, relay.alElements.Cast<Elements>());
                Assert.True(contact.label2.Enabled);
                Assert.Equal("3", contact.label2.Text);
            });
        }

        [Fact]
        public void RelayChangeContactsClosesOpenContactsAndOpensClosedOnes()
        {
            Ui.Run(f =>
            {
                var relay = Ui.Add(f, T.Role, 100, 100);
                var no = Ui.Add(f, T.AcikKontak, 200, 100);
                var nc = Ui.Add(f, T.UcKapaliKontak, 300, 100);
                Ui.Link(f, no, relay);
                Ui.Link(f, nc, relay);
                // At rest the open contact has no inner link, and UcKapaliKontak joins terminal 0
                // with 3 through its pairs 03C 14C 25C.
                Assert.Empty(no.oCPoint(0).arrCP);
                Assert.Equal(new[] { nc.oCPoint(3) }, nc.oCPoint(0).arrCP);
                // State 2 closes the 01O pair and opens all three C pairs; state 1 restores both
                // contacts.
                relay.ChangeContacts(2);
                Assert.Equal(new[] { no.oCPoint(1) }, no.oCPoint(0).arrCP);
                Assert.Equal(new[] { no.oCPoint(0) }, no.oCPoint(1).arrCP);
                Assert.True(Enumerable.Range(0, 6).All(i => nc.oCPoint(i).arrCP.Length == 0));
                relay.ChangeContacts(1);
                Assert.Empty(no.oCPoint(0).arrCP);
                Assert.Equal(new[] { nc.oCPoint(5) }, nc.oCPoint(2).arrCP);
            });
        }

        [Fact]
        public void DeleteRemovesElementAddedLastByLibraryWithItsLabelsAndKeepsTheRest()
        {
            Ui.Run(f =>
            {
                var r = Ui.Add(f, T.GucR, 100, 20);
                var lamp = Ui.Add(f, T.Lamba, 100, 100);
                f.Connect(r.oCPoint(0), lamp.oCPoint(0));
                var before = f.pnlMain.Controls.Cast<Control>().ToArray();
                var relay = Ui.AddFromLibrary(f, T.ZamanRolesi);
                Ui.Mouse(relay, "MouseDown");
                Ui.Mouse(relay, "MouseUp");
                // Click to select, then delete. The panel's controls must match the earlier
                // snapshot exactly, so the relay and both of its labels are gone.
                Ui.Toolbar(f, "tbBtnDelete");
                Assert.Equal(before, f.pnlMain.Controls.Cast<Control>().ToArray());
                Assert.True(relay.IsDisposed);
                // The R–lamp wire is a single Line whose far end still meets the lamp's terminal.
                Assert.Same(lamp.oCPoint(0), ((Line)r.oCPoint(0).ConnectedParent).nextCPoint(r.oCPoint(0).connectedPoint).connectedPoint);
            });
        }

        [Fact]
        public void DoubleClickedGroupIsDroppedWhereItWasDraggedOnDeselect()
        {
            Ui.Run(f =>
            {
                var r = Ui.Add(f, T.GucR, 100, 20);
                var lamp = Ui.Add(f, T.Lamba, 100, 100);
                var other = Ui.Add(f, T.Role, 300, 100);
                f.Connect(r.oCPoint(0), lamp.oCPoint(0));
                // Double-clicking the lamp gathers it and the supply wired to it into
                // cntSelectedElements, and the originals are hidden meanwhile.
                Ui.Call(f, "Elements_DoubleClick2", lamp, EventArgs.Empty);
                var group = Ui.Get<Control>(f, "cntSelectedElements");
                Assert.False(r.Visible);
                // Dragging the group from (50, 50) to (80, 90) shifts it by (30, 40). On deselect
                // both elements land at that offset, (100, 20) → (130, 60) and (100, 100) → (130,
                // 140), while the unwired relay stays put.
                f.cntSelectedElements_MouseDown(group, new MouseEventArgs(MouseButtons.Left, 1, 50, 50, 0));
                f.cntSelectedElements_MouseMove(group, new MouseEventArgs(MouseButtons.Left, 0, 80, 90, 0));
                Ui.Get<MenuItem>(f, "mnuEditDeselect").PerformClick();
                Assert.False(group.Visible);
                Assert.True(r.Visible && lamp.Visible);
                Assert.Equal(new Point(130, 60), r.Location);
                Assert.Equal(new Point(130, 140), lamp.Location);
                Assert.Equal(new Point(300, 100), other.Location);
                var wire = (Line)lamp.oCPoint(0).ConnectedParent;
                Assert.Contains(lamp.oCPoint(0).ToParentPoint(), new[] { wire.StartPoint, wire.EndPoint });
            });
        }
    }
}
