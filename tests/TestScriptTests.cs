using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Multi_View;
using Xunit;

namespace MultiView.Tests
{
    public class TestScriptTests : IDisposable
    {
        private readonly string m_Dir = Path.Combine(Path.GetTempPath(), "ts-" + Guid.NewGuid().ToString("N"));
        private TestScriptDialog m_Dialog;

        public TestScriptTests()
        {
            Directory.CreateDirectory(m_Dir);
        }

        public void Dispose()
        {
            Ui.Run(() =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f is TestScriptDialog || f is TestScriptEditorDialog || f is NewScriptDialog)
                        f.Close();
            });
            Directory.Delete(m_Dir, true);
        }

        private static object Call(object obj, string name, params object[] args)
        {
            return obj.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(obj, args);
        }

        private static T Ctl<T>(Form f, string name) where T : Control
        {
            return (T)f.Controls.Find(name, true)[0];
        }

        private string WriteScript(string name, TestScriptFile tsf)
        {
            string fpath = Path.Combine(m_Dir, name + ".TestScript");
            Assert.Equal(0, TestScriptDialog.WriteTestScriptFile(fpath, tsf));
            return fpath;
        }

        private void OpenDialog(string fpath)
        {
            Ui.Run(() =>
            {
                m_Dialog = new TestScriptDialog();
                m_Dialog.Show();
                Call(m_Dialog, "OpenScript", fpath);
            });
        }

        // Presses a button whose handler shows a modal dialog, and returns that dialog once open.
        private T OpenModal<T>(string button) where T : Form
        {
            Ui.Run(() => m_Dialog.BeginInvoke((Action)(() => Ctl<Button>(m_Dialog, button).PerformClick())));
            T dlg = null;
            Assert.True(Ui.WaitFor(() => (dlg = Application.OpenForms.OfType<T>().FirstOrDefault()) != null && dlg.Visible));
            return dlg;
        }

        private static TestScriptFile Read(string fpath)
        {
            TestScriptFile tsf = new TestScriptFile();
            Assert.Equal(0, TestScriptDialog.ReadTestScriptFile(fpath, ref tsf));
            return tsf;
        }

        [Fact]
        public void NewFromTemplateMakesScriptWithNewDescriptionAndRevision()
        {
            TestScriptFile template = new TestScriptFile();
            template.desc = "Template";
            template.rev = "1";
            Test t = new Test();
            t.name = "Transfer";
            t.testpointlist.Add(new TestPoint { name = "Open" });
            template.testlist.Add(t);
            string source = WriteScript("template", template);
            string dest = Path.Combine(m_Dir, "new.TestScript");
            OpenDialog(source);

            NewScriptDialog dlg = OpenModal<NewScriptDialog>("butNew");
            Ui.Run(() =>
            {
                Assert.Equal(source, dlg.m_SourceScriptPath);
                dlg.m_TestScriptFile = Read(source);
                dlg.m_DestScriptPath = dest;
                Ctl<TextBox>(dlg, "txtScriptDesc").Text = "Site B";
                Ctl<TextBox>(dlg, "txtScriptRev").Text = "2";
                Ctl<Button>(dlg, "butCreate").PerformClick();
            });

            Assert.True(Ui.WaitFor(() => Ctl<TextBox>(m_Dialog, "txtScriptPath").Text == dest));
            TestScriptFile made = Read(dest);
            Assert.Equal("Site B", made.desc);
            Assert.Equal("2", made.rev);
            Assert.Equal("Open", made.testlist.Single().testpointlist.Single().name);
            Ui.Run(() =>
            {
                Assert.Equal("Site B", Ctl<TextBox>(m_Dialog, "txtScriptDesc").Text);
                Assert.Equal("Transfer", Ctl<ListView>(m_Dialog, "listTests").Items[0].Text);
            });
        }

        [Fact]
        public void EditsAreSavedWhenTheEditorClosesAndReadBack()
        {
            string fpath = WriteScript("edit", new TestScriptFile());
            OpenDialog(fpath);

            TestScriptEditorDialog editor = OpenModal<TestScriptEditorDialog>("butEdit");
            Ui.Run(() =>
            {
                List<Test> testlist = new List<Test>();
                TestScriptDialog.GetTestList(ref testlist);
                foreach (string name in new[] { "Test 1", "Test 2" })
                {
                    Test t = new Test();
                    t.name = name;
                    t.testpointlist.Add(new TestPoint { name = "Point A", snapstart = true, snapend = true, enableLoadBank = true,
                        autocomplete = true, initialload = 20, initialloadtype = "%", initialloaddur = 5, testload = 40,
                        testloadtype = "KW", testloaddur = 10 });
                    testlist.Add(t);
                }
                Ctl<Button>(editor, "butOK").PerformClick();
            });
            Assert.True(Ui.WaitFor(() => !editor.Visible && Ctl<ListView>(m_Dialog, "listTests").Items.Count == 2));

            TestScriptFile saved = Read(fpath);
            Assert.Equal(new[] { "Test 1", "Test 2" }, saved.testlist.Select(t => t.name));
            TestPoint tp = saved.testlist[1].testpointlist.Single();
            Assert.True(tp.snapstart && tp.snapend && tp.enableLoadBank && tp.autocomplete);
            Assert.Equal(new object[] { 20, "%", 5, 40, "KW", 10 },
                new object[] { tp.initialload, tp.initialloadtype, tp.initialloaddur, tp.testload, tp.testloadtype, tp.testloaddur });

            Ui.Run(() => m_Dialog.Close());
            OpenDialog(fpath);
            Ui.Run(() => Assert.Equal("Point A", Ctl<ListView>(m_Dialog, "listTestPoints").Items[0].Text));
        }
    }
}
