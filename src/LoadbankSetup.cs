/*
 * Edits the load bank setup in a dialog. Load copies MultiView.m_LoadBankSetupFile.m_Setup into
 * the list view and text boxes. While the dialog is open, the list view rows are the working copy,
 * with the IP in the first column and the ID in the second. Read ID fills the ID box over Modbus,
 * and Add and Remove change the rows. OK parses the boxes into a new setup, saves it and rebuilds
 * MultiView.m_LoadbankList to match; Cancel changes neither.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using G3Live;

namespace Multi_View
{
    public partial class LoadbankSetup : Form
    {
        public LoadbankSetup()
        {
            InitializeComponent();
        }

        private void LoadbankSetup_Load(object sender, EventArgs e)
        {
            LoadBankSetupInfo setup = MultiView.m_LoadBankSetupFile.m_Setup;
            for (int i = 0; i < setup.loadbanklist.Count; i++)
            {
                string uid = "";
                // The ID list can be shorter than the IP list. For example, with three IPs and two
                // IDs, the third row gets an empty ID.
                if (i < setup.loadbankuidlist.Count)
                {
                    uid = setup.loadbankuidlist[i];
                }
                lvLoadbanks.Items.Add(new ListViewItem(new string[] { setup.loadbanklist[i], uid }));
            }
            edOpVolts.Text = setup.opvolts.ToString();
            edOpFreq.Text = setup.opfreq.ToString();
            ed100PercPower.Text = setup.hundredpercpower.ToString();
            edSafetyMaxKW.Text = setup.safetymaxkw.ToString();
            chkConfigLoadbanks.Checked = setup.configloadbanks;
        }

        private void lvLoadbanks_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This event also fires when the selection is cleared; the boxes then keep their text.
            if (lvLoadbanks.SelectedItems.Count == 0)
            {
                return;
            }
            edIPAddr.Text = lvLoadbanks.SelectedItems[0].SubItems[0].Text;
            edUID.Text = lvLoadbanks.SelectedItems[0].SubItems[1].Text;
        }

        private void butReadID_Click(object sender, EventArgs e)
        {
            // The ID is read and formatted the way ModbusLoadBank checks it when it connects.
            string ipaddr = edIPAddr.Text.Trim();
            G3Client client = new G3Client(ipaddr);
            byte[] id = null;
            ushort model = 0;
            // Disconnect runs only after a successful connect. A negative result from either the
            // connect or the read shows the message, so the ID is formatted only after a
            // successful read.
            int ret = client.ConnectModbus();
            if (ret >= 0)
            {
                ret = LBModbusCommands.ReadUniqueIDModel(client, ref id, ref model);
                client.Disconnect();
            }
            if (ret < 0)
            {
                MessageBox.Show("Unable to read the ID of the Load Bank at " + ipaddr + ".", "Read ID",
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            edUID.Text = SiteAnalyzer.Utils.MACToString(id);
        }

        private void butAdd_Click(object sender, EventArgs e)
        {
            string ipaddr = edIPAddr.Text.Trim();
            // Trimming makes a box holding only spaces count as empty. The ID may be left empty.
            if (ipaddr == "")
            {
                MessageBox.Show("Enter the IP Address of the Load Bank.", "Invalid Setup Value",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // An IP already listed gets the new ID instead of a second entry.
            foreach (ListViewItem item in lvLoadbanks.Items)
            {
                if (item.SubItems[0].Text == ipaddr)
                {
                    item.SubItems[1].Text = edUID.Text.Trim();
                    return;
                }
            }
            // New rows go at the end. On save, row order becomes list order, which keeps each IP
            // paired with its ID.
            lvLoadbanks.Items.Add(new ListViewItem(new string[] { ipaddr, edUID.Text.Trim() }));
        }

        private void butRemove_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected; with none selected, nothing
            // happens.
            if (lvLoadbanks.SelectedItems.Count > 0)
            {
                lvLoadbanks.Items.Remove(lvLoadbanks.SelectedItems[0]);
            }
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // The lists of a new setup start empty, so only the current rows are saved.
            LoadBankSetupInfo setup = new LoadBankSetupInfo();
            // The values are parsed straight into the new setup. If any box fails, the setup is
            // dropped and the dialog stays open. The UInt16 fields reject negative numbers and
            // values above 65535, such as "70000".
            if (!UInt16.TryParse(edOpVolts.Text, out setup.opvolts) || !UInt16.TryParse(edOpFreq.Text, out setup.opfreq) ||
                !int.TryParse(ed100PercPower.Text, out setup.hundredpercpower) || !int.TryParse(edSafetyMaxKW.Text, out setup.safetymaxkw))
            {
                MessageBox.Show("Operating Volts, Frequency, 100% Power and Safety Max must be whole numbers.", "Invalid Setup Value",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            setup.configloadbanks = chkConfigLoadbanks.Checked;
            // Both lists are filled in the same loop, so index i pairs each IP with its ID.
            foreach (ListViewItem item in lvLoadbanks.Items)
            {
                setup.loadbanklist.Add(item.SubItems[0].Text);
                setup.loadbankuidlist.Add(item.SubItems[1].Text);
            }
            // The file is saved before the live list changes.
            MultiView.SaveLoadbankSetup(setup);
            UpdateLoadbankList(setup);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void butCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Keeps the connected banks that are still in the setup, connects the added ones as the
        /// MultiView constructor does and disconnects the removed ones. The list is replaced whole,
        /// so the polling threads never see it half changed.
        /// </summary>
        private static void UpdateLoadbankList(LoadBankSetupInfo setup)
        {
            List<ModbusLoadBank> oldlist = MultiView.m_LoadbankList;
            List<ModbusLoadBank> newlist = new List<ModbusLoadBank>();
            for (int i = 0; i < setup.loadbanklist.Count; i++)
            {
                // A bank is kept only if both its IP and its ID match, and it is not already
                // taken. Each duplicate entry therefore gets its own bank. If an IP's ID changed
                // from x to y, a new connection is made for y and the bank with x is disconnected
                // below.
                ModbusLoadBank loadBank = oldlist.Find(mlb => mlb.GetIPAddr() == setup.loadbanklist[i] &&
                    mlb.GetUID() == setup.loadbankuidlist[i] && !newlist.Contains(mlb));
                if (loadBank == null)
                {
                    loadBank = new ModbusLoadBank();
                    loadBank.Connect(setup.loadbanklist[i], setup.loadbankuidlist[i]);
                }
                newlist.Add(loadBank);
            }
            // Removed banks are disconnected only after the swap, so the published list never
            // holds a bank that was disconnected here.
            MultiView.m_LoadbankList = newlist;
            foreach (ModbusLoadBank mlb in oldlist)
            {
                if (!newlist.Contains(mlb))
                {
                    mlb.Disconnect();
                }
            }
        }
    }
}
