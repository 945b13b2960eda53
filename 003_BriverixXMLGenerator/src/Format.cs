namespace Briverix.XML.Generator
{
	/// <summary>
	/// One label format of a request file, as the wizard collected it: the counts as typed, the format
	/// file, the job description (null for none), the printer and the when-printed field values (null
	/// when the format has none).
	/// </summary>
	public class Format
	{
		public string FormatCount { get; set; }
		public string BatchSize { get; set; }
		public string FormatName { get; set; }
		public string JobDescription { get; set; }
		public string PrinterName { get; set; }
		public WhenPrintedFields[] TheWhenPrintedFields { get; set; }
	}
}
