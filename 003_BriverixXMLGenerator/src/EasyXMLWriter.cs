using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace Briverix.XML.Generator
{
	/// <summary>
	/// Writes the print request file that the XML monitor reads: a labels element validated against
	/// label.dtd, one label element per format (format, quantity, duplicates, printer and job name)
	/// holding a variable element per field value entered.
	/// </summary>
	public class EasyXMLWriter
	{
		private readonly string xmlFileName;
		private readonly List<Format> formats = new List<Format>();

		public EasyXMLWriter(string XMLFileName)
		{
			xmlFileName = XMLFileName;
		}

		public void AddFormat(Format TheFormat)
		{
			formats.Add(TheFormat);
		}

		public void RemoveFormat(Format TheFormat)
		{
			formats.Remove(TheFormat);
		}

		public void WriteXMLFile()
		{
			XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (XmlWriter writer = XmlWriter.Create(xmlFileName, settings))
			{
				writer.WriteStartDocument();
				writer.WriteDocType("labels", null, "label.dtd", null);
				writer.WriteStartElement("labels");
				foreach (Format format in formats)
				{
					writer.WriteStartElement("label");
					writer.WriteAttributeString("_FORMAT", format.FormatName);
					writer.WriteAttributeString("_QUANTITY", format.FormatCount);
					writer.WriteAttributeString("_DUPLICATES", format.BatchSize);
					writer.WriteAttributeString("_PRINTERNAME", format.PrinterName);
					if (format.JobDescription != null)
						writer.WriteAttributeString("_JOBNAME", format.JobDescription);
					foreach (WhenPrintedFields field in format.TheWhenPrintedFields ?? new WhenPrintedFields[0])
					{
						if (field.Data != null)
						{
							writer.WriteStartElement("variable");
							writer.WriteAttributeString("name", field.Name);
							writer.WriteString(field.Data);
							writer.WriteEndElement();
						}
					}
					// The monitor takes a label's end tag as the end of its job, so it is always written.
					writer.WriteFullEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
		}
	}
}
