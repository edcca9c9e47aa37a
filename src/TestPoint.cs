/*
 * Holds the settings of one test point as public properties that XmlSerializer maps to the named
 * XML elements, so test points can be written out and read back as XML. The parameterless
 * constructor calls Reset, so every new object starts from the same defaults. The copy constructor
 * copies each property one by one, so that later edits to the copy do not show up in the source
 * object.
 */
using System.Windows.Forms;

using System.Xml;
using System.Xml.Serialization;

using System.IO.Compression;

namespace Multi_View {
    /**
     * TestPoint.cs -- A class which declares a test point.
     **/
    public class TestPoint {
        // Scenario name
        [XmlElement("TestPointName", DataType = "string")]
        public string name { get; set; }
        // Snapshot begin and end
        [XmlElement("SnapshotStart")]
        public bool snapstart { get; set; }
        [XmlElement("SnapshotEnd")]
        public bool snapend { get; set; }
        // Start waveform and waveform duration
        [XmlElement("Waveform")]
        public bool waveform { get; set; }
        [XmlElement("WaveformDuration")]
        public int wavedur { get; set; }
        // Enable load bank
        [XmlElement("EnableLoadBank")]
        public bool enableLoadBank { get; set; }
        // Autocomplete begin
        [XmlElement("AutoComplete")]
        public bool autocomplete { get; set; }
        // Add a load (% or MW)
        [XmlElement("InitialLoad")]
        public int initialload { get; set; }
        [XmlElement("InitialLoadType")]
        public string initialloadtype { get; set; }
        [XmlElement("InitialLoadDuration")]
        public int initialloaddur { get; set; }
        // Test load which replaces initial load
        [XmlElement("TestLoad")]
        public int testload { get; set; }
        [XmlElement("TestLoadType")]
        public string testloadtype { get; set; }
        [XmlElement("TestLoadDuration")]
        public int testloaddur { get; set; }
        // Simulation state changes
        [XmlElement("SimFName")]
        public string simfname { get; set; }
        [XmlElement("SimNewState")]
        public int simnewstate { get; set; }
        [XmlElement("SimStartState")]
        public int simstartstate { get; set; }
        [XmlElement("SimEndState")]
        public int simendstate { get; set; }
        // Test complete?
        [XmlElement("Complete")]
        public bool complete { get; set; }
        
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. When it reads XML it builds the
        /// object here and then sets only the elements it finds, so any element missing from the
        /// file keeps the value Reset gives it.
        /// </summary>
        public TestPoint() {
            Reset();
        }

        /**
         * Copy constructor. [2021-F]
         *   Needed to prevent reference copies.
         **/
        public TestPoint(TestPoint tp) {
            // The property list here must match the property list in Reset. A property added to
            // the class but left out here keeps its type default in the copy. Passing null throws
            // when tp.name is read.
            name = tp.name;
            snapstart = tp.snapstart;
            snapend = tp.snapend;
            waveform = tp.waveform;
            wavedur = tp.wavedur;
            enableLoadBank = tp.enableLoadBank;
            autocomplete = tp.autocomplete;
            initialload = tp.initialload;
            initialloadtype = tp.initialloadtype;
            initialloaddur = tp.initialloaddur;
            testload = tp.testload;
            testloadtype = tp.testloadtype;
            testloaddur = tp.testloaddur;
            simfname = tp.simfname;
            simnewstate = tp.simnewstate;
            simstartstate = tp.simstartstate;
            simendstate = tp.simendstate;
            complete = tp.complete;
        }

        /**
         * Reset
         *   Makes sure these values are defaulted if TestPoints are added,
         *   changed, etc
         **/
        public void Reset() {
            name = "";
            snapstart = false;
            snapend = false;
            waveform = false;
            wavedur = 0;
            enableLoadBank = false;
            autocomplete = false;
            initialload = 0;
            // The load type strings default to "%", the percent form of the "% or MW" choice named
            // in the field comments.
            initialloadtype = "%";
            initialloaddur = 0;
            testload = 0;
            testloadtype = "%";
            testloaddur = 0;
            simfname = "";
            // The new simulation state defaults to 1, while the start and end states default to 0.
            simnewstate = 1;
            simstartstate = 0;
            simendstate = 0;
            complete = false;
        }
    } // class TestPoint
} // namespace Multi_View
