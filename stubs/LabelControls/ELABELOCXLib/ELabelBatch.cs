// Host stand-in (not part of the product): the label program's batch and printer controls
// (ELABELOCXLib), which COM cannot activate on Mono. Same assembly and class names as the interop
// library 005 builds, so the programs run with it here. The label program's folder (App Paths
// easy.exe) holds its printers in printers.txt (name<TAB>model a line) and the print record,
// printed.txt: CreateJob appends each job as one TAB-separated line (job number, format, printer,
// batches, batch size, description, then name=value for each field) and numbers the jobs from 1.
// Format files are read by the info control stand-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ELABELINFOLib;

namespace ELABELOCXLib
{
    public class ELabelBatchClass
    {
        // Error numbers as the label program reports them in LastJobNumber.
        private const int FormatNotFound = -1, OtherPrinterType = -2, NoValidFormat = -3, UndefinedName = -4,
            PrinterNotFound = -6, NoFormatsSelected = -15;

        private readonly List<KeyValuePair<string, string>> fieldValues = new List<KeyValuePair<string, string>>();

        public string FormatName { get; set; } = "";
        public string PrinterName { get; set; } = "";
        public int Batches { get; set; }
        public int BatchSize { get; set; } = 1;
        public string JobDescription { get; set; } = "";
        public bool IgnoreFieldError { get; set; }
        public int LastJobNumber { get; set; }

        public static string PrintRecord => Path.Combine(ELabelInfoClass.ProgramFolder, "printed.txt");

        /// <summary>
        /// The value a field of the format gets in the next job.
        /// </summary>
        public void set_Field(string Name, string Value)
        {
            fieldValues.Add(new KeyValuePair<string, string>(Name, Value));
        }

        /// <summary>
        /// Prints the format with the values set since the last job: appends the job to the print
        /// record and sets LastJobNumber to its number, or to the error number.
        /// </summary>
        public void CreateJob(bool bfMonitorEvents)
        {
            LastJobNumber = Check();
            if (LastJobNumber == 0)
            {
                LastJobNumber = File.Exists(PrintRecord) ? File.ReadAllLines(PrintRecord).Length + 1 : 1;
                IEnumerable<string> record = new[] { "Job " + LastJobNumber, FormatName, PrinterName, Batches.ToString(), BatchSize.ToString(), JobDescription }
                    .Concat(fieldValues.Select(field => field.Key + "=" + field.Value));
                File.AppendAllText(PrintRecord, string.Join("\t", record) + Environment.NewLine);
            }
            fieldValues.Clear();
        }

        private int Check()
        {
            ELabelInfoClass format = new ELabelInfoClass { FormatName = FormatName };
            if (!format.FormatLoaded)
                return FormatNotFound;
            if (format.PrinterModel == "")
                return NoValidFormat;
            if (Batches < 1)
                return NoFormatsSelected;

            ELabelPrinterClass printers = new ELabelPrinterClass();
            string model = null;
            for (short i = 1; i <= printers.Count; i++)
            {
                printers.PrinterIndex = i;
                if (string.Equals(printers.PrinterName, PrinterName, StringComparison.OrdinalIgnoreCase))
                    model = printers.Model;
            }
            if (model == null)
                return PrinterNotFound;
            if (model != format.PrinterModel)
                return OtherPrinterType;

            if (!IgnoreFieldError)
            {
                HashSet<string> names = new HashSet<string>(Enumerable.Range(1, format.FieldCount).Select(i => format.get_Field(i).Name), StringComparer.OrdinalIgnoreCase);
                if (fieldValues.Any(field => !names.Contains(field.Key)))
                    return UndefinedName;
            }
            return 0;
        }
    }

    /// <summary>
    /// The label program's printers, 1 to Count; PrinterIndex selects the one that PrinterName and Model describe.
    /// </summary>
    public class ELabelPrinterClass
    {
        private readonly string[][] printers;
        private short index;

        public ELabelPrinterClass()
        {
            string list = Path.Combine(ELabelInfoClass.ProgramFolder, "printers.txt");
            printers = File.Exists(list)
                ? File.ReadAllLines(list).Where(line => line.Contains('\t') && !line.StartsWith("#")).Select(line => line.Split('\t')).ToArray()
                : new string[0][];
        }

        public short Count => (short)printers.Length;

        public short PrinterIndex
        {
            set { index = value; }
        }

        public string PrinterName => index >= 1 && index <= printers.Length ? printers[index - 1][0] : "";

        public string Model => index >= 1 && index <= printers.Length ? printers[index - 1][1] : "";
    }
}
