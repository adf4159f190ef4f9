/*
 * Checks startup and window settings on the real form through Ui.Run. The first test checks that
 * the main and library windows are visible and the library tree's captions are right. The second
 * switches the language from the menu and back and checks the captions each way. The restart test
 * uses two Ui.Run calls, and the second passes keepConfig so the config file left by the first is
 * not deleted.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ESCS.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsMainWindowAndLoadedLibraryWithoutErrorBox()
        {
            Ui.Run(f =>
            {
                Assert.True(f.Visible);
                var lib = Ui.Get<frmLibrary>(f, "mFrmLibrary");
                Assert.True(lib.Visible);
                var tree = Ui.Get<TreeView>(lib, "treeLib");
                Assert.Equal(new[] { "Elements", "Motors", "Power supplyes" },
                    new[] { tree.Nodes[0].Text, tree.Nodes[1].Text, tree.Nodes[2].Text });
                // The first top-level node must list 15 element types.
                Assert.Equal(15, tree.Nodes[0].Nodes.Count);
                Assert.Empty(Ui.Boxes);
            });
        }

        [Fact]
        public void LanguageMenuSwitchesCaptionsToTurkishAndBack()
        {
            Ui.Run(f =>
            {
                var lang = Ui.Get<MenuItem>(f, "mnuWindowLang");
                Assert.Equal(new[] { "English", "Türkçe" }, new[] { lang.MenuItems[0].Text, lang.MenuItems[1].Text });
                var tree = Ui.Get<TreeView>(Ui.Get<frmLibrary>(f, "mFrmLibrary"), "treeLib");
                // Item 1 is the Türkçe entry; clicking it must change menu, tree and toolbar
                // tooltip texts.
                lang.MenuItems[1].PerformClick();
                Assert.Equal("Dosya", Ui.Get<MenuItem>(f, "mnuFile").Text);
                Assert.Equal("Elemanlar", tree.Nodes[0].Text);
                Assert.Equal("Çalıştır", Ui.Get<ToolBarButton>(f, "tbBtnRun").ToolTipText);
                Assert.True(lang.MenuItems[1].Checked);
                lang.MenuItems[0].PerformClick();
                Assert.Equal("File", Ui.Get<MenuItem>(f, "mnuFile").Text);
                Assert.Equal("Elements", tree.Nodes[0].Text);
            });
        }

        [Fact]
        public void WindowPlacesAndLanguageAreKeptAcrossRestart()
        {
            Ui.Run(f =>
            {
                f.Location = new Point(33, 44);
                Ui.Get<frmLibrary>(f, "mFrmLibrary").Location = new Point(500, 60);
                // Choosing Turkish here is what the second run expects to find as iLng 1.
                Ui.Get<MenuItem>(f, "mnuWindowLang").MenuItems[1].PerformClick();
            });
            Ui.Run(f =>
            {
                Assert.Equal(new Point(33, 44), f.Location);
                Assert.Equal(new Point(500, 60), Ui.Get<frmLibrary>(f, "mFrmLibrary").Location);
                Assert.Equal(1, f.iLng);
                Assert.Equal("Dosya", Ui.Get<MenuItem>(f, "mnuFile").Text);
            }, keepConfig: true);
        }
    }
}
