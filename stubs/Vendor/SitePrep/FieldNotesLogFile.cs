// Stands in for the monitor maker's site file library (SitePrep): the field notes file FieldNotes.lgd,
// here a header (version, site ID) followed by one record per note (time, event id, text).
using System;
using System.Collections.Generic;
using System.IO;

namespace SitePrep
{
    public class FileHeader
    {
        public int version = 1;
        public string siteid = "";
    }

    public static class FieldNotesLogFile
    {
        public class FieldNote
        {
            public DateTime dt;
            public int evid;
            public string fieldnote;
        }

        // Adds the file's notes to fieldnotes and fills hdr; false when the file cannot be read.
        public static bool ImportFieldNotes(string fpath, ref FileHeader hdr, List<FieldNote> fieldnotes)
        {
            try
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(fpath)))
                {
                    hdr = new FileHeader { version = reader.ReadInt32(), siteid = reader.ReadString() };
                    while (reader.BaseStream.Position < reader.BaseStream.Length)
                        fieldnotes.Add(new FieldNote { dt = new DateTime(reader.ReadInt64()), evid = reader.ReadInt32(), fieldnote = reader.ReadString() });
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public static bool ExportFieldNotes(List<FieldNote> fieldnotes, FileHeader hdr, string fpath)
        {
            try
            {
                using (BinaryWriter writer = new BinaryWriter(File.Create(fpath)))
                {
                    writer.Write(hdr.version);
                    writer.Write(hdr.siteid);
                    foreach (FieldNote note in fieldnotes)
                    {
                        writer.Write(note.dt.Ticks);
                        writer.Write(note.evid);
                        writer.Write(note.fieldnote);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }
    }
}
