/*
 * Drives the main form's menus through Ui.Run and PerformClick: help, the web page, New and Close
 * with a cancelled save, a save-and-open round trip, and paged printing. Ui.Recorder gives a log
 * file that should end up listing what the help viewer or browser was handed. Dialog answers are
 * set beforehand with Ui.Answer and Ui.AnswerFileDialog, and Ui.Boxes lists the message boxes
 * shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using T = ESCS.Elements.ElementType;

namespace ESCS.Tests
{
    public class MenuTests
    {
        [Fact]
        public void HelpOpensTheViewerOnTheShippedPageOfTheLanguage()
        {
            // Help is opened twice, in the starting language and again after choosing the second
            // language item. The log must list the _en page, then the _tr page, both under the
            // startup path, and both files must exist beside the assembly.
            var log = Ui.Recorder("MONO_HELP_VIEWER");
            Ui.Run(f =>
            {
                Ui.Get<MenuItem>(f, "mnuHelpHelp").PerformClick();
                Ui.Get<MenuItem>(f, "mnuWindowLang").MenuItems[1].PerformClick();
                Ui.Get<MenuItem>(f, "mnuHelpHelp").PerformClick();
                Assert.True(Ui.Until(() => File.Exists(log) && File.ReadAllLines(log).Length == 2));
            });
            Assert.Equal(new[] { Application.StartupPath + "/help/EKTS_en.chm", Application.StartupPath + "/help/EKTS_tr.chm" }, File.ReadAllLines(log));
            string exeDir = Path.GetDirectoryName(new Uri(typeof(frmMain).Assembly.CodeBase).LocalPath);
            Assert.True(File.Exists(Path.Combine(exeDir, "help", "EKTS_en.chm")) && File.Exists(Path.Combine(exeDir, "help", "EKTS_tr.chm")));
        }

        [Fact]
        public void VisitWebSiteHandsTheAddressToTheBrowserAndKeepsRunning()
        {
            var log = Ui.Recorder("BROWSER");
            Ui.Run(f =>
            {
                // The log must appear within 5000 ms while the form stays open, and must then hold
                // exactly one address.
                Ui.Get<MenuItem>(f, "mnuHelpWeb").PerformClick();
                Assert.True(Ui.Until(() => File.Exists(log), 5000));
                Assert.True(f.Visible);
            });
            Assert.Equal(new[] { "http://www.product-site.example/?ref=EKTS" }, File.ReadAllLines(log));
        }

        [Fact]
        public void NewAndCloseKeepTheCircuitWhenItsSaveIsCancelled()
        {
            Ui.Run(f =>
            {
                var lamp = Ui.AddFromLibrary(f, T.Lamba);
                var save = Ui.Get<SaveFileDialog>(f, "saveFileDialog1");
                // A Yes to the save prompt followed by a cancelled file dialog must cancel New,
                // leaving the lamp in place and Changed set. Close is cancelled the same way, so
                // the form stays visible, and each attempt shows one message box.
                Ui.Answer = DialogResult.Yes;
                Ui.AnswerFileDialog(save, null);
                Ui.Get<MenuItem>(f, "mnuFileNew").PerformClick();
                Assert.Contains(lamp, f.pnlMain.Controls.Cast<Control>());
                Assert.True(f.Changed);
                Ui.AnswerFileDialog(save, null);
                f.Close();
                Assert.True(f.Visible);
                Assert.Equal(2, Ui.Boxes.Count);
            });
        }

        [Fact]
        public void OpenReadsBackTheCircuitThatSaveAsWrote()
        {
            // Fixed file in the temp folder, deleted before the run and after it.
            string file = Path.Combine(Path.GetTempPath(), "escs-test.esc");
            File.Delete(file);
            Ui.Run(f =>
            {
                var lamp = Ui.Add(f, T.Lamba, 100, 100);
                f.Connect(Ui.Add(f, T.GucR, 100, 20).oCPoint(0), lamp.oCPoint(0));
                Ui.AnswerFileDialog(Ui.Get<SaveFileDialog>(f, "saveFileDialog1"), file);
                Ui.Get<MenuItem>(f, "mnuFileSaveAs").PerformClick();
                // Save As clears Changed. Open then builds new element objects at the saved
                // places, with the wire again leading from the lamp to a GucR, and shows no
                // message box.
                Assert.False(f.Changed);
                Ui.AnswerFileDialog(Ui.Get<OpenFileDialog>(f, "openFileDialog1"), file);
                Ui.Get<MenuItem>(f, "mnuFileOpen").PerformClick();
                var opened = f.pnlMain.Controls.OfType<Elements>().Single(e => e.Type == T.Lamba);
                Assert.NotSame(lamp, opened);
                Assert.Equal(new Point(100, 100), opened.Location);
                Assert.Equal(T.GucR, ((Elements)((Line)opened.oCPoint(0).ConnectedParent).nextCPoint(opened.oCPoint(0).connectedPoint).ConnectedParent).Type);
                Assert.Empty(Ui.Boxes);
                File.Delete(file);
            });
        }

        [Fact]
        public void PrintCutsACircuitLargerThanAPageIntoPagesRowByRow()
        {
            Ui.Run(f =>
            {
                Ui.Add(f, T.Lamba, 700, 450);
                // A 500×400 page with a 400×300 printable area at (50, 50). PrintPage is called
                // until it reports no more pages, at most 100 times.
                var margin = new Rectangle(50, 50, 400, 300);
                var doc = Ui.Get<PrintDocument>(f, "printDocument1");
                Ui.Call(f, "printDocument1_BeginPrint", doc, new PrintEventArgs());
                var pages = new List<Bitmap>();
                PrintPageEventArgs e;
                do
                {
                    var page = new Bitmap(500, 400);
                    using (var g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        e = new PrintPageEventArgs(g, margin, new Rectangle(0, 0, 500, 400), null);
                        Ui.Call(f, "printDocument1_PrintPage", doc, e);
                    }
                    pages.Add(page);
                } while (e.HasMorePages && pages.Count < 100);
                Ui.Call(f, "printDocument1_EndPrint", doc, new PrintEventArgs());
                var area = f.pnlMain.DisplayRectangle.Size;
                // Pages tile the panel's display area row by row: columns = width / 400 + 1 and
                // rows = height / 300 + 1.
                int cols = area.Width / 400 + 1;
                Assert.Equal(cols * (area.Height / 300 + 1), pages.Count);
                // the lamp (x 700, y 450) stands on the second page of the second row, at its place there
                Func<Bitmap, int, int, int, int, bool> inked = (b, x0, y0, x1, y1) =>
                    Enumerable.Range(x0, x1 - x0).Any(x => Enumerable.Range(y0, y1 - y0).Any(y => b.GetPixel(x, y).ToArgb() != Color.White.ToArgb()));
                // The lamp at (700, 450) lies 300 past the first column's 400 and 150 past the
                // first row's 300. Only page cols + 1 (second row, second column, counting pages
                // from zero) has ink, and the ink sits at offset (300, 150) from the margin, in an
                // area large enough for the 21×40 lamp.
                Assert.Equal(new[] { cols + 1 }, Enumerable.Range(0, pages.Count).Where(i => inked(pages[i], 0, 0, 500, 400)));
                Assert.True(inked(pages[cols + 1], 50 + 300, 50 + 150, 50 + 325, 50 + 195));
            });
        }
    }
}
