/*
 * Turns an XML file into print formats, using a label-info control to learn which field names the
 * chosen format contains. ReadXMLFile walks the nodes and sends elements without attributes to
 * GetJobData. GetJobData picks up the format name, copies, printer and title, and on the format
 * name loads the control's field names into a list sorted by myAttributeComparer. For elements
 * with attributes, each attribute value is looked up in that list, and a match adds the field's
 * name and value to the current format. A field seen a second time closes the current format and
 * starts the next with the same job data.
 */
using System;
using System.IO;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections;
using ELABELINFOLib;

namespace Briverix.XML.Monitor
{
	/// <summary>
	/// The SAPXMLParser class
	///		Parses an SAP XML file, creating Designer format.
	/// </summary>
	public class SAPXMLParser : XMLParserBase
	{
		ELABELINFOLib.ELabelInfoClass ELabelInfo1;

		public SAPXMLParser(string XMLFileName, ELabelInfoClass axELabelInfoControl) : this(XMLFileName, null, axELabelInfoControl){}
		public SAPXMLParser(string XMLFileName, EventLog LogToUse, ELabelInfoClass axELabelInfoControl) : base(XMLFileName, LogToUse)
		{
			ELabelInfo1 = axELabelInfoControl;
			ExtractEasylabelCommands();
		}

		protected override void ExtractEasylabelCommands()
		{
			try
			{
				ReadXMLFile();
			}
			catch (Exception ex)
			{
				base.WriteErrorMessageToLog("Invalid SAP XML File: " + base.xmlFileName + "\n" + ex.Message);
			}
			finally
			{
				xmlTextReader.Close();
			}
		}

		private void ReadXMLFile()
		{
			ArrayList whenPrintedNames = new ArrayList();
			ArrayList whenPrintedFieldsFound= new ArrayList();

			whenPrintedFieldsStruct theFieldsInfo = new whenPrintedFieldsStruct();
			format theCurrentFormat = new format();

			CreateFormat(ref theCurrentFormat);

			myAttributeComparer myComparer  = new myAttributeComparer();

			xmlTextReader.Read(); 

			while (xmlTextReader.Read())
			{
				int indx = 0;
				xmlTextReader.MoveToElement();

				if (!xmlTextReader.HasAttributes)
				{
					// The lists are passed by ref because the form element replaces them with new
					// ones, and the caller must see those.
					GetJobData(ref theCurrentFormat, ref whenPrintedNames, ref whenPrintedFieldsFound, ref myComparer);
				}
				else
				{
					xmlTextReader.MoveToAttribute(0);
					indx = xmlTextReader.AttributeCount;

					// Until a form element has loaded field names, attribute-bearing elements are
					// skipped, so the form must come before the field data.
					if (whenPrintedNames.Count > 0)
					{
						while (indx > 0)
						{
							int tmp = xmlTextReader.AttributeCount-indx;
							xmlTextReader.MoveToAttribute(tmp);
							indx--;
							// The attribute's value, not its name, is taken as the field name.
							string FieldName = xmlTextReader.GetAttribute(tmp);

							int index;
							// The search uses the same comparer as the sort, without which
							// BinarySearch could miss; e.g. "PART-NO" finds "PART_NO".
							if ((index = whenPrintedNames.BinarySearch(FieldName, myComparer)) >= 0)
							{
								// A repeat of a field already filled marks the next record, so the
								// current format is stored and a new one keeps the job data with
								// all flags cleared.
								if ((bool)whenPrintedFieldsFound[index])
								{
									formats.Add(theCurrentFormat);

									CreateFormat(ref theCurrentFormat,
											theCurrentFormat.formatName,
											theCurrentFormat.formatCount,
											theCurrentFormat.printerName,
											theCurrentFormat.jobDescription);

									for (int loop = 0; loop < whenPrintedFieldsFound.Count; loop++)
									{
										whenPrintedFieldsFound[loop] = false;
									}

								}
								whenPrintedFieldsFound[index] = true;
								EasylabelVariableNames remapFieldname = new EasylabelVariableNames();
								theFieldsInfo.whenPrintedFieldName = remapFieldname.RemapVariableName((string)whenPrintedNames[index]);
								theFieldsInfo.whenPrintedFieldValue = xmlTextReader.ReadString();
								theCurrentFormat.theWhenPrintedFields.Add(theFieldsInfo);
							}
						}


					}

				}


			}

			// The last record has no repeat to close it, so it is stored here; a file with no
			// field data still yields one format.
			formats.Add(theCurrentFormat);


		}

		private void GetJobData(ref format theFormat, ref ArrayList whenPrintedNames, ref ArrayList whenPrintedFieldsFound, ref myAttributeComparer myComparer)
		{

			switch(xmlTextReader.Name)
			{
				case "form":
					theFormat.formatName = xmlTextReader.ReadString();
					ELabelInfo1.FormatName = theFormat.formatName;


					whenPrintedNames = new ArrayList(ELabelInfo1.FieldCount);
					whenPrintedFieldsFound= new ArrayList(ELabelInfo1.FieldCount);

					for (int loop=0; loop < ELabelInfo1.FieldCount; loop++)
					{
						
						// Fields are numbered from 1 in the control, and nameless ones get a flag
						// but no name.
						if (ELabelInfo1.get_Field(loop+1).Name != "")
						{
							whenPrintedNames.Add(ELabelInfo1.get_Field(loop+1).Name);
						}
						whenPrintedFieldsFound.Add(false);
					}
					whenPrintedNames.Sort(myComparer);
					break;

				case "tdcopies":
					theFormat.formatCount = Convert.ToUInt16(xmlTextReader.ReadString());
					break;

				case "output-device":
					theFormat.printerName = xmlTextReader.ReadString();
					break;

				case "tdcovtitle":
					theFormat.jobDescription = xmlTextReader.ReadString();
					break;

				default:
					break;
			}

		}

	}

	public class myAttributeComparer : IComparer
	{
		/// <summary>
		/// Treats '-', '.' and '_' alike and remaps both names before comparing, so "A-B", "A.B"
		/// and "A_B" are the same key.
		/// </summary>
		public int Compare(object x, object y)
		{
			string a = (string)x;
			string b = (string)y;
		
			a = a.Replace('-', '_');
			b = b.Replace('-', '_');

			a = a.Replace('.', '_');
			b = b.Replace('.', '_');
			
			EasylabelVariableNames remapFieldname = new EasylabelVariableNames();
			a = remapFieldname.RemapVariableName(a);
			b = remapFieldname.RemapVariableName(b);

			return a.CompareTo(b);
		}
	}
}
