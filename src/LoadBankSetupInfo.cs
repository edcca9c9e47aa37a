/*
 * Holds the load bank settings that are read from and written to XML. The constructor's defaults
 * apply to a new setup and stay in place for any element missing from the XML. The setup dialog
 * edits a copy of this object, and the load bank connection list is rebuilt from it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Multi_View
{
    [XmlType("LoadBankSetupInfo")]
    public class LoadBankSetupInfo
    {
        [XmlElement("Version")]
        public string ver;
        /// <summary>
        /// The IP list and the ID list are paired by position, so the ID at index i belongs to the
        /// IP at index i.
        /// </summary>
        [XmlArray("LoadBankList")]
        [XmlArrayItem("IPAddress")]
        public List<string> loadbanklist;
        [XmlArray("LoadBankUIDList")]
        [XmlArrayItem("UID")]
        public List<string> loadbankuidlist;
        [XmlElement("OpVolts")]
        public UInt16 opvolts;
        [XmlElement("OpFreq")]
        public UInt16 opfreq;
        [XmlElement("HundredPercPower")]
        public int hundredpercpower;
        [XmlElement("SafetyMaxKW")]
        public int safetymaxkw;
        [XmlElement("ConfigLoadBanks")]
        public bool configloadbanks;

        /// <summary>
        /// Defaults are 480 V, 60 Hz, 100 kW for both power limits, and configuring load banks on
        /// connect.
        /// </summary>
        public LoadBankSetupInfo()
        {
            ver = "";
            loadbanklist = new List<string>();
            loadbankuidlist = new List<string>();
            opvolts = 480;
            opfreq = 60;
            hundredpercpower = 100;
            safetymaxkw = 100;
            configloadbanks = true;
        }
    }
}
