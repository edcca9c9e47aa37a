using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class TestScriptDialog : Form
    {
        public static bool m_ReadOnlyMode;
        public bool m_CancelClose;

        public TestScriptDialog()
        {
            InitializeComponent();
        }

        public static void GetTestList(ref List<Test> testlist)
        {
            throw new NotImplementedException("Test scripts: the missing TestScriptDialog that opens, creates, edits and runs .TestScript files");
        }

        public static void GetTestPointList(string testname, ref List<TestPoint> testpointlist)
        {
            throw new NotImplementedException("Test scripts: the missing TestScriptDialog that opens, creates, edits and runs .TestScript files");
        }

        public static int SaveScriptFile()
        {
            throw new NotImplementedException("Test scripts: the missing TestScriptDialog that opens, creates, edits and runs .TestScript files");
        }

        public static int ReadTestScriptFile(string fpath, ref TestScriptFile testscriptfile)
        {
            throw new NotImplementedException("Test scripts: the missing TestScriptDialog that opens, creates, edits and runs .TestScript files");
        }

        public static int WriteTestScriptFile(string fpath, TestScriptFile testscriptfile)
        {
            throw new NotImplementedException("Test scripts: the missing TestScriptDialog that opens, creates, edits and runs .TestScript files");
        }
    }
}
