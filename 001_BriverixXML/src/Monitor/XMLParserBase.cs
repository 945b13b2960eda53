/*
 * Holds what every parser shares: the text reader opened on the file, an optional event log, the
 * list of parsed formats, the default format data and a parsed flag. Subclasses call the base
 * constructor and then run their own ExtractEasylabelCommands from their constructors.
 * WriteErrorMessageToLog is the one place that clears XMLFileParsed, so any logged error marks the
 * file as not parsed even when no log is given. Because format is a struct, CreateFormat takes it
 * by ref and gives it a fresh list, keeping stored formats from sharing fields.
 */
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;

namespace Briverix.XML.Monitor
{
	#region Structs used by all lib Types

	public struct format
	{
		public string formatName;
		public int    formatCount;
		public int    batchSize;
		public string printerName;
		public string jobDescription;
		public ArrayList theWhenPrintedFields;
	}

	public struct whenPrintedFieldsStruct
	{
		public string whenPrintedFieldName;
		public string whenPrintedFieldValue;
	}


	#endregion

	public abstract class XMLParserBase
	{
		#region Common member variables

			protected XmlReader 		 xmlValidatingReader;
			protected XmlTextReader		 xmlTextReader;
			protected EventLog			 myEventLog;
			protected string			 xmlFileName = "";

			public    format			 defaultformatdata;
		#endregion

		#region Public member variables

			public ArrayList Formats
			{
				get {return formats;}
			}

			public format DefaultFormatData 
			{
				get{return defaultformatdata;}
			}

			public bool XMLFileParsed
			{
				get	{return xmlFileParsed;}
			}

			protected ArrayList formats = new ArrayList();
			protected bool		xmlFileParsed = true;

		#endregion

		#region structors

			public XMLParserBase(string XMLFileName) : this(XMLFileName, null) {}
			public XMLParserBase(string XMLFileName, EventLog LogToUse)
			{
				xmlFileName  = XMLFileName;
				myEventLog = LogToUse;
				xmlTextReader = new XmlTextReader(XMLFileName);
				// A null resolver means no external resources are fetched unless a subclass sets
				// one.
				xmlTextReader.XmlResolver = null;
			}
		#endregion

		#region common methods


		protected void ValidationFailed(object sender, ValidationEventArgs e, string message)
			{
				WriteErrorMessageToLog(message + 
					xmlFileName + "\n" +
					e.Message
					);
			}

			protected void WriteErrorMessageToLog(string MessageToWrite)
			{
				if (myEventLog != null) 
				{myEventLog.WriteEntry(MessageToWrite, EventLogEntryType.Error);}
	    
				xmlFileParsed = false;
			} 

			protected void CreateFormat(ref format NewFormat)
			{
				CreateFormat(ref NewFormat, "", 0, "", "");
			}

			protected void CreateFormat(ref format NewFormat,
				string FormatName, int FormatCount, string PrinterName, string JobDescription)
			{
				NewFormat.formatName    = FormatName;
				NewFormat.formatCount   = FormatCount;
				NewFormat.printerName   = PrinterName;
				NewFormat.jobDescription= JobDescription;
				NewFormat.theWhenPrintedFields = new System.Collections.ArrayList();
			}

		#endregion


		protected abstract void ExtractEasylabelCommands();
	}
}
