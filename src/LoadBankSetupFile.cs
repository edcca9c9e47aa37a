/*
 * Keeps the load bank setup as an XML file in the application data folder. Save writes m_Setup,
 * stamping its version first and retrying on I/O errors. Load replaces m_Setup with the file's
 * contents when the file exists. Both return 0 on success and -1 on failure, and print errors to
 * the console through WriteExceptionInfo.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Multi_View
{
    public class LoadBankSetupFile
    {
        /// <summary>
        /// Starts as a new object, so callers that read it before Load, or when no file exists,
        /// never get null.
        /// </summary>
        public LoadBankSetupInfo m_Setup = new LoadBankSetupInfo();

        /// <summary>
        /// Built once for the setup type and shared by every instance.
        /// </summary>
        static XmlSerializer m_Serializer = new XmlSerializer(typeof(LoadBankSetupInfo));
        const string LOADBANKSETUP_FNAME = "LoadBankSetup.xml";
        const string LOADBANKSETUP_VER = "0";

        public int Save()
        {
            if (m_Setup == null)
            {
                return -1;
            }
            string fullpath = MultiView.GetMyAppDataFPath(LOADBANKSETUP_FNAME);
            // Each save stamps this version, replacing whatever Load read.
            m_Setup.ver = LOADBANKSETUP_VER;
            // An IOException is retried 100 ms later. The sixth failure raises the count to 6, so
            // at most six writes are tried before -1 is returned.
            int retry_count = 0;
            while(true)
            {
                try
                {
                    using (FileStream writer = new FileStream(fullpath, FileMode.Create))
                    {
                        m_Serializer.Serialize(writer, m_Setup);
                        // Flush(true) pushes the data through to disk before the stream is closed.
                        writer.Flush(true);
                    }
                }
                catch (System.IO.IOException ex)
                {
                    Console.WriteLine(ex);
                    retry_count++;
                    if (retry_count > 5)
                    {
                        return -1;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(100);
                        continue; // Try again...
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("--------- Outer Exception Data ---------");
                    WriteExceptionInfo(ex);
                    // XmlSerializer wraps its errors in an InvalidOperationException, so the cause
                    // is in the inner exception.
                    ex = ex.InnerException;

                    if (ex != null)
                    {
                        Console.WriteLine("--------- Inner Exception Data ---------");
                        WriteExceptionInfo(ex);
                        ex = ex.InnerException;
                    }
                    return -1;
                } // fall out with success...
                break; // break out of loop...
            }
            return 0;
        }

        public int Load()
        {
            string fullpath = MultiView.GetMyAppDataFPath(LOADBANKSETUP_FNAME);
            // A missing file counts as success and leaves m_Setup unchanged.
            if (!File.Exists(fullpath))
            {
                Console.WriteLine("LoadBankSetupFile not loaded - Doesn't exist.");
                return 0;
            }
            try
            {
                using (FileStream Reader = new FileStream(fullpath, FileMode.Open))
                {
                    // m_Setup is assigned only after deserialization succeeds, so it keeps its old
                    // value on any failure.
                    m_Setup = (LoadBankSetupInfo)m_Serializer.Deserialize(Reader);
                    return 0;
                }
            }
            catch (System.IO.IOException ex)
            {
                Console.WriteLine(ex);
            }
            catch (Exception ex)
            {
                Console.WriteLine("--------- Outer Exception Data ---------");
                WriteExceptionInfo(ex);
                ex = ex.InnerException;

                if (ex != null)
                {
                    Console.WriteLine("--------- Inner Exception Data ---------");
                    WriteExceptionInfo(ex);
                }
                return -1;
            }
            // Reached only after an IOException, which is printed without the inner-exception
            // detail.
            return -1;
        }

        public static void WriteExceptionInfo(Exception ex)
        {
            Console.WriteLine("Message: {0}", ex.Message);
            Console.WriteLine("Exception Type: {0}", ex.GetType().FullName);
            Console.WriteLine("Source: {0}", ex.Source);
            Console.WriteLine("StrackTrace: {0}", ex.StackTrace);
            Console.WriteLine("TargetSite: {0}", ex.TargetSite);
        }
    }
}
