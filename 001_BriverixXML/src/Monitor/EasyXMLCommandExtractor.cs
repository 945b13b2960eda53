using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Xml;
using ELABELINFOLib;
using Briverix.XML.Monitor;

namespace Briverix.XML.Monitor
{
	/// <summary>
	/// Picks the SAP or the Oracle parser by the file's root element. When the DTD is missing, the
	/// type can't be read or parsing fails, formats stays an empty list and formatdefaults stays
	/// null.
	/// </summary>
	public class EasyXMLCommandExtractor 
	{
		public ArrayList formats = new ArrayList();
		public format formatdefaults;

		/// <summary>
		/// Without a log, every failure below is silent and only shows as an empty formats list.
		/// </summary>
		public EasyXMLCommandExtractor(string XMLFileName, ELabelInfoClass axELabelInfoControl) : this(XMLFileName, null, axELabelInfoControl) 
		{
		}

        public EasyXMLCommandExtractor(string XMLFileName, EventLog LogToUse, ELabelInfoClass axELabelInfoControl)
        {
            string XMLFileDirectory = Path.GetDirectoryName(XMLFileName);
            // label.dtd has to sit in the same folder as the XML file. If it doesn't, nothing is
            // parsed.
            if (!File.Exists(XMLFileDirectory + "\\label.dtd"))
            {
                LogToUse?.WriteEntry("Label.DTD does not exist in the monitored folder. Run the XML Configuration to restore this file.", EventLogEntryType.Error);
                return;
            }
            int XMLType = XmlFileIsSAP(XMLFileName, LogToUse);
            // XmlFileIsSAP has already logged the reason.
            if (XMLType == -1)
                return;				/* Couldn't parse the file enough to tell if it was SAP or Oracle */
            if (XMLType == 1)		/* It's a SAP XML file */
            {
                SAPXMLParser MyParser = new SAPXMLParser(XMLFileName, LogToUse, axELabelInfoControl);
                // Parser output is taken only on success, so a failed parse never replaces the
                // empty defaults.
                if (MyParser.XMLFileParsed)
                {
                    formats = MyParser.Formats;
                    formatdefaults = MyParser.DefaultFormatData;
                }
            }
            else
            {
                OracleXMLParser MyParser = new OracleXMLParser(XMLFileName, LogToUse);
                if (MyParser.XMLFileParsed)
                {
                    formats = MyParser.Formats;
                    formatdefaults = MyParser.DefaultFormatData;
                }
            }
		}

		/// <summary>
		/// Returns 1 when the third node read is named smartxsf, 0 for any other name, and -1 when
		/// reading throws. Only the third node is checked, so the declaration and the DOCTYPE must
		/// come first, in that order.
		/// </summary>
		private int XmlFileIsSAP(string XMLFileName, EventLog LogToUse)
		{			
            /* Called by the constructor to tell if the file is an Oracle XML file or a SAP XML file */

            XmlTextReader xr = null;
            XmlReader r = null;
            try
            {
                xr = new XmlTextReader(XMLFileName);
                xr.XmlResolver = null;

                // parses the DOCTYPE without resolving external resources, and does not perform any validation
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.DtdProcessing = DtdProcessing.Parse;    // accepts the DOCTYPE
                settings.ValidationType = ValidationType.None;   // no validation at all
                settings.XmlResolver = null;                     // external DTD and entities are not resolved

                r = XmlReader.Create(xr, settings);

                xr.Read();	/* <xml?> */
                xr.MoveToElement();
                xr.Read();  /* <!DOCTYPE ...> */
                xr.MoveToElement();
                xr.Read();  /* <printing> */
                if (xr.Name.Equals("smartxsf"))
                {
                    return 1;				/* SAP XML file */
                }
                return 0;					/* Oracle XML file */
            }
            catch (Exception E)
            {
                LogToUse?.WriteEntry(XMLFileName + "\n" + E.Message, EventLogEntryType.Error);
                if (xr != null)
                    xr.Close();
                return -1;
            }
            finally
            {
                xr.Close();
            }
		}
	}
}
