// Host stand-in (not part of the product): the label program's format information control
// (ELABELINFOLib), which COM cannot activate on Mono. Same assembly and class names as the interop
// library 005/011 build, so the programs run with it here. A format file is read in this stand-in's
// own plain text form, one TAB-separated line each:
//   Model<TAB><printer model>
//   Field<TAB><name><TAB><source><TAB><prompt 1><TAB><prompt 2><TAB><prompt 3><TAB><max length>
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace ELABELINFOLib
{
    public interface Ifield
    {
        string Name { get; }
        string Source { get; }
        string PromptLine1 { get; }
        string PromptLine2 { get; }
        string PromptLine3 { get; }
        int MaxFieldLength { get; }
    }

    public class ELabelInfoClass
    {
        private class Field : Ifield
        {
            public string Name { get; set; }
            public string Source { get; set; }
            public string PromptLine1 { get; set; }
            public string PromptLine2 { get; set; }
            public string PromptLine3 { get; set; }
            public int MaxFieldLength { get; set; }
        }

        private readonly List<Ifield> fields = new List<Ifield>();

        /// <summary>
        /// The label program's folder, as its installation registers it; "" when it is not registered.
        /// </summary>
        public static string ProgramFolder =>
            (string)Registry.GetValue(@"HKEY_LOCAL_MACHINE\Software\Microsoft\Windows\CurrentVersion\App Paths\easy.exe", "Path", "") ?? "";

        /// <summary>
        /// Whether the format named last was found and read.
        /// </summary>
        public bool FormatLoaded { get; private set; }

        /// <summary>
        /// Loads the format file: its printer model and its variable fields.
        /// </summary>
        public string FormatName
        {
            set
            {
                fields.Clear();
                PrinterModel = "";
                FormatLoaded = File.Exists(value);
                if (!FormatLoaded)
                    return;
                foreach (string line in File.ReadAllLines(value))
                {
                    string[] parts = line.Split('\t');
                    if (parts[0] == "Model" && parts.Length > 1)
                        PrinterModel = parts[1];
                    else if (parts[0] == "Field" && parts.Length == 7)
                        fields.Add(new Field { Name = parts[1], Source = parts[2], PromptLine1 = parts[3], PromptLine2 = parts[4], PromptLine3 = parts[5], MaxFieldLength = int.Parse(parts[6]) });
                }
            }
        }

        public string PrinterModel { get; private set; } = "";

        public int FieldCount => fields.Count;

        /// <summary>
        /// The field at a 1-based index.
        /// </summary>
        public Ifield get_Field(int Index)
        {
            return fields[Index - 1];
        }
    }
}
