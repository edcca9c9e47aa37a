/*
 * Edits the tests of a test script and the ordered test points inside each, through two
 * owner-drawn ListViews and a parameter panel for the selected point. Every change is made
 * directly on the lists that TestScriptDialog.GetTestList and GetTestPointList hand back. The
 * ListViews are then rebuilt from those lists, so list order and item order must match index for
 * index. Adding takes two steps: a blank entry goes into both the data and the ListView and an
 * in-place edit starts, then the AfterLabelEdit handler names it or removes it. The m_ListTestInit
 * and m_ListTestPointsInit flags mute selection handlers while code moves the selection, and the
 * m_Default fields carry the last shown point's settings into the next point added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Multi_View
{
    public partial class TestScriptEditorDialog : Form
    {
        private int m_DragIdx;
        private int m_DropIdx;
        private Rectangle m_DragRec;
        /// <summary>
        /// While true, listTests_SelectedIndexChanged returns at once, so selections made by code
        /// do not reload the test points or the parameter panel.
        /// </summary>
        private bool m_ListTestInit;
        /// <summary>
        /// While true, listTestPoints_SelectedIndexChanged returns at once; only the point up and
        /// down handlers set it, around their interim selection.
        /// </summary>
        private bool m_ListTestPointsInit;
        /// <summary>
        /// The m_Default fields start with these values. UpdateScriptParams overwrites them with
        /// each point it shows, and some check handlers overwrite them too. butAddTestPoint_Click
        /// copies them into each new point.
        /// </summary>
        private bool m_DefaultEnableLoadBank = false;
        /// <summary>
        /// This starting value lies inside the 10 to 20000 cycle range that txtWaveDur_Leave
        /// accepts.
        /// </summary>
        private int m_DefaultWaveDur = 240;
        private bool m_DefaultSnapStart = false;
        private bool m_DefaultSnapComp = false;
        private bool m_DefaultWaveform = false;
        private bool m_DefaultAutoComplete = true;
        private int m_DefaultSettle;
        private int m_DefaultDuration;
        /// <summary>
        /// An empty type string means no type has been recorded yet; butAddTestPoint_Click then
        /// falls back to "%" for the initial load.
        /// </summary>
        private string m_DefaultInitalType = "";
        private string m_DefaultTestLoadType = "";
        private string m_OrigTest = "";
        private string m_OrigTestPoint = "";
        /// <summary>
        /// Set while a test created by butAddTest_Click is being named, so that
        /// listTests_AfterLabelEdit removes the blank placeholder instead of leaving it when the
        /// name is cancelled, blank or already taken.
        /// </summary>
        private bool m_TestAddMode;
        /// <summary>
        /// Set while a point created by butAddTestPoint_Click is being named, so that
        /// listTestPoints_AfterLabelEdit removes the placeholder point on a cancelled, blank or
        /// duplicate name.
        /// </summary>
        private bool m_AddMode;

        public TestScriptEditorDialog()
        {
            InitializeComponent();

            // RefreshTestsListBox selects the first test under the mute flag, and
            // RefreshTestPointsListBox then reads that selection. Its own selection of the first
            // point is not muted, so it loads the parameter panel.
            RefreshTestsListBox();
            RefreshTestPointsListBox();

            // Tell ListView not to add a Horizontal scroll bar, so the Text is all there.
            // Setting width too wide causes a Horizontal scroll bar to appear.
            listTests.Columns.Add("", listTests.Width - 4);
            listTestPoints.Columns.Add("", listTestPoints.Width - 4);
            butTestUp.Text = "⯅";
            butTestDown.Text = "⯆";
            butTestPointUp.Text = "⯅";
            butTestPointDown.Text = "⯆";
            // Disable buttons if the Test Script file is read-only.
            butAddTest.Enabled              = !TestScriptDialog.m_ReadOnlyMode;
            butRenameTest.Enabled           = !TestScriptDialog.m_ReadOnlyMode;
            butRemoveTest.Enabled           = !TestScriptDialog.m_ReadOnlyMode;
            butAddTestPoint.Enabled         = !TestScriptDialog.m_ReadOnlyMode;
            butRenameTestPoint.Enabled      = !TestScriptDialog.m_ReadOnlyMode;
            butRemoveTestPoint.Enabled      = !TestScriptDialog.m_ReadOnlyMode;
            // Disabling the group disables every parameter control inside it; the Copy button and
            // the four ordering arrows are not in this set.
            grpParams.Enabled               = !TestScriptDialog.m_ReadOnlyMode;

            DrawForm();
        }

        /// <summary>
        /// Scans the shared test list and returns the first index whose name matches exactly, case
        /// included, or -1 when no test has that name.
        /// </summary>
        private int GetTestIdxFromName(string name)
        {
            List<Test> testlist = new List<Test>();

            TestScriptDialog.GetTestList(ref testlist);
            for (int i = 0; i < testlist.Count; i++)
                if (testlist[i].name == name)
                    return i;

            return -1;
        }

        /// <summary>
        /// Loads the parameter panel from the selected test point, or clears and disables it when
        /// no test or no point is selected. It also copies every shown value except the two load
        /// amounts into the m_Default fields, so the next added point starts like the last one
        /// viewed.
        /// </summary>
        private void UpdateScriptParams()
        {
            List<TestPoint> testpointlist;
            int testidx = -1;
            int tpidx = -1;
            string testname = "";
            List<Test> testlist;

            if (listTests.SelectedItems.Count > 0)
            {
                testlist = new List<Test>();
                TestScriptDialog.GetTestList(ref testlist);
                testname = listTests.SelectedItems[0].Text;
                testidx = GetTestIdxFromName(testname);
                // The ListView is out of step with the data when the selected name is not found or
                // the item and test counts differ. Rebuilding from the data and taking the
                // selected index gives testidx a real test again.
                if (testidx < 0 || listTests.Items.Count != testlist.Count || testname != testlist[testidx].name)
                {
                    // something wrong, so refresh it
                    RefreshTestsListBox();
                    if (listTests.SelectedIndices.Count > 0)
                        testidx = listTests.SelectedIndices[0];
                }
                // A point index is taken only when a test was resolved; otherwise tpidx stays -1
                // and the panel is cleared below.
                if (testidx >= 0)
                    if (listTestPoints.SelectedIndices.Count > 0)
                        tpidx = listTestPoints.SelectedIndices[0];
            }

            // If chkEnableLBControl was checked, clearing it below raises its handler, which
            // resets m_DefaultEnableLoadBank to false and calls this method again. The second pass
            // finds the box already clear, so no further event is raised.
            if (tpidx < 0)
            {
                chkSnapStart.Enabled            = false;
                chkSnapStart.Checked            = false;
                chkSnapComplete.Enabled         = false;
                chkSnapComplete.Checked         = false;
                chkWaveform.Enabled             = false;
                chkWaveform.Checked             = false;
                txtWaveDur.Enabled              = false;
                txtWaveDur.Text                 = "";

                grpLoadBank.Enabled             = false;
                chkEnableLBControl.Checked      = false;
                chkAutoComplete.Checked         = false;
                edInitialLoad.Text              = "";
                cmbInitialLoadType.Text         = "";
                edSettleTime.Text               = "";
                edTestLoad.Text                 = "";
                cmbTestLoadType.Text            = "";
                edTestDuration.Text             = "";

                return;
            }

            // Get the test points for this test
            testpointlist = new List<TestPoint>();

            // Indexing by tpidx assumes listTestPoints lists this test's points in the same order,
            // which RefreshTestPointsListBox keeps by building its items from this list.
            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            chkSnapStart.Enabled = true;
            // Assigning Checked raises chkSnapStart_CheckedChanged only when the state changes.
            // That handler writes the same value back to this point, so loading the panel leaves
            // the data as it was.
            m_DefaultSnapStart = chkSnapStart.Checked = testpointlist[tpidx].snapstart;
            chkSnapComplete.Enabled = true;
            m_DefaultSnapComp = chkSnapComplete.Checked = testpointlist[tpidx].snapend;
            chkWaveform.Enabled = true;
            m_DefaultWaveform = chkWaveform.Checked = testpointlist[tpidx].waveform;
            // The cycle-count box is usable only while waveform capture is ticked.
            txtWaveDur.Enabled = chkWaveform.Checked;
            m_DefaultWaveDur = testpointlist[tpidx].wavedur;
            txtWaveDur.Text = testpointlist[tpidx].wavedur.ToString();

            grpLoadBank.Enabled = true;
            m_DefaultEnableLoadBank = chkEnableLBControl.Checked = testpointlist[tpidx].enableLoadBank;
            // The group is enabled so that Enable can always be ticked, but every load bank field
            // below follows the Enable box.
            bool enableLB = chkEnableLBControl.Checked;
            chkAutoComplete.Enabled = enableLB;
            m_DefaultAutoComplete = chkAutoComplete.Checked = testpointlist[tpidx].autocomplete;
            // The loads and durations are shown with format "0", a whole number without decimal
            // places.
            edInitialLoad.Text = testpointlist[tpidx].initialload.ToString("0");
            edInitialLoad.Enabled = enableLB;
            m_DefaultInitalType = testpointlist[tpidx].initialloadtype;
            // Setting Text on a drop-down-list combo selects the matching item, which raises
            // cmbInitialLoadType_SelectedIndexChanged and writes the same text back to the point.
            cmbInitialLoadType.Text = testpointlist[tpidx].initialloadtype;
            cmbInitialLoadType.Enabled = enableLB;
            m_DefaultSettle = testpointlist[tpidx].initialloaddur;
            edSettleTime.Text = testpointlist[tpidx].initialloaddur.ToString("0");
            edSettleTime.Enabled = enableLB;
            edTestLoad.Text = testpointlist[tpidx].testload.ToString("0");
            edTestLoad.Enabled = enableLB;
            m_DefaultTestLoadType = testpointlist[tpidx].testloadtype;
            cmbTestLoadType.Text = testpointlist[tpidx].testloadtype;
            cmbTestLoadType.Enabled = enableLB;
            m_DefaultDuration = testpointlist[tpidx].testloaddur;
            edTestDuration.Text = testpointlist[tpidx].testloaddur.ToString("0");
            edTestDuration.Enabled = enableLB;
        }

        private void DrawForm()
        {
        }

        /// <summary>
        /// Rebuilds listTests from the shared test list and keeps the selection at the same index,
        /// clamped to the last item; with no earlier selection it selects the first item. For
        /// example, with index 2 selected and the list shrunk to two tests, item 1 ends up
        /// selected.
        /// </summary>
        private void RefreshTestsListBox()
        {
            List<Test> testlist;
            int selidx = -1;

            if (listTests.SelectedIndices.Count > 0)
                selidx = listTests.SelectedIndices[0];
            testlist = new List<Test>();
            TestScriptDialog.GetTestList(ref testlist);
            listTests.Items.Clear();
            for (int i = 0; i < testlist.Count; i++)
                listTests.Items.Add(testlist[i].name);
            // This mutes listTests_SelectedIndexChanged for the reselection, so callers that need
            // the points list to follow must call RefreshTestPointsListBox themselves, as the
            // remove and copy handlers do.
            m_ListTestInit = true;
            if (listTests.Items.Count > 0)
            {
                if (selidx >= 0)
                {
                    if (selidx >= listTests.Items.Count)
                        selidx = listTests.Items.Count - 1;
                    listTests.Items[selidx].Selected = true;
                }
                else
                    if (listTests.Items.Count > 0)
                    listTests.Items[0].Selected = true;
            }
            m_ListTestInit = false;
        }

        /// <summary>
        /// Inserts a reset, unnamed Test right after the selected test, or at the end when none is
        /// selected. It inserts at the same index in the data list and in listTests, then opens the
        /// in-place editor; for example, with test 1 selected the new test goes to index 2.
        /// </summary>
        private void butAddTest_Click(object sender, EventArgs e)
        {
            int idx = 0;
            List<Test> testlist;
            Test t;

            if (listTests.SelectedItems.Count > 0)
                idx = listTests.SelectedItems[0].Index + 1;
            else
                idx = listTests.Items.Count;

            testlist = new List<Test>();
            TestScriptDialog.GetTestList(ref testlist);
            t = new Test();
            t.Reset();
            t.name = "";
            testlist.Insert(idx, t);
            // This is set before BeginEdit so that listTests_AfterLabelEdit treats the entry as a
            // placeholder.
            m_TestAddMode = true;
            listTests.Items.Insert(idx, "").BeginEdit();
        }

        /// <summary>
        /// Removes the test at idx, with all its points, from the shared list only; idx must be a
        /// valid index, and callers rebuild the ListViews afterwards.
        /// </summary>
        private void RemoveTest(int idx)
        {
            List<Test> testlist;

            testlist = new List<Test>();
            TestScriptDialog.GetTestList(ref testlist);
            testlist.RemoveAt(idx);
        }

        /// <summary>
        /// The copy is inserted directly below its source as "Copy of &lt;name&gt;" ("Copy of Copy of
        /// &lt;name&gt;" and so on while that name is taken), with each test point built through the
        /// TestPoint copy constructor.
        /// </summary>
        private void CopyTest(int idx)
        {
            List<Test> testlist;
            Test newtestobj;
            TestPoint newtestpointobj;

            testlist = new List<Test>();
            TestScriptDialog.GetTestList(ref testlist);
            newtestobj = new Test();
            newtestobj.name = "Copy of " + testlist[idx].name;
            // Test names are the lookup key, so a name already in the list gets one more prefix.
            while (testlist.Exists(t => t.name == newtestobj.name))
                newtestobj.name = "Copy of " + newtestobj.name;
            foreach (TestPoint tp in testlist[idx].testpointlist)
            {
                newtestpointobj = new TestPoint(tp);
                newtestobj.testpointlist.Add(newtestpointobj);
            }
            // When the last test is copied, idx+1 equals Count, which List.Insert accepts as an
            // append.
            testlist.Insert(idx+1, newtestobj);
        }

        /// <summary>
        /// Asks for confirmation, removes the selected test and rebuilds both lists. The file is
        /// written only when the form closes.
        /// </summary>
        private void butRemoveTest_Click(object sender, EventArgs e)
        {
            int idx;

            if (listTests.SelectedIndices.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please Select a Test to Remove from the Tests list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show("This will delete this Test and all its\nTest Points. Continue?", "Delete Test?",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            idx = listTests.SelectedIndices[0];
            RemoveTest(idx);
            RefreshTestsListBox();
            RefreshTestPointsListBox();
            DrawForm();
        }

        /// <summary>
        /// After the copy, RefreshTestsListBox keeps the selection on the source test at idx, not
        /// on the copy inserted below it.
        /// </summary>
        private void butCopyTest_Click(object sender, EventArgs e)
        {
            int idx;

            if (listTests.SelectedIndices.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please Select a Test to Copy from the Tests list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show("This will create a Copy of the selected Test\nand its Test Points. Continue?", "Copy Test?",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;

            idx = listTests.SelectedIndices[0];
            CopyTest(idx);
            RefreshTestsListBox();
            RefreshTestPointsListBox();
            DrawForm();
        }

        /// <summary>
        /// This only opens the in-place editor; listTests_AfterLabelEdit validates and applies the
        /// new name.
        /// </summary>
        private void butRenameTest_Click(object sender, EventArgs e)
        {
            if (listTests.SelectedItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please Select a Test to Rename from the Tests list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            listTests.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// Ignores selections made while m_ListTestInit is set. Otherwise it shows the points of
        /// the newly selected test and reloads the panel for the point selected there.
        /// </summary>
        private void listTests_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_ListTestInit)
                return;
            RefreshTestPointsListBox();
            UpdateScriptParams();
            DrawForm();
        }

        /// <summary>
        /// Swaps the selected test with the one above it in the shared list, then rebuilds
        /// listTests. The selection is first moved to pos-1 under m_ListTestInit so the rebuild
        /// reselects the moved test; for example, a test at index 3 ends selected at index 2. At
        /// index 0 nothing moves.
        /// </summary>
        private void butTestUp_Click(object sender, EventArgs e)
        {
            int pos;
            List<Test> testlist;
            Test t;

            if (listTests.SelectedIndices.Count == 0)
                return;
            testlist = new List<Test>();
            TestScriptDialog.GetTestList(ref testlist);
            pos = listTests.SelectedIndices[0];
            if (pos > 0)
            {
                m_ListTestInit = true;
                t = testlist[pos];
                testlist.RemoveAt(pos);
                testlist.Insert(pos-1, t);
                listTests.Items[pos-1].Selected = true;
                m_ListTestInit = false;
            }
            RefreshTestsListBox();
            DrawForm();
        }

        /// <summary>
        /// Works like butTestUp_Click in the other direction; the last test stays where it is.
        /// </summary>
        private void butTestDown_Click(object sender, EventArgs e)
        {
            int pos;
            List<Test> testlist;
            Test t;

            if (listTests.SelectedIndices.Count == 0)
                return;
            testlist = new List<Test>();
            TestScriptDialog.GetTestList(ref testlist);
            pos = listTests.SelectedIndices[0];
            if (pos < listTests.Items.Count - 1)
            {
                m_ListTestInit = true;
                t = testlist[pos];
                testlist.RemoveAt(pos);
                testlist.Insert(pos+1, t);
                listTests.Items[pos + 1].Selected = true;
                m_ListTestInit = false;
            }
            RefreshTestsListBox();
            DrawForm();
        }

        /// <summary>
        /// Ctrl+C with no other modifier copies the selected test's name to the clipboard;
        /// Ctrl+Shift+C does not match the exact modifier test.
        /// </summary>
        private void listTests_KeyDown(object sender, KeyEventArgs e)
        {
            if (listTests.SelectedItems.Count == 0)
                return;
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C)
            {
                Clipboard.SetText(listTests.SelectedItems[0].Text);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Validates the edited name and applies it to the test at e.Item. A cancelled edit (Label
        /// null), a blank name or a name used by another test is rejected; a rename then keeps the
        /// old name, and an add deletes the placeholder test. The edit itself is always cancelled
        /// and the list rebuilt from the data, so the ListView shows only stored names.
        /// </summary>
        private void listTests_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            List<Test> testlist;
            bool remove = false;
            string nm = "";
            int item;

            testlist = new List<Test>();
            TestScriptDialog.GetTestList(ref testlist);
            if (e.Label == null)
            {
                e.CancelEdit = true;
                if (!m_TestAddMode)
                    return;
                // Remove the Add entry
                remove = true;
            }
            else
            {
                // If no name given, Cancel, prompt and (if not adding) exit
                nm = e.Label.Trim();
                // Surrounding spaces are trimmed first, so "  Test 1 " is stored as "Test 1" and a
                // name made only of spaces counts as blank.
                if (nm == "")
                {
                    e.CancelEdit = true;
                    System.Windows.Forms.MessageBox.Show("Please enter a non-blank Test name.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (!m_TestAddMode)
                        return;
                    remove = true;
                }
                else
                {
                    // Skipping i == e.Item lets a test keep its own name on rename. In add mode
                    // the placeholder's name is empty, so it never matches a trimmed, non-blank
                    // name.
                    for (int i = 0; i < testlist.Count; i++)
                        if (testlist[i].name == nm && i != e.Item)
                        {
                            e.CancelEdit = true;
                            System.Windows.Forms.MessageBox.Show("This Test name is already in the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            if (!m_TestAddMode)
                                return;
                            remove = true;
                        }
                }
            }
            // This point is reached with a valid name or with any failure during an add. Clearing
            // the flag here means the next edit is treated as a rename.
            m_TestAddMode = false;
            item = e.Item;
            e.CancelEdit = true;
            if (remove)
                RemoveTest(item);
            else
                testlist[item].name = nm;
            // The rebuild keeps the selection by index, so a renamed or newly added test stays
            // selected.
            RefreshTestsListBox();
            RefreshTestPointsListBox();
        }

        private void listTests_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (listTests.SelectedItems.Count > 0)
                m_OrigTest = listTests.SelectedItems[0].Text;
        }

        private void listTests_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // A colour is set only when it changes: setting it redraws the item under Mono.
            if (e.Item.Selected && e.Item.BackColor != SystemColors.Highlight)
            {
                e.Item.ForeColor = SystemColors.HighlightText;
                e.Item.BackColor = SystemColors.Highlight;
            }
            else if (!e.Item.Selected && e.Item.BackColor != listTestPoints.BackColor)
            {
                e.Item.ForeColor = listTestPoints.ForeColor;
                e.Item.BackColor = listTestPoints.BackColor;
            }
            // OwnerDraw is on, so the item is painted only by these two calls, using the colours
            // set above.
            e.DrawBackground();
            e.DrawText();
        }

        /// <summary>
        /// Selects the row whose vertical span contains the click, judging by Y alone, so a click
        /// to the right of an item's text still selects that row.
        /// </summary>
        private void listTests_MouseClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < listTests.Items.Count; i++)
            {
                Rectangle rec = listTests.GetItemRect(i);
                int loc = e.Location.Y;
                if (loc >= rec.Top && loc < rec.Bottom)
                {
                    listTests.Items[i].Selected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same row test as a single click, then opens the in-place editor, so a
        /// double-click starts a rename.
        /// </summary>
        private void listTests_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < listTests.Items.Count; i++)
            {
                Rectangle rec = listTests.GetItemRect(i);
                int loc = e.Location.Y;
                if (loc >= rec.Top && loc < rec.Bottom)
                {
                    listTests.Items[i].Selected = true;
                    listTests.Items[i].BeginEdit();
                    return;
                }
            }
        }

        /// <summary>
        /// Rebuilds listTestPoints from the points of the selected test, or clears it when no test
        /// is selected. It keeps the selected index, clamped to the last item, or selects the first
        /// item. The index carries over even when the selected test has changed, so after switching
        /// tests the point at the same position is selected.
        /// </summary>
        private void RefreshTestPointsListBox()
        {
            int tpidx = -1;
            string testname;

            if (listTests.SelectedItems.Count == 0)
            {
                listTestPoints.Items.Clear();
                return;
            }
            testname = listTests.SelectedItems[0].Text;

            if (listTestPoints.SelectedIndices.Count > 0)
                tpidx = listTestPoints.SelectedIndices[0];
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            listTestPoints.Items.Clear();
            for (int i = 0; i < testpointlist.Count; i++)
                listTestPoints.Items.Add(testpointlist[i].name);
            if (listTestPoints.Items.Count > 0)
            {
                if (tpidx >= 0)
                {
                    if (tpidx >= listTestPoints.Items.Count)
                        tpidx = listTestPoints.Items.Count - 1;
                    // No flag mutes this selection, so it raises
                    // listTestPoints_SelectedIndexChanged, which is how the parameter panel
                    // follows a new test or a rebuilt list.
                    listTestPoints.Items[tpidx].Selected = true;
                }
                else
                    if (listTestPoints.Items.Count > 0)
                        listTestPoints.Items[0].Selected = true;
            }
            m_ListTestPointsInit = false;
        }

        /// <summary>
        /// Inserts a new, unnamed point after the selected point, or at the end, into the selected
        /// test's list and into listTestPoints at the same index, then opens the name editor.
        /// Nothing happens without a selected test.
        /// </summary>
        private void butAddTestPoint_Click(object sender, EventArgs e)
        {
            int idx = 0;
            string testname;

            if (listTests.SelectedItems.Count == 0)
                return;
            if (listTestPoints.SelectedItems.Count > 0)
                idx = listTestPoints.SelectedItems[0].Index + 1;
            else
                idx = listTestPoints.Items.Count;

            testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            TestPoint tp = new TestPoint();
            tp.Reset();
            // The new point takes its flags, wave cycles, durations and unit types from the
            // m_Default fields, that is, from the last point shown or the last box changed; the
            // two load amounts are not set here.
            tp.enableLoadBank = m_DefaultEnableLoadBank;
            tp.autocomplete = m_DefaultAutoComplete;
            tp.name = "";
            tp.wavedur = m_DefaultWaveDur;
            tp.snapstart = m_DefaultSnapStart;
            tp.snapend = m_DefaultSnapComp;
            tp.waveform = m_DefaultWaveform;
            tp.initialloaddur = m_DefaultSettle;
            if (m_DefaultInitalType != "")
                tp.initialloadtype = m_DefaultInitalType;
            else
                tp.initialloadtype = "%";
            tp.testloaddur = m_DefaultDuration;
            if (m_DefaultTestLoadType != "")
                tp.testloadtype = m_DefaultTestLoadType;
            else
                tp.testloadtype = "";
            testpointlist.Insert(idx, tp);
            // This is set before BeginEdit so that listTestPoints_AfterLabelEdit removes the
            // placeholder if naming fails.
            m_AddMode = true;
            listTestPoints.Items.Insert(idx, "").BeginEdit();
        }

        /// <summary>
        /// Removes point idx from the selected test's list; it requires a selected test and a valid
        /// index.
        /// </summary>
        private void RemoveTestPoint(int idx)
        {
            string testname;

            testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            testpointlist.RemoveAt(idx);
        }

        /// <summary>
        /// Deletes the selected point after confirmation, rebuilds the list and writes the script
        /// file at once.
        /// </summary>
        private void butRemoveTestPoint_Click(object sender, EventArgs e)
        {
            string testname;
            List<TestPoint> testpointlist;

            if (listTests.SelectedItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please Select a Test from the Tests list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (listTestPoints.SelectedItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please Select a Test Point to Remove from the Test Points list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (MessageBox.Show("This will delete this Test Point. Continue?", "Delete Test Point?",
                MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.Cancel)
                return;
            if (listTests.SelectedItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please select a Test from the Tests List.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            testname = listTests.SelectedItems[0].Text;
            testpointlist = new List<TestPoint>();
            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            // Removing by index relies on listTestPoints listing the points in data order.
            testpointlist.RemoveAt(listTestPoints.SelectedIndices[0]);
            RefreshTestPointsListBox();
            TestScriptDialog.SaveScriptFile();
        }

        /// <summary>
        /// This only opens the editor; listTestPoints_AfterLabelEdit checks and stores the name.
        /// </summary>
        private void butRenameTestPoint_Click(object sender, EventArgs e)
        {
            if (listTests.SelectedItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Please Select a Test from the Tests list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (listTestPoints.SelectedItems.Count == 0)
            {
                System.Windows.Forms.MessageBox.Show("Plese Select a Test Point to Rename from the Test Points list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            listTestPoints.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// Muted while m_ListTestPointsInit is set; otherwise it reloads the parameter panel for
        /// the newly selected point.
        /// </summary>
        private void listTestPoints_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_ListTestPointsInit)
                return;
            UpdateScriptParams();
            DrawForm();
        }

        /// <summary>
        /// Returns true when any point other than index self has exactly the name tpname. For
        /// example, in [A, B] renaming index 0 to "B" is a duplicate but renaming it to "A" is not;
        /// passing -1 checks every point.
        /// </summary>
        private bool TestForDuplicate(List<TestPoint> testpointlist, string tpname, int self)
        {
            for (int i = 0; i < testpointlist.Count; i++)
                if (testpointlist[i].name == tpname && i != self)
                    return true;

            return false;
        }

        /// <summary>
        /// Works like listTests_AfterLabelEdit for the points of the selected test. The edit is
        /// always cancelled and a valid trimmed name is stored on the point at e.Item. A cancelled,
        /// blank or duplicate name either keeps the old name or, when adding, removes the
        /// placeholder point.
        /// </summary>
        private void listTestPoints_AfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            List<TestPoint> testpointlist;
            bool remove = false;
            string nm = "";
            int item;
            string testname;

            // Every path into this editor needs an item in listTestPoints, and items exist only
            // while a test is selected.
            testname = listTests.SelectedItems[0].Text;

            testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            if (e.Label == null)
            {
                e.CancelEdit = true;
                if (!m_AddMode)
                    return;
                // Remove the Add entry
                remove = true;
            }
            else
            {
                // If no name given, Cancel, prompt and (if not adding) exit
                nm = e.Label.Trim();
                if (nm == "")
                {
                    e.CancelEdit = true;
                    System.Windows.Forms.MessageBox.Show("Please enter a non-blank Test Point name.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (!m_AddMode)
                        return;
                    remove = true;
                }
                else
                    if (TestForDuplicate(testpointlist, nm, e.Item))
                {
                    e.CancelEdit = true;
                    System.Windows.Forms.MessageBox.Show("This Test Point name is already in the list.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    if (!m_AddMode)
                        return;
                    remove = true;
                }
            }
            m_AddMode = false;
            e.CancelEdit = true;
            item = e.Item;
            if (remove)
                RemoveTestPoint(item);
            else
                testpointlist[item].name = nm;
            // The rebuild keeps the same index selected and raises a selection change, so the
            // panel reloads for that point.
            RefreshTestPointsListBox();
        }

        private void listTestPoints_BeforeLabelEdit(object sender, LabelEditEventArgs e)
        {
            if (listTestPoints.SelectedItems.Count > 0)
                m_OrigTestPoint = listTestPoints.SelectedItems[0].Text;
        }


        /// <summary>
        /// Moves the selected point one place up within its test, then rebuilds the list with the
        /// moved point selected; for example, the point at index 1 ends at index 0. The first point
        /// stays where it is.
        /// </summary>
        private void butTestPointUp_Click(object sender, EventArgs e)
        {
            int pos;
            List<TestPoint> testpointlist;
            TestPoint tp;
            string testname;
            string tpname;

            if (listTests.SelectedItems.Count == 0)
                return;
            if (listTestPoints.SelectedIndices.Count == 0)
                return;
            testname = listTests.SelectedItems[0].Text;
            testpointlist = new List<TestPoint>();
            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            tpname = listTestPoints.SelectedItems[0].Text;
            pos = listTestPoints.SelectedIndices[0];
            if (pos > 0)
            {
                // The flag mutes the panel reload for the interim selection, which is made while
                // the ListView still shows the old order.
                m_ListTestPointsInit = true;
                tp = testpointlist[pos];
                testpointlist.RemoveAt(pos);
                testpointlist.Insert(pos - 1, tp);
                listTestPoints.Items[pos - 1].Selected = true;
                m_ListTestPointsInit = false;
            }
            RefreshTestPointsListBox();
            DrawForm();
        }

        /// <summary>
        /// Works like butTestPointUp_Click in the other direction; the last point stays where it
        /// is.
        /// </summary>
        private void butTestPointDown_Click(object sender, EventArgs e)
        {
            int pos;
            List<TestPoint> testpointlist;
            TestPoint tp;
            string testname;
            string tpname;

            if (listTests.SelectedItems.Count == 0)
                return;
            if (listTestPoints.SelectedIndices.Count == 0)
                return;
            testname = listTests.SelectedItems[0].Text;
            testpointlist = new List<TestPoint>();
            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            tpname = listTestPoints.SelectedItems[0].Text;
            pos = listTestPoints.SelectedIndices[0];
            if (pos < listTestPoints.Items.Count - 1)
            {
                m_ListTestPointsInit = true;
                tp = testpointlist[pos];
                testpointlist.RemoveAt(pos);
                testpointlist.Insert(pos + 1, tp);
                listTestPoints.Items[pos + 1].Selected = true;
                m_ListTestPointsInit = false;
            }
            RefreshTestPointsListBox();
            DrawForm();
        }

        private void listTestPoints_KeyDown(object sender, KeyEventArgs e)
        {
            if (listTests.SelectedItems.Count == 0)
                return;
            if (listTestPoints.SelectedIndices.Count == 0)
                return;
            // Same exact Ctrl+C rule as the tests list, copying the selected point's name.
            if (e.Modifiers == Keys.Control && e.KeyCode == Keys.C)
            {
                Clipboard.SetText(listTestPoints.SelectedItems[0].Text);
                e.Handled = true;
            }
        }

        private void listTestPoints_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // A colour is set only when it changes: setting it redraws the item under Mono.
            if (e.Item.Selected && e.Item.BackColor != SystemColors.Highlight)
            {
                e.Item.ForeColor = SystemColors.HighlightText;
                e.Item.BackColor = SystemColors.Highlight;
            }
            else if (!e.Item.Selected && e.Item.BackColor != listTestPoints.BackColor)
            {
                e.Item.ForeColor = listTestPoints.ForeColor;
                e.Item.BackColor = listTestPoints.BackColor;
            }
            // OwnerDraw is on here too, so these calls are the only painting of each point item.
            e.DrawBackground();
            e.DrawText();
        }

        /// <summary>
        /// Selects by vertical position alone, as listTests_MouseClick does.
        /// </summary>
        private void listTestPoints_MouseClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < listTestPoints.Items.Count; i++)
            {
                Rectangle rec = listTestPoints.GetItemRect(i);
                int loc = e.Location.Y;
                if (loc >= rec.Top && loc < rec.Bottom)
                {
                    listTestPoints.Items[i].Selected = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Selects the row under the pointer and opens its rename editor.
        /// </summary>
        private void listTestPoints_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            for (int i = 0; i < listTestPoints.Items.Count; i++)
            {
                Rectangle rec = listTestPoints.GetItemRect(i);
                int loc = e.Location.Y;
                if (loc >= rec.Top && loc < rec.Bottom)
                {
                    listTestPoints.Items[i].Selected = true;
                    listTestPoints.Items[i].BeginEdit();
                    return;
                }
            }
        }
        
        private void TestScriptEditorDialog_Paint(object sender, PaintEventArgs e)
        {
            DrawForm();
        }

        /// <summary>
        /// Stores the box state on the selected point, found by name within the selected test.
        /// Point names are unique per test, as listTestPoints_AfterLabelEdit enforces, so the first
        /// match is that point; with no selection nothing happens.
        /// </summary>
        private void chkSnapStart_CheckedChanged(object sender, EventArgs e)
        {
            if (listTests.SelectedItems.Count == 0)
                return;
            if (listTestPoints.SelectedItems.Count == 0)
                return;
            string tpname = listTestPoints.SelectedItems[0].Text;
            string testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            foreach (TestPoint tp in testpointlist)
            {
                if (tp.name == tpname)
                {
                    tp.snapstart = chkSnapStart.Checked;
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the same lookup as chkSnapStart_CheckedChanged and stores the Complete snapshot
        /// flag.
        /// </summary>
        private void chkSnapComplete_CheckedChanged(object sender, EventArgs e)
        {
            if (listTests.SelectedItems.Count == 0)
                return;
            if (listTestPoints.SelectedItems.Count == 0)
                return;
            string tpname = listTestPoints.SelectedItems[0].Text;
            string testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            foreach (TestPoint tp in testpointlist)
            {
                if (tp.name == tpname)
                {
                    tp.snapend = chkSnapComplete.Checked;
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the flag, then reloads the panel, which enables or disables txtWaveDur to match.
        /// The reload sets chkWaveform.Checked to the value just stored, so no further change event
        /// follows.
        /// </summary>
        private void chkWaveform_CheckedChanged(object sender, EventArgs e)
        {
            if (listTests.SelectedItems.Count == 0)
                return;
            if (listTestPoints.SelectedItems.Count == 0)
                return;
            string tpname = listTestPoints.SelectedItems[0].Text;
            string testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            foreach (TestPoint tp in testpointlist)
            {
                if (tp.name == tpname)
                {
                    tp.waveform = chkWaveform.Checked;
                    break;
                }
            }
            UpdateScriptParams();
            DrawForm();
        }

        /// <summary>
        /// Accepts only whole numbers from 10 to 20000. Input such as 5, 2.5 or an empty box shows
        /// the message and leaves the point unchanged, with the rejected text still in the box; a
        /// valid count is stored on the selected point, found by name.
        /// </summary>
        private void txtWaveDur_Leave(object sender, EventArgs e)
        {
            int dur = 0;
            bool valid = false;

            try
            {
                dur = Convert.ToInt32(txtWaveDur.Text);
                if (dur >= 10 && dur <= 20000)
                    valid = true;
            }
            catch
            {
                // do nothing
            }
            if (!valid)
            {
                MessageBox.Show("Not a valid Duration.\nPlease enter a value between 10 and 20000 cycles.", "Invalid Waveform Capture Duration",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // UpdateScriptParams enables txtWaveDur only while a point is selected, which these
            // lookups rely on.
            string tpname = listTestPoints.SelectedItems[0].Text;
            string testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            foreach (TestPoint tp in testpointlist)
            {
                if (tp.name == tpname)
                {
                    tp.wavedur = dur;
                    return;
                }
            }
        }

        /// <summary>
        /// Stores the state on the selected point and also records it as the default for the next
        /// point added.
        /// </summary>
        private void chkAutoComplete_CheckedChanged(object sender, EventArgs e)
        {
            if (listTestPoints.SelectedItems.Count == 0)
                return;
            string tpname = listTestPoints.SelectedItems[0].Text;
            string testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            foreach (TestPoint tp in testpointlist)
            {
                if (tp.name == tpname)
                {
                    tp.autocomplete = chkAutoComplete.Checked;
                    break;
                }
            }
            m_DefaultAutoComplete = chkAutoComplete.Checked;
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, which saves the script file.
            Close();
        }

        /// <summary>
        /// Returns the selected point of the selected test, looked up by name. It returns null when
        /// either list has no selection or no point has that name.
        /// </summary>
        private TestPoint GetTestPoint()
        {
            if (listTests.SelectedItems.Count == 0)
                return null;
            if (listTestPoints.SelectedItems.Count == 0)
                return null;
            string tpname = listTestPoints.SelectedItems[0].Text;
            string testname = listTests.SelectedItems[0].Text;
            List<TestPoint> testpointlist = new List<TestPoint>();

            TestScriptDialog.GetTestPointList(testname, ref testpointlist);
            foreach (TestPoint tp in testpointlist)
            {
                if (tp.name == tpname)
                {
                    return tp;
                }
            }
            return null;
        }

        /// <summary>
        /// Stores the Enable state on the selected point, if there is one, records it as the
        /// default, and reloads the panel so the load bank fields are enabled or disabled to match.
        /// </summary>
        private void chkEnableLBControl_CheckedChanged(object sender, EventArgs e)
        {
            TestPoint tp = GetTestPoint();
            if (tp != null)
                tp.enableLoadBank = chkEnableLBControl.Checked;
            m_DefaultEnableLoadBank = chkEnableLBControl.Checked;
            UpdateScriptParams();
            DrawForm();
        }

        /// <summary>
        /// Parses the box as a number, rounds it to a whole value, shows the rounded value and
        /// stores it; for example, "12.6" becomes 13. Math.Round rounds halves to even, so "2.5"
        /// gives 2 and "3.5" gives 4. Text that is not a number shows a message and leaves the
        /// point unchanged.
        /// </summary>
        private void edInitialLoad_Leave(object sender, EventArgs e)
        {
            TestPoint tp = GetTestPoint();
            int val = 0;

            if (tp == null)
                return;
            try
            {
                val = (int)Math.Round(Convert.ToSingle(edInitialLoad.Text));
                edInitialLoad.Text = val.ToString("0");
                tp.initialload = val;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                MessageBox.Show("Not a valid value.", "Invalid Initial Load.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Stores the chosen unit text on the selected point whenever the selection changes,
        /// including when UpdateScriptParams sets it.
        /// </summary>
        private void cmbInitialLoadType_SelectedIndexChanged(object sender, EventArgs e)
        {
            TestPoint tp = GetTestPoint();

            if (tp == null)
                return;
            tp.initialloadtype = cmbInitialLoadType.Text;
        }

        /// <summary>
        /// Accepts whole seconds from 0 to 60. For example, 75 or -1 shows the range message, while
        /// "7.5" is not an integer and shows the invalid value message; a rejected entry leaves the
        /// point unchanged and the box showing the rejected text.
        /// </summary>
        private void edSettleTime_Leave(object sender, EventArgs e)
        {
            TestPoint tp = GetTestPoint();
            int val = 0;

            if (tp == null)
                return;
            try
            {
                val = Convert.ToInt32(edSettleTime.Text);
                if (val < 0 || val > 60)
                {
                    MessageBox.Show("Settle Time must be 0-60 seconds.", "Invalid Settle Time.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                tp.initialloaddur = val;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                MessageBox.Show("Not a valid value.", "Invalid Settle Time.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Uses the same parse, round-half-to-even and rewrite steps as edInitialLoad_Leave, for
        /// the test load amount.
        /// </summary>
        private void edTestLoad_Leave(object sender, EventArgs e)
        {
            TestPoint tp = GetTestPoint();
            int val = 0;

            if (tp == null)
                return;
            try
            {
                val = (int)Math.Round(Convert.ToSingle(edTestLoad.Text));
                edTestLoad.Text = val.ToString("0");
                tp.testload = val;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                MessageBox.Show("Not a valid value.", "Invalid Test Load.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// Stores the test load unit text on the selected point as soon as the selection changes.
        /// </summary>
        private void cmbTestLoadType_SelectedIndexChanged(object sender, EventArgs e)
        {
            TestPoint tp = GetTestPoint();

            if (tp == null)
                return;
            tp.testloadtype = cmbTestLoadType.Text;
        }

        /// <summary>
        /// Uses the same whole-second, 0 to 60 rule as edSettleTime_Leave, for the test load
        /// duration.
        /// </summary>
        private void edTestDuration_Leave(object sender, EventArgs e)
        {
            TestPoint tp = GetTestPoint();
            int val = 0;

            if (tp == null)
                return;
            try
            {
                val = Convert.ToInt32(edTestDuration.Text);
                if (val < 0 || val > 60)
                {
                    MessageBox.Show("Test Duration must be 0-60 seconds.", "Invalid Test Duration.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                tp.testloaddur = val;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                MessageBox.Show("Not a valid value.", "Invalid Test Duration.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
        /// <summary>
        /// Apart from test point removal, which saves at once, edits reach the script file only
        /// here, when the form closes.
        /// </summary>
        private void TestScriptEditorDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            TestScriptDialog.SaveScriptFile();
        }
    }
}
