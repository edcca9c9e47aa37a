/*
 * Loads and saves the form's settings in the registry under ProgKey, and lays out two C1FlexGrid
 * tables. GetRegistryVals reads window geometry, column widths, loadbank sort settings, checkbox
 * states, a size limit, a log path and a waveform cycle count into fields and controls, writing
 * defaults for entries it cannot find. SaveRegistryVals reads the same fields and controls back
 * and writes them, storing each checkbox as 1 or 0. FormatMonitorsGrid and FormatLoadbankGrid take
 * column widths and the loadbank sort from fields that GetRegistryVals fills, so saved values only
 * show up if the load runs first. GetUpdateGroups matches the group definitions against the local
 * monitor view, and SaveGroups writes the group list to a file in the application data folder.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1List;
using C1.Win.C1FlexGrid;
using Microsoft.Win32;
using System.IO.Compression;

namespace Multi_View
{
    public partial class MultiView : System.Windows.Forms.Form
    {
        /// <summary>
        /// Each setting follows the same steps: probe, write the default if the probe returns null,
        /// then read and cast. Registry.GetValue returns null only when the key named by ProgKey
        /// does not exist, so the first SetValue call creates the key. Once the key exists, a
        /// missing value name returns the default passed here without writing it. Every cast is a
        /// direct unbox, so a value stored under one of these names as a string or QWORD makes the
        /// cast throw.
        /// </summary>
        private void GetRegistryVals()
        {
            // Window geometry defaults to 0. These fields are only read into members here; this
            // method does not apply them to the form.
            if (Registry.GetValue(ProgKey, MV_WIDTH, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_WIDTH, 0);
            }
            // The cast to int requires a REG_DWORD value. That is the type the SetValue calls in
            // this file produce for int arguments.
            m_Width = (int)(Registry.GetValue(ProgKey, MV_WIDTH, 0));
            if (Registry.GetValue(ProgKey, MV_HEIGHT, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_HEIGHT, 0);
            }
            m_Height = (int)(Registry.GetValue(ProgKey, MV_HEIGHT, 0));
            if (Registry.GetValue(ProgKey, MV_MAXIMIZED, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_MAXIMIZED, 0);
            }
            m_Maximized = (int)(Registry.GetValue(ProgKey, MV_MAXIMIZED, 0));
            if (Registry.GetValue(ProgKey, MV_LOCX, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LOCX, 0);
            }
            m_LocX = (int)(Registry.GetValue(ProgKey, MV_LOCX, 0));
            if (Registry.GetValue(ProgKey, MV_LOCY, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LOCY, 0);
            }
            m_LocY = (int)(Registry.GetValue(ProgKey, MV_LOCY, 0));
            // Of all the integer settings, the Site ID column width alone defaults to 100.
            // FormatMonitorsGrid later applies it to grid column 3.
            if (Registry.GetValue(ProgKey, MV_SITEIDWIDTH, 100) == null)
            {
                Registry.SetValue(ProgKey, MV_SITEIDWIDTH, 100);
            }
            m_MVSiteIDWidth = (int)(Registry.GetValue(ProgKey, MV_SITEIDWIDTH, 100));
            if (Registry.GetValue(ProgKey, MV_LBSORT_COL, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBSORT_COL, 0);
            }
            m_MVLBSortCol = (int)(Registry.GetValue(ProgKey, MV_LBSORT_COL, 0));
            if (Registry.GetValue(ProgKey, MV_LBSORT_ORDER, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBSORT_ORDER, 0);
            }
            m_MVLBSortOrder = (int)(Registry.GetValue(ProgKey, MV_LBSORT_ORDER, 0));
            // The MV_IPADDR name is also used by GetUpdateGroups as a column name in the local
            // monitor view.
            if (Registry.GetValue(ProgKey, MV_IPADDR, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_IPADDR, 1);
            }
            // tempval is reused for each checkbox setting that follows. Only 0 clears a checkbox;
            // any other stored number checks it, so a stored 5 reads as checked and is saved back
            // as 1.
            int tempval = (int)(Registry.GetValue(ProgKey, MV_IPADDR, 1));
            if (tempval == 0)
            {
                // In WinForms, setting Checked raises CheckedChanged when the state actually
                // changes, so any handlers on these boxes run during the load.
                chkIPAddr.Checked = false;
            }
            else
            {
                chkIPAddr.Checked = true;
            }
            // The defaults are not all the same. IP address, phase-to-phase volts, current, phase
            // kW, total kW, and the loadbank ID, IP, applied kW, phase-to-phase volts and alarm
            // status columns start checked (1). The rest start unchecked (0).
            if (Registry.GetValue(ProgKey, MV_PPVOLTS, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_PPVOLTS, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_PPVOLTS, 1));
            if (tempval == 0)
            {
                chkPPVolts.Checked = false;
            }
            else
            {
                chkPPVolts.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_PGVOLTS, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_PGVOLTS, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_PGVOLTS, 0));
            if (tempval == 0)
            {
                chkPGVolts.Checked = false;
            }
            else
            {
                chkPGVolts.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_CURRENT, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_CURRENT, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_CURRENT, 1));
            if (tempval == 0)
            {
                chkCurrent.Checked = false;
            }
            else
            {
                chkCurrent.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_ACFREQ, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_ACFREQ, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_ACFREQ, 0));
            if (tempval == 0)
            {
                chkFreq.Checked = false;
            }
            else
            {
                chkFreq.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_KVA, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_KVA, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_KVA, 0));
            if (tempval == 0)
            {
                chkPhaseKVA.Checked = false;
            }
            else
            {
                chkPhaseKVA.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_KW, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_KW, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_KW, 1));
            if (tempval == 0)
            {
                chkPhaseKW.Checked = false;
            }
            else
            {
                chkPhaseKW.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_KVAR, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_KVAR, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_KVAR, 0));
            if (tempval == 0)
            {
                chkPhaseKVAR.Checked = false;
            }
            else
            {
                chkPhaseKVAR.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_PF, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_PF, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_PF, 0));
            if (tempval == 0)
            {
                chkPhasePF.Checked = false;
            }
            else
            {
                chkPhasePF.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_TOTKVA, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_TOTKVA, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_TOTKVA, 0));
            if (tempval == 0)
            {
                chkTotalKVA.Checked = false;
            }
            else
            {
                chkTotalKVA.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_TOTKW, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_TOTKW, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_TOTKW, 1));
            if (tempval == 0)
            {
                chkTotalKW.Checked = false;
            }
            else
            {
                chkTotalKW.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_TOTKVAR, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_TOTKVAR, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_TOTKVAR, 0));
            if (tempval == 0)
            {
                chkTotalKVAR.Checked = false;
            }
            else
            {
                chkTotalKVAR.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_TOTKWRPERC, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_TOTKWRPERC, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_TOTKWRPERC, 0));
            if (tempval == 0)
            {
                chkTotalKWPerc.Checked = false;
            }
            else
            {
                chkTotalKWPerc.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_TOTKVAPERC, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_TOTKVAPERC, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_TOTKVAPERC, 0));
            if (tempval == 0)
            {
                chkTotalKVAPerc.Checked = false;
            }
            else
            {
                chkTotalKVAPerc.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_VTHD, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_VTHD, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_VTHD, 0));
            if (tempval == 0)
            {
                chkVTHD.Checked = false;
            }
            else
            {
                chkVTHD.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_ITHD, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_ITHD, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_ITHD, 0));
            if (tempval == 0)
            {
                chkITHD.Checked = false;
            }
            else
            {
                chkITHD.Checked = true;
            }
            // A stored 0 means no total size limit. In memory that becomes float.MaxValue and an
            // empty text box. For example, a stored 250 gives m_TotSize 250 and the text "250".
            if (Registry.GetValue(ProgKey, MV_TOTSIZE, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_TOTSIZE, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_TOTSIZE, 0));
            if (tempval == 0)
            {
                m_TotSize = float.MaxValue;
                edTotSize.Text = "";
            }
            else
            {
                // Only whole numbers can come back from the registry. SaveRegistryVals truncates
                // the float when writing, so 250.7 is stored and reloaded as 250.
                m_TotSize = (float)tempval;
                edTotSize.Text = m_TotSize.ToString();
            }
            if (Registry.GetValue(ProgKey, MV_CALEXP, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_CALEXP, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_CALEXP, 0));
            if (tempval == 0)
            {
                chkCalExp.Checked = false;
            }
            else
            {
                chkCalExp.Checked = true;
            }
            // The log path is held as a string, and its default is the empty string. The cast to
            // string below requires REG_SZ or REG_EXPAND_SZ data.
            if (Registry.GetValue(ProgKey, MV_SAVELOG_FPATH, "") == null)
            {
                Registry.SetValue(ProgKey, MV_SAVELOG_FPATH, "");
            }
            m_LogFileFPath = (string)(Registry.GetValue(ProgKey, MV_SAVELOG_FPATH, ""));
            // The waveform cycle count is stored as a raw integer with default 0. Unlike the
            // flags, it is not interpreted here.
            if (Registry.GetValue(ProgKey, MV_WAVEFORM_CYCLES, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_WAVEFORM_CYCLES, 0);
            }
            m_WaveformCycles = (int)(Registry.GetValue(ProgKey, MV_WAVEFORM_CYCLES, 0));
            // From here on the settings choose which loadbank columns are shown.
            if (Registry.GetValue(ProgKey, MV_LBID, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_LBID, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBID, 1));
            if (tempval == 0)
            {
                chkLBId.Checked = false;
            }
            else
            {
                chkLBId.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBIPADDR, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_LBIPADDR, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBIPADDR, 1));
            if (tempval == 0)
            {
                chkLBIPAddr.Checked = false;
            }
            else
            {
                chkLBIPAddr.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBAPPLIEDKW, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_LBAPPLIEDKW, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBAPPLIEDKW, 1));
            if (tempval == 0)
            {
                chkLBAppKW.Checked = false;
            }
            else
            {
                chkLBAppKW.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBAPPLIEDKWPERC, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBAPPLIEDKWPERC, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBAPPLIEDKWPERC, 0));
            if (tempval == 0)
            {
                chkLBAppKWPerc.Checked = false;
            }
            else
            {
                chkLBAppKWPerc.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBAPPLIEDKVAR, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBAPPLIEDKVAR, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBAPPLIEDKVAR, 0));
            if (tempval == 0)
            {
                chkLBAppKVAR.Checked = false;
            }
            else
            {
                chkLBAppKVAR.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBMEASKW, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBMEASKW, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBMEASKW, 0));
            if (tempval == 0)
            {
                chkLBMeasKW.Checked = false;
            }
            else
            {
                chkLBMeasKW.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBMEASKVA, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBMEASKVA, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBMEASKVA, 0));
            if (tempval == 0)
            {
                chkLBMeasKVA.Checked = false;
            }
            else
            {
                chkLBMeasKVA.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBMEASKVAR, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBMEASKVAR, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBMEASKVAR, 0));
            if (tempval == 0)
            {
                chkLBMeasKVAR.Checked = false;
            }
            else
            {
                chkLBMeasKVAR.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBPPVOLTS, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_LBPPVOLTS, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBPPVOLTS, 1));
            if (tempval == 0)
            {
                chkLBPPVolts.Checked = false;
            }
            else
            {
                chkLBPPVolts.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBCURRENT, 0) == null)
            {
                Registry.SetValue(ProgKey, MV_LBCURRENT, 0);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBCURRENT, 0));
            if (tempval == 0)
            {
                chkLBCurrent.Checked = false;
            }
            else
            {
                chkLBCurrent.Checked = true;
            }
            if (Registry.GetValue(ProgKey, MV_LBALARMSTATUS, 1) == null)
            {
                Registry.SetValue(ProgKey, MV_LBALARMSTATUS, 1);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBALARMSTATUS, 1));
            if (tempval == 0)
            {
                chkLBAlarmStatus.Checked = false;
            }
            else
            {
                chkLBAlarmStatus.Checked = true;
            }
            // The loadbank name and ID column widths both default to 80. FormatLoadbankGrid
            // applies them to loadbank grid columns 0 and 1.
            if (Registry.GetValue(ProgKey, MV_LBNAMEWIDTH, 80) == null)
            {
                Registry.SetValue(ProgKey, MV_LBNAMEWIDTH, 80);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBNAMEWIDTH, 80));
            m_LBNameColWidth = tempval;
            if (Registry.GetValue(ProgKey, MV_LBIDWIDTH, 80) == null)
            {
                Registry.SetValue(ProgKey, MV_LBIDWIDTH, 80);
            }
            tempval = (int)(Registry.GetValue(ProgKey, MV_LBIDWIDTH, 80));
            m_LBIDColWidth = tempval;
        }

        /// <summary>
        /// Writes the settings back in a fixed layout that GetRegistryVals can read. Each int goes
        /// in as a REG_DWORD, which the int casts there need. SetValue creates the key if it is
        /// missing.
        /// </summary>
        private void SaveRegistryVals()
        {
            // The loadbank sort column and order are written from the fields, not read from the
            // grid. Any sort the user makes in the grid therefore has to be copied into these
            // fields elsewhere before this call to be kept.
            Registry.SetValue(ProgKey, MV_LBSORT_COL, m_MVLBSortCol);
            Registry.SetValue(ProgKey, MV_LBSORT_ORDER, m_MVLBSortOrder);
            Registry.SetValue(ProgKey, MV_SITEIDWIDTH, m_MVSiteIDWidth);
            int tempval = 0;
            // When the form is minimized or maximized, its Location and Size do not describe the
            // normal window, so RestoreBounds is used instead. That way the next start gets the
            // normal-state rectangle.
            if (this.WindowState != FormWindowState.Normal)
            {
                // Only the maximized state is recorded as 1. A minimized form saves 0, so the form
                // is not restored minimized.
                if (this.WindowState == FormWindowState.Maximized)
                {
                    tempval = 1;
                }
                m_LocX = this.RestoreBounds.X;
                m_LocY = this.RestoreBounds.Y;
                m_Width = this.RestoreBounds.Width;
                m_Height = this.RestoreBounds.Height;
            }
            else
            {
                m_LocX = this.Location.X;
                m_LocY = this.Location.Y;
                m_Width = this.Width;
                m_Height = this.Height;
            }
            // tempval still holds the maximized flag at this point. It is overwritten only after
            // this write.
            Registry.SetValue(ProgKey, MV_MAXIMIZED, tempval);
            Registry.SetValue(ProgKey, MV_LOCX, m_LocX);
            Registry.SetValue(ProgKey, MV_LOCY, m_LocY);
            Registry.SetValue(ProgKey, MV_WIDTH, m_Width);
            Registry.SetValue(ProgKey, MV_HEIGHT, m_Height);
            // From here each checkbox is saved as 1 when checked and 0 otherwise. The name passed
            // with each one must match the name GetRegistryVals reads for the same checkbox.
            if (chkIPAddr.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_IPADDR, tempval);
            if (chkPPVolts.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_PPVOLTS, tempval);
            tempval = 0;
            if (chkPGVolts.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_PGVOLTS, tempval);
            tempval = 0;
            if (chkCurrent.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_CURRENT, tempval);
            tempval = 0;
            if (chkFreq.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_ACFREQ, tempval);
            tempval = 0;
            if (chkPhaseKVA.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_KVA, tempval);
            tempval = 0;
            if (chkPhaseKW.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_KW, tempval);
            tempval = 0;
            if (chkPhaseKVAR.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_KVAR, tempval);
            tempval = 0;
            if (chkPhasePF.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_PF, tempval);
            tempval = 0;
            if (chkTotalKVA.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_TOTKVA, tempval);
            tempval = 0;
            if (chkTotalKW.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_TOTKW, tempval);
            tempval = 0;
            if (chkTotalKVAR.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_TOTKVAR, tempval);
            tempval = 0;
            if (chkTotalKWPerc.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_TOTKWRPERC, tempval);
            tempval = 0;
            if (chkTotalKVAPerc.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_TOTKVAPERC, tempval);
            tempval = 0;
            if (chkVTHD.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_VTHD, tempval);
            tempval = 0;
            if (chkITHD.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_ITHD, tempval);
            tempval = 0;
            if (chkCalExp.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_CALEXP, tempval);
            // Reverses the load mapping: the float.MaxValue sentinel for no limit goes back to 0,
            // so a limit of exactly 0 cannot be stored.
            if (m_TotSize == float.MaxValue)
            {
                tempval = 0;
            }
            else
            {
                // The cast truncates toward zero, so 99.9 is stored as 99. A value above
                // int.MaxValue (other than the sentinel) does not fit in an int, and the result of
                // the cast is then unspecified.
                tempval = (int)m_TotSize;
            }
            Registry.SetValue(ProgKey, MV_TOTSIZE, tempval);
            // The log path is written as REG_SZ. A null m_LogFileFPath would make SetValue throw
            // ArgumentNullException.
            Registry.SetValue(ProgKey, MV_SAVELOG_FPATH, m_LogFileFPath);
            Registry.SetValue(ProgKey, MV_WAVEFORM_CYCLES, m_WaveformCycles);
            tempval = 0;
            if (chkLBId.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBID, tempval);
            tempval = 0;
            if (chkLBIPAddr.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBIPADDR, tempval);
            tempval = 0;
            if (chkLBAppKW.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBAPPLIEDKW, tempval);
            tempval = 0;
            if (chkLBAppKWPerc.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBAPPLIEDKWPERC, tempval);
            tempval = 0;
            if (chkLBAppKVAR.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBAPPLIEDKVAR, tempval);
            tempval = 0;
            if (chkLBMeasKW.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBMEASKW, tempval);
            tempval = 0;
            if (chkLBMeasKVA.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBMEASKVA, tempval);
            tempval = 0;
            if (chkLBMeasKVAR.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBMEASKVAR, tempval);
            tempval = 0;
            if (chkLBPPVolts.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBPPVOLTS, tempval);
            tempval = 0;
            if (chkLBCurrent.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBCURRENT, tempval);
            tempval = 0;
            if (chkLBAlarmStatus.Checked) tempval = 1; else tempval = 0;
            Registry.SetValue(ProgKey, MV_LBALARMSTATUS, tempval);
            // The column widths are written from the fields. A column resized in the grid is saved
            // only if that width was first copied into these fields.
            Registry.SetValue(ProgKey, MV_LBNAMEWIDTH, m_LBNameColWidth);
            Registry.SetValue(ProgKey, MV_LBIDWIDTH, m_LBIDColWidth);
        }

        /// <summary>
        /// Adds a local monitor entry for each group member that is known
        /// but not yet listed under that group
        /// </summary>
        private void GetUpdateGroups()
        {
            // For each monitor a group lists, the code scans the local monitor view for rows with
            // that SystemID. It keeps the IP address, site ID and status of the last matching row
            // it sees. It stops scanning early once a matching row already carries this group's
            // ID.
            for (int grpindex = 0; grpindex < m_GroupList.m_MonitorGroupList.Count; grpindex++)
            {
                // These are declared once per group, not per monitor. They are still never read
                // stale, because AddLocMonitor runs only when mon_found is true, and that happens
                // only after the current scan has just set them.
                long ipaddr = 0;
                string siteid = "";
                string mstatus = "";
                bool mon_in_group = false;
                bool mon_found = false;
                for (int monindex = 0; monindex < m_GroupList.m_MonitorGroupList[grpindex].monitors.Count; monindex++)
                {
                    // Both flags are reset for each monitor, so a result from the previous monitor
                    // cannot carry over.
                    mon_in_group = false;
                    mon_found = false;
                    for (int locindex = 0; locindex < m_LocMonDataView.Count; locindex++)
                    {
                        // SystemID and group ID are compared as strings with ==, which is an
                        // ordinal, case-sensitive match.
                        if ((string)m_LocMonDataView[locindex]["SystemID"] == m_GroupList.m_MonitorGroupList[grpindex].monitors[monindex])
                        {
                            mon_found = true;
                            // This column is unboxed as long, so the view's IP address column must
                            // hold Int64 values or the cast throws.
                            ipaddr = (long)m_LocMonDataView[locindex][MV_IPADDR];
                            siteid = (string)m_LocMonDataView[locindex]["SiteID"];
                            mstatus = (string)m_LocMonDataView[locindex]["Status"];
                            // A monitor can appear in several rows, one per group. Breaking here
                            // when this group's row is found means no copy is added for this
                            // group.
                            if ((string)m_LocMonDataView[locindex]["Group"] == m_GroupList.m_MonitorGroupList[grpindex].groupid)
                            {
                                mon_in_group = true;
                                break;
                            }
                        }
                    }
                    // Example: monitor "A" has one row, in group "G1", and group "G2" lists "A".
                    // The scan finds that row, so mon_found is true, but its group is not "G2", so
                    // mon_in_group stays false. "A" is then added under "G2", using the IP, site
                    // ID and status from its "G1" row. A listed monitor with no row at all is
                    // skipped.
                    if ((mon_in_group == false) && (mon_found == true))
                    {
                        AddLocMonitor(m_GroupList.m_MonitorGroupList[grpindex].monitors[monindex], m_GroupList.m_MonitorGroupList[grpindex].groupid, ipaddr, siteid, mstatus);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the whole in-memory group list to the group definition file in the per-user
        /// application data folder, under the name in LASTGROUPDEF_FNAME.
        /// </summary>
        private void SaveGroups()
        {
            MultiView.MVGroupDefFile.Save(GetMyAppDataFPath(LASTGROUPDEF_FNAME), m_GroupList);
        }

        private void FormatMonitorsGrid()
        {
            // The header row's bold font is built from the display font of column 0, so it keeps
            // the same family and size.
            System.Drawing.Font boldFont = new System.Drawing.Font(gridMultiView.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Bold);
            gridMultiView.Rows[0].StyleDisplay.Font = boldFont;
            gridMultiView.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridMultiView.Rows[0].Height = 32;
            // With no fixed columns, column 0 is an ordinary data column. It can then be made
            // editable after the loop below.
            gridMultiView.Cols.Fixed = 0;
            gridMultiView.Cols[0].Visible = true;
            // Column i is set up from m_MultiViewFields[i], so the grid must already have at least
            // as many columns as that array has entries. Otherwise Cols[colindex] throws.
            for (int colindex = 0; colindex < m_MultiViewFields.Length; colindex++)
            {
                gridMultiView.Cols[colindex].Caption = m_MultiViewFields[colindex].heading;
                // Column 3 takes the width saved in the registry in place of the table's default
                // width.
                if (colindex == 3)
                {
                    gridMultiView.Cols[colindex].Width = m_MVSiteIDWidth;
                }
                else
                {
                    gridMultiView.Cols[colindex].Width = m_MultiViewFields[colindex].width;
                }
                // Every column is made read-only here. Column 0 is made editable again after the
                // loop.
                gridMultiView.Cols[colindex].AllowEditing = false;

                gridMultiView.Cols[colindex].AllowSorting = true;
                // The column named "Enabled" is left without a format string. Every other column
                // gets the format from its field entry, even when that format is empty.
                if (gridMultiView.Cols[colindex].Name != "Enabled")
                {
                    gridMultiView.Cols[colindex].Format = m_MultiViewFields[colindex].format;
                }
                gridMultiView.Cols[colindex].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
                // Sorting is turned off only for the column whose caption is "Group", after the
                // line above turned it on for every column.
                if (gridMultiView.Cols[colindex].Caption == "Group")
                {
                    gridMultiView.Cols[colindex].AllowSorting = false;
                }
            }
            gridMultiView.Cols[0].AllowEditing = true;
            // Any sort order other than 0 gives a descending sort. The sort column and order come
            // from m_MVSortCol and m_MVSortOrder, which are not loaded by GetRegistryVals.
            if (m_MVSortOrder == 0)
            {
                gridMultiView.Sort(SortFlags.Ascending, m_MVSortCol);
            }
            else
            {
                gridMultiView.Sort(SortFlags.Descending, m_MVSortCol);
            }
            // The flag is set only after the captions, widths, formats and sort have all been
            // applied. Code that checks it therefore sees a fully formatted grid.
            m_FormatComplete = true;
        }

        /// <summary>
        /// Lays out the loadbank grid in the same way as the monitors grid. The differences are
        /// that columns 0 and 1 take their widths from the registry, a column gets a format only
        /// when its entry has a non-empty format, no column has sorting turned off, and no
        /// completion flag is set.
        /// </summary>
        private void FormatLoadbankGrid()
        {
            System.Drawing.Font boldFont = new System.Drawing.Font(gridLoadbanks.Cols[0].StyleDisplay.Font, System.Drawing.FontStyle.Bold);
            gridLoadbanks.Rows[0].StyleDisplay.Font = boldFont;
            gridLoadbanks.Rows[0].StyleDisplay.TextAlign = TextAlignEnum.CenterCenter;
            gridLoadbanks.Rows[0].Height = 32;
            gridLoadbanks.Cols.Fixed = 0;
            gridLoadbanks.Cols[0].Visible = true;

            // As with the monitors grid, the grid must already have at least
            // m_LoadbankFields.Length columns.
            for (int colindex = 0; colindex < m_LoadbankFields.Length; colindex++)
            {
                gridLoadbanks.Cols[colindex].Caption = m_LoadbankFields[colindex].heading;
                // Columns 0 (name) and 1 (ID) use the widths loaded from the registry. For
                // example, with nothing stored, both are 80. The other columns use the widths from
                // the field table.
                if (colindex == 0)
                {
                    gridLoadbanks.Cols[colindex].Width = m_LBNameColWidth;
                }
                else if (colindex == 1)
                {
                    gridLoadbanks.Cols[colindex].Width = m_LBIDColWidth;
                }
                else
                {
                    gridLoadbanks.Cols[colindex].Width = m_LoadbankFields[colindex].width;
                }
                gridLoadbanks.Cols[colindex].AllowEditing = false;

                gridLoadbanks.Cols[colindex].AllowSorting = true;
                gridLoadbanks.Cols[colindex].StyleDisplay.TextAlign = TextAlignEnum.LeftCenter;
                // An empty format string is skipped, so the column keeps whatever format it
                // already had, not a cleared one.
                if (m_LoadbankFields[colindex].format != "")
                {
                    gridLoadbanks.Cols[colindex].Format = m_LoadbankFields[colindex].format;
                }
            }
            // Column 0 is the only editable column in the loadbank grid.
            gridLoadbanks.Cols[0].AllowEditing = true;
            // The loadbank sort uses the column and order loaded by GetRegistryVals and saved by
            // SaveRegistryVals. An order of 0 sorts ascending; any other value sorts descending.
            if (m_MVLBSortOrder == 0)
            {
                gridLoadbanks.Sort(SortFlags.Ascending, m_MVLBSortCol);
            }
            else
            {
                gridLoadbanks.Sort(SortFlags.Descending, m_MVLBSortCol);
            }
        }

    }
}
