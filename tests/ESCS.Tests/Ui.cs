using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ESCS.Tests
{
    /// <summary>
    /// Runs a test body on its own STA thread against a real frmMain, the way the program starts it,
    /// and closes (and records) every message box the program opens meanwhile.
    /// </summary>
    static class Ui
    {
        /// <summary>
        /// Test parallelization is turned off, so one list and one Answer can serve every test.
        /// </summary>
        public static List<string> Boxes = new List<string>();
        /// <summary>The button the message boxes are answered with; None closes them.</summary>
        public static DialogResult Answer;
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static string Config => Path.Combine(Application.StartupPath, "escs.cfg");

        public static void Run(Action<frmMain> body, bool keepConfig = false)
        {
            Exception err = null;
            var t = new Thread(() =>
            {
                frmMain f = null;
                // A WinForms timer ticks on this thread, even inside a modal message box's own
                // loop, so it can close boxes that would otherwise block the test.
                var closer = new System.Windows.Forms.Timer { Interval = 50 };
                closer.Tick += (s, e) => CloseBoxes();
                try
                {
                    Boxes.Clear();
                    Answer = DialogResult.None;
                    // Application.StartupPath is the test host's folder, not the folder frmMain's
                    // assembly sits in. The file is copied there before the form is built.
                    File.Copy(Path.Combine(Path.GetDirectoryName(new Uri(typeof(frmMain).Assembly.CodeBase).LocalPath), "ulng.txt"),
                        Path.Combine(Application.StartupPath, "ulng.txt"), true);
                    // Starts from default window places and language, unless the test checks what
                    // a previous run kept.
                    if (!keepConfig) File.Delete(Config);
                    closer.Start();
                    f = new frmMain();
                    f.Show();
                    // Lets the form and its library window finish showing before the body runs.
                    Pump(200);
                    body(f);
                }
                catch (Exception e) { err = e; }
                finally
                {
                    if (f != null) { f.bChanged = false; f.Close(); }
                    // Disposes every form left open, the library window included, so none carries
                    // into the next test's thread.
                    foreach (Form o in Application.OpenForms.Cast<Form>().ToArray()) o.Dispose();
                    closer.Dispose();
                }
            });
            // WinForms needs an STA thread.
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            // Rethrows on the test thread and keeps the original stack.
            if (err != null) ExceptionDispatchInfo.Capture(err).Throw();
        }

        static void CloseBoxes()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                if (f.GetType().Name == "MessageBoxForm")
                {
                    // Reads the box text from a private field, so this depends on that type's
                    // field name.
                    Boxes.Add((string)f.GetType().GetField("msgbox_text", All).GetValue(f));
                    // None closes the box. Any other answer sets DialogResult, which ends the
                    // modal box with that answer.
                    if (Answer == DialogResult.None) f.Close();
                    else f.DialogResult = Answer;
                }
        }

        public static void Pump(int ms)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(5); }
        }

        /// <summary>Pumps the message loop until the condition holds or the time runs out.</summary>
        public static bool Until(Func<bool> cond, int ms = 3000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            while (!cond() && DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(5); }
            // Checks once more, so a condition that turns true on the last pump still counts.
            return cond();
        }

        /// <summary>Points the environment variable at a script that writes down the arguments it is started with; returns the file it writes.</summary>
        public static string Recorder(string variable)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "escs-" + variable)).FullName;
            string script = Path.Combine(dir, "record"), log = Path.Combine(dir, "log");
            // Cleared first, so the log holds only the calls made after this.
            File.Delete(log);
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" >> '" + log + "'\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            Environment.SetEnvironmentVariable(variable, script);
            return log;
        }

        /// <summary>Answers the file dialog the next time it shows: picks the file, or cancels where it is null.</summary>
        public static void AnswerFileDialog(FileDialog d, string file)
        {
            Func<string, object> field = name => typeof(FileDialog).GetField(name, All).GetValue(d);
            var t = new System.Windows.Forms.Timer { Interval = 50 };
            t.Tick += (s, e) =>
            {
                // Waits until the dialog is on screen. Disposing the timer then makes it answer
                // only once.
                if (!((Form)field("form")).Visible) return;
                t.Dispose();
                ((ComboBox)field("fileNameComboBox")).Text = file;
                ((Button)field(file == null ? "cancelButton" : "openSaveButton")).PerformClick();
            };
            t.Start();
        }

        public static object Call(object o, string name, params object[] args)
        {
            // Takes the first method with that name and argument count whose parameters accept the
            // arguments. A null argument matches any parameter.
            var m = o.GetType().GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length
                && x.GetParameters().Zip(args, (p, a) => a == null || p.ParameterType.IsInstanceOfType(a)).All(b => b));
            try { return m.Invoke(o, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        public static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, All).GetValue(o);

        public static void Mouse(Control c, string on, int x = 5, int y = 5) =>
            Call(c, "On" + on, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));

        public static void Toolbar(frmMain f, string button) =>
            Call(f, "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs(Get<ToolBarButton>(f, button)));

        /// <summary>Adds an element as the library does, then puts it at (x, y).</summary>
        public static Elements Add(frmMain f, Elements.ElementType type, int x, int y, string name = null)
        {
            var e = new Elements(type);
            f.pnlMainAdd(e);
            // Elements_Move takes an offset, not a position. For example, Left 10 and x 100 give
            // an offset of 90, which puts Left at 100.
            e.Elements_Move(new Point(x - e.Left, y - e.Top));
            if (name != null) e.label1.Text = name;
            return e;
        }

        /// <summary>Adds an element as a user does: picks its type in the library's tree and double-clicks it.</summary>
        public static Elements AddFromLibrary(frmMain f, Elements.ElementType type)
        {
            var lib = Get<frmLibrary>(f, "mFrmLibrary");
            var tree = Get<TreeView>(lib, "treeLib");
            tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().First(n => n.Tag.Equals(type));
            Assert.Equal(type, Get<Elements>(lib, "libElement").Type);
            Call(lib, "libElement_DoubleClick", null, EventArgs.Empty);
            // Expects this to be the only element of that type on the panel.
            return f.pnlMain.Controls.OfType<Elements>().Single(e => e.Type == type);
        }

        /// <summary>Links a contact to its relay the way a user does: its label's combo box.</summary>
        public static void Link(frmMain f, Elements contact, Elements relay)
        {
            Call(f, "label1_DoubleClick", contact.label1, EventArgs.Empty);
            // Enter runs before the selection. SelectedItem only takes a value the combo's items
            // already hold; otherwise nothing is selected.
            Call(f, "comboBox1_Enter", null, EventArgs.Empty);
            Get<ComboBox>(f, "comboBox1").SelectedItem = relay.label1.Text;
            Call(f, "comboBox1_Validated", null, EventArgs.Empty);
        }

        /// <summary>Wires cp to the middle of the wire that ends at terminal 'at', through a new junction dot.</summary>
        public static void Tap(frmMain f, CPoint cp, CPoint at)
        {
            // 'at' must already be wired. For example, a wire from (100, 40) to (100, 80) is
            // tapped at (100, 60).
            var l = (Line)at.ConnectedParent;
            f.ConnectToLine(l, new Point((l.StartPoint.X + l.EndPoint.X) / 2, (l.StartPoint.Y + l.EndPoint.Y) / 2), cp);
        }

        /// <summary>Wires the elements top to bottom, each one's last terminal to the next one's first.</summary>
        public static void Chain(frmMain f, params Elements[] els)
        {
            // With fewer than two elements nothing is wired.
            for (int i = 1; i < els.Length; i++)
                f.Connect(els[i - 1].oCPoint(els[i - 1].mCPointLength() - 1), els[i].oCPoint(0));
        }
    }
}
