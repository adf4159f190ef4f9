/*
 * Drives the program's run mode end to end through the Ui helper. Each test builds a circuit on a
 * live frmMain by adding elements at panel coordinates and wiring them with Chain, Tap, Connect
 * and Link, and wiring must come before the run button is pressed. It then watches element, wire
 * and form State values while the message loop is pumped. Fault cases compare the first text
 * recorded in Ui.Boxes and expect the form's State back at 0, and clean runs expect Ui.Boxes to
 * stay empty.
 */
using System;
using System.Linq;
using Xunit;
using T = ESCS.Elements.ElementType;

namespace ESCS.Tests
{
    public class RunTests
    {
        /// <summary>
        /// Presses the run button and requires form State 1 at once, then pumps 300 ms so timers
        /// and queued messages are handled before the caller asserts anything.
        /// </summary>
        static void Run(frmMain f)
        {
            Ui.Toolbar(f, "tbBtnRun");
            Assert.Equal(1, f.State);
            Ui.Pump(300);
        }

        [Fact]
        public void StartLatchesRelayThroughItsContactAndStopDropsIt()
        {
            Ui.Run(f =>
            {
                var r = Ui.Add(f, T.GucR, 100, 20);
                var stop = Ui.Add(f, T.StopButon, 100, 80);
                var start = Ui.Add(f, T.StartButon, 100, 160);
                var k1 = Ui.Add(f, T.Role, 100, 240);
                var n = Ui.Add(f, T.GucN, 100, 320);
                // The hold contact sits beside the start button at x 180, off the R to N column.
                var hold = Ui.Add(f, T.AcikKontak, 180, 160);
                Ui.Chain(f, r, stop, start, k1, n);
                // Both ends of hold are tapped into the wires at start's two terminals, so it
                // bridges the same two wires as the start button.
                Ui.Tap(f, hold.oCPoint(0), start.oCPoint(0));
                Ui.Tap(f, hold.oCPoint(1), start.oCPoint(1));
                // Linking hold to k1 makes hold follow the relay, which is what keeps k1 up once
                // start is released.
                Ui.Link(f, hold, k1);
                Run(f);
                Assert.Equal(1, k1.State);
                Ui.Mouse(start, "MouseDown");
                Assert.True(Ui.Until(() => k1.State == 2));
                // After release k1 must still read 2 after 500 ms, which holds only through the
                // hold contact's path.
                Ui.Mouse(start, "MouseUp");
                Ui.Pump(500);
                Assert.Equal(2, k1.State);
                Assert.Contains(f.pnlMain.Controls.OfType<Line>(), l => l.State == 2);
                Ui.Mouse(stop, "MouseDown");
                Assert.True(Ui.Until(() => k1.State == 1));
                Ui.Mouse(stop, "MouseUp");
                Ui.Pump(500);
                Assert.Equal(1, k1.State);
                // No message box may have been recorded at any point during the scenario.
                Assert.Empty(Ui.Boxes);
            });
        }

        [Fact]
        public void RunAfterDeletingWiredElementLeavesLooseWireEndsDeadAndRunsTheRest()
        {
            Ui.Run(f =>
            {
                var stop = Ui.Add(f, T.StopButon, 100, 80);
                Ui.Chain(f, Ui.Add(f, T.GucR, 100, 20), stop, Ui.Add(f, T.GucN, 100, 160));
                // Snapshot of the two wires of the stop chain, taken before the lamp chain adds
                // more.
                var loose = f.pnlMain.Controls.OfType<Line>().ToArray();
                var lamp = Ui.Add(f, T.Lamba, 200, 80);
                Ui.Chain(f, Ui.Add(f, T.GucR, 200, 20), lamp, Ui.Add(f, T.GucN, 200, 160));
                // The mouse-down on stop comes before tbBtnDelete, and the test expects stop to be
                // the element deleted, leaving its two wires with loose ends.
                Ui.Mouse(stop, "MouseDown");
                Ui.Toolbar(f, "tbBtnDelete");
                Run(f);
                Assert.Equal(2, lamp.State);
                // Wires from the stop chain must read 1 and every other wire 2, so the loose ends
                // stay dead while the lamp circuit runs.
                Assert.All(f.pnlMain.Controls.OfType<Line>(), l => Assert.Equal(loose.Contains(l) ? 1 : 2, l.State));
                Assert.Empty(Ui.Boxes);
            });
        }

        [Theory]
        [InlineData("RtoN", "This connection have shortcircuit")]
        [InlineData("RtoS", "This connection have shortcircuit")]
        [InlineData("unlinkedContact", "This contact have no relays.")]
        [InlineData("twoRelaysOneName", "This label is used twice. Use different labels.")]
        [InlineData("motorOnTwoPhases", "Motor hasn’t  one phase")]
        public void FaultIsAlertedAndReturnsToDesign(string fault, string alert)
        {
            Ui.Run(f =>
            {
                // Each case builds only the smallest circuit that triggers its fault; the alert
                // strings are compared exactly, odd spacing included.
                switch (fault)
                {
                    case "RtoN":
                        Ui.Chain(f, Ui.Add(f, T.GucR, 100, 20), Ui.Add(f, T.GucN, 100, 100));
                        break;
                    case "RtoS":
                        // R and S are joined by one direct wire, as Chain would use each element's
                        // last terminal.
                        f.Connect(Ui.Add(f, T.GucR, 100, 20).oCPoint(0), Ui.Add(f, T.GucS, 160, 20).oCPoint(0));
                        break;
                    case "unlinkedContact":
                        Ui.Chain(f, Ui.Add(f, T.GucR, 100, 20), Ui.Add(f, T.AcikKontak, 100, 80), Ui.Add(f, T.Lamba, 100, 160), Ui.Add(f, T.GucN, 100, 240));
                        break;
                    case "twoRelaysOneName":
                        // Neither Role is given a name, so both keep whatever label Add leaves
                        // them with, which the expected alert reports as used twice.
                        Ui.Chain(f, Ui.Add(f, T.GucR, 100, 20), Ui.Add(f, T.Role, 100, 80), Ui.Add(f, T.GucN, 100, 160));
                        Ui.Chain(f, Ui.Add(f, T.GucR, 200, 20), Ui.Add(f, T.Role, 200, 80), Ui.Add(f, T.GucN, 200, 160));
                        break;
                    case "motorOnTwoPhases":
                        var s = Ui.Add(f, T.UcFazGuc, 100, 20);
                        var m = Ui.Add(f, T.UcFazliMotor, 100, 100);
                        // Only the first two of the motor's terminals are wired, leaving its third
                        // input unconnected.
                        f.Connect(s.oCPoint(0), m.oCPoint(0));
                        f.Connect(s.oCPoint(1), m.oCPoint(1));
                        break;
                }
                Ui.Toolbar(f, "tbBtnRun");
                // Waits up to the default 3000 ms for the alert.
                Assert.True(Ui.Until(() => Ui.Boxes.Count > 0));
                Assert.Equal(alert, Ui.Boxes[0]);
                // Form State 0 after the alert is what the test name calls returning to design.
                Assert.Equal(0, f.State);
            });
        }

        [Fact]
        public void RunAfterTheUnlinkedContactIsLinkedScansTheWholeCircuit()
        {
            Ui.Run(f =>
            {
                var contact = Ui.Add(f, T.KapaliKontak, 100, 80);
                var lamp = Ui.Add(f, T.Lamba, 100, 160);
                Ui.Chain(f, Ui.Add(f, T.GucR, 100, 20), contact, lamp, Ui.Add(f, T.GucN, 100, 240));
                // k1 is not wired into any circuit; it only has to exist so the contact can be
                // linked to it.
                var k1 = Ui.Add(f, T.Role, 300, 100);
                Ui.Toolbar(f, "tbBtnRun");
                Assert.True(Ui.Until(() => Ui.Boxes.Count > 0));
                // The first run fails on the unlinked contact and leaves the form at State 0.
                Assert.Equal(0, f.State);
                Ui.Link(f, contact, k1);
                Run(f);
                Assert.Equal(2, lamp.State);
                // Exactly one box means only the first run's alert was recorded and the second run
                // raised none.
                Assert.Single(Ui.Boxes);
            });
        }

        /// <summary>R - switch - coil - N at x; returns the switch.</summary>
        static Elements Switched(frmMain f, Elements coil, int x)
        {
            // The switch sits at y 80 between R at y 20 and N at y 240; the caller places the coil
            // in between.
            var sw = Ui.Add(f, T.SinirAnahtar, x, 80);
            Ui.Chain(f, Ui.Add(f, T.GucR, x, 20), sw, coil, Ui.Add(f, T.GucN, x, 240));
            return sw;
        }

        /// <summary>
        /// Swapping two supply phases must flip the motor's int1 from 1 to -1.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, -1)]
        public void ThreePhaseMotorRunsWhileContactorHoldsAndStopsWhenItDrops(bool swapped, int direction)
        {
            Ui.Run(f =>
            {
                var s = Ui.Add(f, T.UcFazGuc, 100, 20);
                var k = Ui.Add(f, T.UcAcikKontak, 100, 100);
                var m = Ui.Add(f, T.UcFazliMotor, 100, 200);
                for (int i = 0; i < 3; i++)
                {
                    // With swapped set, i 0 takes supply terminal 1, i 1 takes 0, and i 2 stays 2,
                    // exchanging the first two phases.
                    f.Connect(s.oCPoint(swapped && i < 2 ? 1 - i : i), k.oCPoint(i));
                    // Contactor terminals 3 to 5 are its outputs and feed motor terminals 0 to 2.
                    f.Connect(k.oCPoint(3 + i), m.oCPoint(i));
                }
                var k1 = Ui.Add(f, T.Role, 400, 160);
                var sw = Switched(f, k1, 400);
                Ui.Link(f, k, k1);
                Run(f);
                Assert.Equal(1, m.State);
                Ui.Mouse(sw, "MouseDown");
                Assert.True(Ui.Until(() => m.State == 2));
                Assert.Equal(direction, m.int1);
                Ui.Mouse(sw, "MouseDown");
                Assert.True(Ui.Until(() => k1.State == 1 && m.State == 1));
                // The extra 300 ms makes sure the motor stays at 1 and does not start again.
                Ui.Pump(300);
                Assert.Equal(1, m.State);
                Assert.Empty(Ui.Boxes);
            });
        }

        [Theory]
        [InlineData("star")]
        [InlineData("delta")]
        public void StarDeltaMotorRunsInStarAndInDelta(string connection)
        {
            Ui.Run(f =>
            {
                var s = Ui.Add(f, T.UcFazGuc, 100, 20);
                var m = Ui.Add(f, T.UcFazliMotor2, 100, 120);
                for (int i = 0; i < 3; i++)
                    f.Connect(s.oCPoint(i), m.oCPoint(i));
                if (connection == "star")
                {
                    // Star: terminals 3 and 4 are joined, and 5 is tapped onto that same wire, so
                    // all three ends meet.
                    f.Connect(m.oCPoint(3), m.oCPoint(4));
                    Ui.Tap(f, m.oCPoint(5), m.oCPoint(4));
                }
                else
                {
                    Ui.Tap(f, m.oCPoint(3), m.oCPoint(0)); // W2 - U1
                    Ui.Tap(f, m.oCPoint(4), m.oCPoint(1)); // U2 - V1
                    Ui.Tap(f, m.oCPoint(5), m.oCPoint(2)); // V2 - W1
                }
                Run(f);
                // Both connections must reach State 2 with int1 1.
                Assert.Equal(2, m.State);
                Assert.Equal(1, m.int1);
                Assert.Empty(Ui.Boxes);
            });
        }

        /// <summary>A single-phase motor with its main winding (0-1) fed from one R - N pair, and its starting winding (2-3) from another if asked.</summary>
        static Elements SinglePhase(frmMain f, T type, bool startingWinding)
        {
            var m = Ui.Add(f, type, 100, 100);
            f.Connect(Ui.Add(f, T.GucR, 100, 20).oCPoint(0), m.oCPoint(0));
            f.Connect(m.oCPoint(1), Ui.Add(f, T.GucN, 100, 200).oCPoint(0));
            if (startingWinding)
            {
                // The second R and N pair at x 180 feeds terminals 2 and 3 only when
                // startingWinding is true.
                f.Connect(Ui.Add(f, T.GucR, 180, 20).oCPoint(0), m.oCPoint(2));
                f.Connect(m.oCPoint(3), Ui.Add(f, T.GucN, 180, 200).oCPoint(0));
            }
            return m;
        }

        [Fact]
        public void SinglePhaseMotorWithAutomaticSwitchStartsThenRunsOnMainWinding()
        {
            Ui.Run(f =>
            {
                var m = SinglePhase(f, T.BirFazMotor2, true);
                Run(f);
                // State 5 is expected at once and must give way to 3 within 4000 ms.
                Assert.Equal(5, m.State);
                Assert.True(Ui.Until(() => m.State == 3, 4000));
                // An empty connection list on terminal 2 shows that the starting winding was cut
                // off.
                Assert.Empty(m.oCPoint(2).arrCP);
                // Waiting another 3500 ms checks that the motor stays at State 3.
                Ui.Pump(3500);
                Assert.Equal(3, m.State);
                Assert.Empty(Ui.Boxes);
            });
        }

        [Theory]
        [InlineData(false, "Motor burned over!")]
        [InlineData(true, "Motor's complementary coil 's not seperated")]
        public void SinglePhaseMotorFaultIsAlerted(bool startingWinding, string alert)
        {
            Ui.Run(f =>
            {
                // Without a starting winding the motor shows 2 and reports burning; with one it
                // shows 5 and reports the coil not separated.
                var m = SinglePhase(f, T.BirFazMotor, startingWinding);
                Run(f);
                Assert.Equal(startingWinding ? 5 : 2, m.State);
                // Up to 7000 ms is allowed because these alerts are expected only after some
                // delay.
                Assert.True(Ui.Until(() => Ui.Boxes.Count > 0, 7000));
                Assert.Equal(alert, Ui.Boxes[0]);
                Assert.Equal(0, f.State);
            });
        }

        [Theory]
        [InlineData(T.ZamanRolesi)]
        [InlineData(T.TersZamanRolesi)]
        public void TimeRelayContactActsItsSecondsLate(T type)
        {
            Ui.Run(f =>
            {
                var relay = Ui.Add(f, type, 100, 160);
                // An int1 of 1 keeps the delay short enough for Until's default 3000 ms.
                relay.int1 = 1;
                var sw = Switched(f, relay, 100);
                var contact = Ui.Add(f, T.AcikKontak, 200, 80);
                var lamp = Ui.Add(f, T.Lamba, 200, 160);
                Ui.Chain(f, Ui.Add(f, T.GucR, 200, 20), contact, lamp, Ui.Add(f, T.GucN, 200, 240));
                Ui.Link(f, contact, relay);
                Run(f);
                Ui.Mouse(sw, "MouseDown");
                bool onDelay = type == T.ZamanRolesi;
                Assert.True(Ui.Until(() => relay.State == 2));
                // 400 ms after the relay picks up, the ZamanRolesi lamp must still read 1 while
                // the TersZamanRolesi lamp already reads 2; on release the check at 265 expects
                // the same values.
                Ui.Pump(400);
                Assert.Equal(onDelay ? 1 : 2, lamp.State);
                Assert.True(Ui.Until(() => lamp.State == 2));
                Ui.Mouse(sw, "MouseDown");
                Assert.True(Ui.Until(() => relay.State == 1));
                Ui.Pump(400);
                Assert.Equal(onDelay ? 1 : 2, lamp.State);
                Assert.True(Ui.Until(() => lamp.State == 1));
                Assert.Empty(Ui.Boxes);
            });
        }
    }
}
