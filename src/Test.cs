using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Multi_View
{

    /// <summary>
    /// Describes one test as a name plus an ordered list of test points; XmlSerializer writes the
    /// points inside a TestPointList element, one TestPoint element each.
    /// </summary>
    public class Test
    {
        //General Test info--------------------------------------------
        [XmlElement("TestName", DataType = "string")] public string name { get; set; }

        //Test Point List-------------------------------------------
        [XmlArray("TestPointList"), XmlArrayItem("TestPoint")] public List<TestPoint> testpointlist = new List<TestPoint>();


        /// <summary>
        /// XmlSerializer needs this parameterless constructor and runs it before assigning values,
        /// so a missing TestName element leaves name empty rather than null.
        /// </summary>
        public Test()
        {
            Reset();
        }
        /// <summary>
        /// Clears only the name; entries already in testpointlist stay.
        /// </summary>
        public void Reset()
        {
            name = "";
        }

    }

    /// <summary>
    /// Root of a serialized test script: header strings, current-run state and the tests, each
    /// nested under TestList.
    /// </summary>
    public class TestScriptFile
    {
        //General Test Script info--------------------------------------------
        [XmlElement("version", DataType = "string")] public string ver { get; set; }
        [XmlElement("Test Script Name", DataType = "string")] public string name { get; set; }
        [XmlElement("SelectedTest", DataType = "string")] public string selectedtest { get; set; }

        //Current Test flags-----------------------------------------
        [XmlElement("CurrentTestActive")] public Boolean currtestactive { get; set; }
        [XmlElement("CurrentTest", DataType = "string")] public string currtestname { get; set; }
        [XmlElement("CurrentTestPoint", DataType = "string")] public string currtestpointname { get; set; }
        [XmlElement("CurrentTestTime")] public DateTime currtesttime { get; set; }

        [XmlElement("TestScriptDesc", DataType = "string")] public string desc { get; set; }  //text description
        [XmlElement("TestScriptRev", DataType = "string")] public string rev { get; set; }

        //Test List-------------------------------------------
        [XmlArray("TestList"), XmlArrayItem("Test")] public List<Test> testlist = new List<Test>();


        /// <summary>
        /// Runs before deserialization, so absent version, name, description or revision elements
        /// come back as empty strings.
        /// </summary>
        public TestScriptFile()
        {
            Reset();
        }
        /// <summary>
        /// Resets four strings only; selectedtest, the current-test fields and testlist keep their
        /// values.
        /// </summary>
        public void Reset()
        {
            ver = "";
            name = "";
            desc = "";
            rev = "";
        }


    }
}
