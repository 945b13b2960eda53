namespace Briverix.XML.Generator
{
	/// <summary>
	/// A field of a format whose value is given when printing: its name, the help text the grid shows,
	/// the value entered and the longest value it takes (0 for no limit).
	/// </summary>
	public class WhenPrintedFields
	{
		public string Name { get; set; }
		public string Description { get; set; }
		public string Data { get; set; }
		public int MaxLength { get; set; }
	}
}
