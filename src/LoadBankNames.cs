/*
 * Keeps a mapping from load bank uid to display name and stores it as XML in the application data
 * folder. LoadBankNameList holds the items and does insert-or-update and lookup by uid.
 * LoadBankNamesFile owns one list and reads or writes it through a single shared XmlSerializer.
 * Save and Load return 0 on success, and -1 after printing the exception details to the console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Multi_View
{
  public class LoadBankNames
  {
    private const string LOADBANKNAMES_FNAME = "LoadBankNames.xml";

    // serialization 

    [XmlType("LoadBankNameItem")]
    public class LoadBankNameItem
    {
      [XmlElement("name", DataType = "string")]
      public string name;
      [XmlElement("uid", DataType = "string")]
      public string uid;
    }

    [XmlType("LoadBankNameList")]
    public class LoadBankNameList
    {
      [XmlElement("Version")]
      public string ver;

      [XmlArray("LoadBankNamesList")]
      [XmlArrayItem("LoadBankNameItem")]
      public List<LoadBankNameItem> m_LoadBankNames { get; set; }

      public LoadBankNameList()
      {
        // The constructor calls Reset, so a new list starts with a non-null empty item list.
        // XmlSerializer also calls this parameterless constructor before it fills in the read
        // values.
        Reset();
      }

      public void Reset()
      {
        ver = "";
        m_LoadBankNames = new List<LoadBankNameItem>();
      }

      public void Add( string uid, string name )
      {
        // Adds a new item or updates an existing one, keyed by uid. Only the first item with that
        // uid is changed. For example, Add("7","A") followed by Add("7","B") leaves a single item
        // named "B", so Add never creates duplicate uids.
        bool bFound = false;
        foreach( LoadBankNameItem LBNItem in m_LoadBankNames )
        {
          if( LBNItem.uid == uid )
          {
            bFound = true;
            if( LBNItem.name != name )
            {
              LBNItem.name = name;
            }
            break;
          }
        }

        if( bFound == false )
        {
          LoadBankNameItem NewLBNItem = new LoadBankNameItem();
          NewLBNItem.name = name;
          NewLBNItem.uid  = uid;
          m_LoadBankNames.Add( NewLBNItem );
        }
      }

      public string GetName( string uid )
      {
        foreach( LoadBankNameItem LBNItem in m_LoadBankNames )
        {
          if( LBNItem.uid == uid )
          {
            return LBNItem.name;
          }
        }
        // An unknown uid returns the empty string, so callers cannot tell it apart from a uid
        // stored with an empty name.
        return "";
      }
    } // LoadBankNameList


    private static XmlSerializer m_Serializer = new XmlSerializer( typeof( LoadBankNameList ) );

    public class LoadBankNamesFile
    {
      public LoadBankNameList m_LBNames;

      public LoadBankNamesFile()
      {
        m_LBNames = new LoadBankNameList();
      }

      // Save load bank names to file.
      public int Save()
      {
        // A null list counts as success, and nothing is written.
        if( m_LBNames == null )
        {
          return 0;
        }

        string szFP = MultiView.GetMyAppDataFPath( LOADBANKNAMES_FNAME );

        try
        {
          // FileMode.Create replaces any existing file with the new serialized list.
          using( FileStream fStreamSave = new FileStream( szFP, FileMode.Create ) )
          {
            m_Serializer.Serialize( fStreamSave, m_LBNames );
          }
        }
        catch( Exception e )
        {
          Console.WriteLine( "--------- Outer Exception Data ---------" );
          WriteExceptionInfo( e );

          // Prints the outer exception and at most one inner exception.
          Exception inner = e.InnerException;
          if( inner != null )
          {
            Console.WriteLine( "--------- Inner Exception Data ---------" );
            WriteExceptionInfo( inner );
            inner = inner.InnerException;
          }

          return -1;
        }

        return 0;
      } //~Save

      // Load load bank names from file.
      public int Load()
      {
        // The held list is replaced before reading. A missing file then gives an empty list with
        // result 0, and a failed read leaves the list empty.
        m_LBNames = new LoadBankNameList();

        string szFP = MultiView.GetMyAppDataFPath( LOADBANKNAMES_FNAME );

        if( File.Exists( szFP ) )
        {
          try
          {
            using( FileStream fStreamLoad = new FileStream( szFP, FileMode.Open ) )
            {
              m_LBNames = (LoadBankNameList)m_Serializer.Deserialize( fStreamLoad );
            }
          }
          catch( Exception e )
          {
            Console.WriteLine( "--------- Outer Exception Data ---------" );
            WriteExceptionInfo( e );

            Exception inner = e.InnerException;
            if( inner != null )
            {
              Console.WriteLine( "--------- Inner Exception Data ---------" );
              WriteExceptionInfo( inner );
              inner = inner.InnerException;
            }

            return -1;
          }
        }

        return 0;
      } //~Load

      /// <summary>
      /// Prints the message, type, source, stack trace and target site of a single exception,
      /// without following its inner exceptions.
      /// </summary>
      public void WriteExceptionInfo( Exception ex )
      {
        Console.WriteLine( "Message: {0}", ex.Message );
        Console.WriteLine( "Exception Type: {0}", ex.GetType().FullName );
        Console.WriteLine( "Source: {0}", ex.Source );
        Console.WriteLine( "StrackTrace: {0}", ex.StackTrace );
        Console.WriteLine( "TargetSite: {0}", ex.TargetSite );
      } //~WriteExceptionInfo
    } //~LoadBankNamesFile

  } // LoadBankNames
} // Multi_View
