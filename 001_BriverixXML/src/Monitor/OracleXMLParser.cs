/*
 * Reads a DTD-validated XML file of labels, label and variable elements and turns it into a list
 * of print formats plus one set of defaults. The constructor wraps the base class's text reader in
 * a validating reader and parses at once, so the results are ready when construction returns.
 * ExtractEasylabelCommands walks the nodes in order and starts a fresh format at each label tag.
 * It sends every attribute to ReadAttributeValue and checks other element names with
 * CheckForValidName. Any exception or validation error is logged through the base class, which
 * marks the file as not parsed, and the reader is closed in every case.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Diagnostics;

namespace Briverix.XML.Monitor
{
	/// <summary>
	/// The OracleXMLParser class
	///		Parses an Oracle XMLInsert XML file, creating Designer format.
	/// </summary>
	public class OracleXMLParser: XMLParserBase
	{
		public OracleXMLParser(string XMLFileName) : this(XMLFileName, null) {}
		public OracleXMLParser(string XMLFileName, EventLog LogToUse) : base(XMLFileName, LogToUse)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// The DTD is parsed and validated; an external one (label.dtd) is read from beside
			// the file.
			settings.DtdProcessing = DtdProcessing.Parse;
			settings.ValidationType = ValidationType.DTD;
			// The base constructor set the text reader's resolver to null, so both the reader and
			// the settings get a URL resolver here for the external DTD to be fetched.
			settings.XmlResolver = xmlTextReader.XmlResolver = new XmlUrlResolver();
			// With a handler attached, validation errors are reported here instead of thrown, so
			// reading goes on while the file is still marked as not parsed.
			settings.ValidationEventHandler += new ValidationEventHandler(ValidationFailed); 

			xmlValidatingReader = XmlReader.Create(xmlTextReader, settings);
			ExtractEasylabelCommands();
		}

		void ValidationFailed(object sender, ValidationEventArgs e)
		{
			base.ValidationFailed(sender, e, "Invalid EASYLABEL/Oracle XML File: ");
		}

		protected override void ExtractEasylabelCommands()
		{
			try
			{
				bool     writeDefaultFormatData = false; 
				format   theFormat = new format();
				bool     firstLabel = false;


				xmlValidatingReader.Read(); 

				while (xmlValidatingReader.Read())
				{
					int indx = 0;
					// Returns from an attribute left by the previous pass to its element, so Name
					// and NodeType below describe the node itself.
					xmlValidatingReader.MoveToElement();


					if (xmlValidatingReader.Name == "label")
					{
						// A label's format is stored at its end tag. An empty <label/> has none, so
						// its format is stored when the next label starts or the file ends.
						if (firstLabel)
						{
							formats.Add(theFormat);
						}
						// True only for a start tag; an end tag </label> sets it false, so the
						// format just stored is not stored again by the next label or at the end.
						firstLabel = xmlValidatingReader.NodeType == XmlNodeType.Element;

						// Gives the new format its own ArrayList, while the struct already added
						// to formats keeps the old list, so their fields stay separate.
						CreateFormat(ref theFormat);
					}


					if (xmlValidatingReader.Name == "labels")
					{
						// Holds only for this node's attributes because it is cleared at the end
						// of each pass, so label attributes later go to theFormat.
						writeDefaultFormatData = true;
						
					}


					if (xmlValidatingReader.HasAttributes &&
						((xmlValidatingReader.Name == "variable") ||
						 (xmlValidatingReader.Name == "label")    ||
						 (xmlValidatingReader.Name == "labels")))
					{
						xmlValidatingReader.MoveToAttribute(0);
						indx = xmlValidatingReader.AttributeCount;
					}
					else
					{
						CheckForValidName();
					}

					// Visits the attributes in document order: with three attributes indx goes 3,
					// 2, 1, giving positions 0, 1, 2.
					while (indx > 0)
					{
						xmlValidatingReader.MoveToAttribute(
							xmlValidatingReader.AttributeCount-indx);
						indx--;
					
						switch(xmlValidatingReader.NodeType)
						{
							case XmlNodeType.Element:

								// This can only be the label tag
								if (xmlValidatingReader.Name != "label")
								{
									throw new Exception("Invalid Name: " + xmlValidatingReader.Name);
								}

								break;

							case XmlNodeType.Attribute:
								ReadAttributeValue(ref theFormat, writeDefaultFormatData);
								break;

							case XmlNodeType.Text:
								break;
						}
					}

					writeDefaultFormatData = false;

				}

				if (firstLabel)
				{
					formats.Add(theFormat);
				}
			}
			catch (Exception ex)
			{
				// Parsing stops at the first error, and formats stored before it stay in the list.
				base.WriteErrorMessageToLog("Invalid Oracle/EASYLABEL XML File: " + base.xmlFileName + "\n" + ex.Message);
			}
			finally
			{
				xmlValidatingReader.Close();
			}
		}

		/// <summary>
		/// Applies the current attribute to theFormat, or to defaultformatdata while the labels
		/// element is being read; an unknown attribute name throws, which ends the whole parse.
		/// </summary>
		private void ReadAttributeValue(ref format theFormat, bool writeDefaultFormatData)
		{
			whenPrintedFieldsStruct theFieldsInfo = new whenPrintedFieldsStruct();

			switch(xmlValidatingReader.Name)
			{

				//<variable name="fld1">literal text</variable>
				case "name":

					EasylabelVariableNames remapFieldname = new EasylabelVariableNames();
					theFieldsInfo.whenPrintedFieldName = remapFieldname.RemapVariableName(xmlValidatingReader.GetAttribute("name"));
					theFieldsInfo.whenPrintedFieldValue = xmlValidatingReader.ReadString();

					theFormat.theWhenPrintedFields.Add(theFieldsInfo);
					break;

				// <label _FORMAT="test.lbl">
				case "_FORMAT":
					string theFormatName = xmlValidatingReader.GetAttribute("_FORMAT");

					if (writeDefaultFormatData)
					{
						defaultformatdata.formatName = theFormatName;
					}
					else
					{
						theFormat.formatName = theFormatName;
					}
					break;

				// <label _QUANTITY="1">
				case "_QUANTITY":
					// Convert.ToUInt16 throws for non-numeric text and for values outside 0 to
					// 65535, e.g. "70000", which aborts the parse through the outer catch.
					int theFormatCount = Convert.ToUInt16(xmlValidatingReader.GetAttribute("_QUANTITY"));
					
					if (writeDefaultFormatData)
					{
						defaultformatdata.formatCount = theFormatCount;
					}
					else
					{
						theFormat.formatCount = theFormatCount;
					}
					break;

				// <label _DUPLICATES="1">
				case "_DUPLICATES":
					int theBatchSize = Convert.ToUInt16(xmlValidatingReader.GetAttribute("_DUPLICATES"));

					if (writeDefaultFormatData)
					{
						defaultformatdata.batchSize = theBatchSize;
					}
					else
					{
						theFormat.batchSize = theBatchSize;
					}
					break;

				// <label _PRINTERNAME="printername.bla">
				case "_PRINTERNAME":
					string thePrintername = xmlValidatingReader.GetAttribute("_PRINTERNAME");

					if (writeDefaultFormatData)
					{
						defaultformatdata.printerName = thePrintername;
					}
					else
					{
						theFormat.printerName = thePrintername;
					}
					break;
				
				// <label _JOBNAME="my favourit label format">
				case "_JOBNAME":
					string theJobDescription = xmlValidatingReader.GetAttribute("_JOBNAME");

					if (writeDefaultFormatData)
					{
						defaultformatdata.jobDescription = theJobDescription;
					}
					else
					{
						theFormat.jobDescription = theJobDescription;
					}
				break;

				// Ignore this ones!!
				case "_PAGES":
				case "SYSTEM":
				case "_PRINTERNUMBER":
					break;

				default:
					throw new Exception("Invalid Attribute: " + xmlValidatingReader.Name);
			}
		}


		
		private void CheckForValidName()
		{
			// An empty Name passes, as text and whitespace nodes have none; any other element name
			// throws.
			if ((xmlValidatingReader.Name != "variable") &&
				(xmlValidatingReader.Name != "label")    &&
				(xmlValidatingReader.Name != "labels")   &&
				(xmlValidatingReader.Name != ""))
			{
				throw new Exception("Invalid Name: " + xmlValidatingReader.Name);
			}
		}


	}
}
