/*
 * Runs the label monitor on the shared UI thread against settings written to the registry, a
 * temporary monitored folder and a folder-backed event log, then checks what it logs, saves and
 * prints. The constructor points Mono's event log at this test's folder and clears the print
 * record. StartMonitor, PrintBehindTheCheck and Close are used in that order: start the window,
 * pass request files to the extractor and to the private PrintFormat by reflection, then exit
 * through the context menu and wait for the loop to end. Printed and EventLogText read results
 * back, and the generator tests reuse these static helpers.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Briverix.Easylabel.Features;
using Briverix.XML.Configuration;
using Briverix.XML.Monitor;
using Briverix.XML.MonitorSetup;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The monitor with its settings in the registry, a monitored folder, its event log in a folder and
/// the label program's print record. With no key the monitor refuses to print (its licence check);
/// the printing tests run the code that follows that check.
/// </summary>
public class XmlMonitorTests
{
    /// <summary>
    /// New for each test: this folder holds request and format files, and the next one receives the
    /// event log's .log files.
    /// </summary>
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    readonly string events = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    /// <summary>
    /// The label program's folder comes from the environment. It holds label.dtd and the
    /// printed.txt record the tests read.
    /// </summary>
    static string LabelProgram => Environment.GetEnvironmentVariable("EASYLABEL_FOLDER");
    static string PrintRecord => Path.Combine(LabelProgram, "printed.txt");

    public XmlMonitorTests()
    {
        // A local: value makes Mono's EventLog write files under the given folder, which
        // EventLogText reads. It is set before any monitor creates its log.
        Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + events);
        // File.Delete does nothing when the record is absent, so Printed starts with no jobs
        // either way.
        File.Delete(PrintRecord);
    }

    // Kept open: on Mono, closing one handle of a registry key (here by the finalizer) empties the
    // values that the monitor's own handle of the key reads.
    EasylabelXMLConfiguration config;

    void Configure(bool deleteFiles, bool portMonitored = false, int port = 9100)
    {
        // Kept in the field so the key stays open for the whole test. Port monitoring is off
        // unless asked for, and two printers are designated.
        config = new EasylabelXMLConfiguration(true)
        {
            MonitoredPath = folder, DeleteXMLFiles = deleteFiles, Printers = new[] { "Shipping Zebra", "Datamax" },
            IsPortMonitored = portMonitored, MonitoredPort = port, Timeout = 500, AreFieldErrorsIgnored = false
        };
        config.Write();
    }

    string Format(string name, string model = "Zebra ZT410")
    {
        var path = Path.Combine(folder, name);
        // Only NAME and CITY are defined, so a request naming any other field, such as ZIP below,
        // is refused as undefined.
        File.WriteAllText(path, $"Model\t{model}\nField\tNAME\tW\tName\t\t\t20\nField\tCITY\tW\tCity\t\t\t20\n");
        return path;
    }

    /// <summary>
    /// Joins every .log file under the event folder in path order, so a message is found whichever
    /// file Mono wrote it to.
    /// </summary>
    string EventLogText => string.Join("\n", Directory.GetFiles(events, "*.log", SearchOption.AllDirectories).OrderBy(f => f).Select(File.ReadAllText));

    /// <summary>
    /// One row per printed job, split on tabs. Columns, as asserted below: job, format, printer,
    /// quantity, the _DUPLICATES value, job name, then NAME=value pairs. No record file reads as no
    /// jobs.
    /// </summary>
    internal static string[][] Printed => File.Exists(PrintRecord) ? File.ReadAllLines(PrintRecord).Select(l => l.Split('\t')).ToArray() : new string[0][];

    internal static Form1 StartMonitor(out System.Threading.Tasks.Task program)
    {
        Form1 form = null;
        // form is assigned inside the UI-thread action and polled from the test thread. Only the
        // handle is awaited, not Visible as in WaitForForm, because the window is shown only
        // through Properties.
        program = Ui.Start(() => { form = new Form1(new EasylabelFeatures(true)); Application.Run(form); });
        var running = program;
        Ui.WaitFor(() => form != null && form.IsHandleCreated || running.IsCompleted);
        // If Main's window failed while starting, the task has already ended and its exception is
        // rethrown here.
        if (program.IsCompleted) program.GetAwaiter().GetResult();
        return form;
    }

    /// <summary>
    /// Reads a private instance field by reflection. It fails with a NullReferenceException where
    /// no field of that name exists.
    /// </summary>
    static T Field<T>(object owner, string name) => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

    /// <summary>What the monitor's timer does with a request file after its licence check.</summary>
    internal static void PrintBehindTheCheck(Form1 form, string file)
    {
        Ui.On(form, () =>
        {
            // The extractor gets the form's own event log and label info control, so its errors
            // reach the same log the tests read.
            var commands = new EasyXMLCommandExtractor(file, Field<EventLog>(form, "eventLog1"), Field<ELABELINFOLib.ELabelInfoClass>(form, "axELabelInfoControl"));
            var print = typeof(Form1).GetMethod("PrintFormat", BindingFlags.NonPublic | BindingFlags.Instance);
            // PrintFormat is private, so it is invoked by reflection once per format found, with
            // the file's defaults. Its exceptions arrive wrapped in TargetInvocationException.
            foreach (format label in commands.formats) print.Invoke(form, new object[] { label, commands.formatdefaults });
        });
    }

    /// <summary>The tray icon's Properties: shows the window.</summary>
    static void ShowProperties(Form1 form)
    {
        var tray = Field<NotifyIcon>(form, "myNotifyIcon");
        // Properties is taken from the tray icon's context menu. Visible is then polled, because
        // the window may show after the click returns.
        Ui.On(form, () => tray.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Properties").PerformClick());
        Ui.WaitFor(() => Ui.On(form, () => form.Visible));
    }

    internal static void Close(Form1 form, System.Threading.Tasks.Task program)
    {
        // Exit from the form's own context menu ends Application.Run. The wait bounds shutdown at
        // ten seconds.
        Ui.On(form, () => form.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Exit").PerformClick());
        Assert.True(program.Wait(10000), "Exit did not end the monitor");
    }

    [Fact]
    public void DroppedRequestIsFoundButNotPrintedWithoutTheXmlFeature()
    {
        Configure(deleteFiles: true);
        var form = StartMonitor(out var program);
        var request = Path.Combine(folder, "drop.xml");
        File.WriteAllText(request, "<labels _FORMAT=\"x\" _QUANTITY=\"1\" _PRINTERNAME=\"Datamax\"></labels>");

        // Without a key, the log records the refusal. The file is still logged as found, then
        // removed because deleteFiles is true, and no job is printed.
        Ui.WaitFor(() => EventLogText.Contains("WIBUKEY error: No EASYLABEL WIBUKEY found."));
        Assert.Contains("XML file found: " + request, EventLogText);
        Ui.WaitFor(() => !File.Exists(request));
        Assert.Empty(Printed);
        // The monitor leaves a label.dtd in the monitored folder.
        Assert.True(File.Exists(Path.Combine(folder, "label.dtd")));

        // The watcher reports an error while the folder is gone: the window still answers, and the
        // folder is watched again once it is back.
        Directory.Move(folder, folder + ".away");
        try
        {
            var handler = typeof(Form1).GetMethod("easyXMLFileSystemWatcher_Error", BindingFlags.NonPublic | BindingFlags.Instance);
            // The handler runs on the UI thread, called from a pool task, so a hang in it fails
            // the five-second wait instead of blocking the test thread forever.
            var report = System.Threading.Tasks.Task.Run(() => Ui.On(form, () => handler.Invoke(form, new object[] { null, new ErrorEventArgs(new IOException()) })));
            Assert.True(report.Wait(5000), "the window hangs");
        }
        finally
        {
            // Moved back in finally, so the later steps and the cleanup find the folder even when
            // the wait failed.
            Directory.Move(folder + ".away", folder);
        }
        // The pause lets the monitor watch the restored folder again before a new file is written.
        System.Threading.Thread.Sleep(3000);
        var later = Path.Combine(folder, "later.xml");
        File.WriteAllText(later, "<labels/>");
        Ui.WaitFor(() => EventLogText.Contains("XML file found: " + later));
        Close(form, program);
    }

    [Fact]
    public void RequestIsTakenWithTheFoldersDtdWhenTheLabelProgramHasNone()
    {
        Configure(deleteFiles: true);
        // The label program's DTD is moved aside and a copy is placed in the monitored folder. The
        // request must still be logged as found.
        var dtd = Path.Combine(LabelProgram, "label.dtd");
        File.Copy(dtd, Path.Combine(folder, "label.dtd"));
        File.Move(dtd, dtd + ".away");
        try
        {
            var form = StartMonitor(out var program);
            var request = Path.Combine(folder, "drop.xml");
            File.WriteAllText(request, "<labels/>");
            Ui.WaitFor(() => EventLogText.Contains("XML file found: " + request));
            Close(form, program);
        }
        finally
        {
            // Restored in finally, because the other tests copy this DTD.
            File.Move(dtd + ".away", dtd);
        }
    }

    [Fact]
    public void SettingsAreTheDefaultsWhereNoneAreStored()
    {
        // false: no error when the key is already missing.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Briverix\XML Monitor", false);
        // Read-only settings write the defaults they read.
        var fresh = new EasylabelXMLConfiguration();
        // Both the default constructor and the one given false read defaults when nothing is
        // stored: port 9100 and timeout 600.
        Assert.Equal(9100, fresh.MonitoredPort);
        Assert.Equal(600, new EasylabelXMLConfiguration(false).Timeout);
        GC.KeepAlive(fresh);

        // Where the key cannot be created, the defaults stay.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Briverix\XML Monitor", false);
        // Mono keeps CurrentUser keys as folders under ~/.mono/registry, so a plain file at this
        // key's lower-case path stops the key from being created.
        var key = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".mono", "registry", "CurrentUser", "software", "briverix", "xml monitor");
        File.WriteAllText(key, "");
        try
        {
            Assert.Equal(600, new EasylabelXMLConfiguration().Timeout);
        }
        finally
        {
            File.Delete(key);
        }
    }

    [Fact]
    public void RequestFileLabelsPrintOnceEach()
    {
        // Files are kept, not deleted, so the request is still there to pass to
        // PrintBehindTheCheck.
        Configure(deleteFiles: false);
        var format = Format("ship.fmt");
        var form = StartMonitor(out var program);
        var request = Path.Combine(folder, "oracle.xml");
        File.WriteAllText(request,
            "<?xml version=\"1.0\"?>\n<!DOCTYPE labels SYSTEM \"label.dtd\">\n" +
            $"<labels _FORMAT=\"{format}\" _QUANTITY=\"2\" _PRINTERNAME=\"shipping zebra\" _JOBNAME=\"Orders\">\n" +
            "<label><variable name=\"NAME\">Alice</variable><variable name=\"CITY\">Paris</variable></label>\n" +
            "<label _QUANTITY=\"5\" _DUPLICATES=\"3\"><variable name=\"NAME\">Bob</variable></label>\n</labels>\n");
        // Waiting for the refusal makes sure the watcher has handled the file before it is printed
        // by hand.
        Ui.WaitFor(() => EventLogText.Contains("WIBUKEY error"));

        PrintBehindTheCheck(form, request);

        // The lower-case printer name is accepted against the configured one and printed as the
        // request wrote it.
        Assert.Equal(new[] { "Job 1", format, "shipping zebra", "2", "1", "Orders", "NAME=Alice", "CITY=Paris" }, Printed[0]);
        Assert.Equal(new[] { "Job 2", format, "shipping zebra", "5", "3", "Orders", "NAME=Bob" }, Printed[1]);
        // The monitor's own reading of the file does not queue it again.
        System.Threading.Thread.Sleep(2000);
        Assert.Single(EventLogText.Split('\n'), line => line.Contains("XML file found: " + request));

        // Labels written as empty elements print one each.
        var empty = Path.Combine(folder, "empty.txt");
        File.WriteAllText(empty, "<?xml version=\"1.0\"?>\n<!DOCTYPE labels SYSTEM \"label.dtd\">\n" +
            $"<labels _FORMAT=\"{format}\" _PRINTERNAME=\"Shipping Zebra\"><label _QUANTITY=\"1\"/><label _QUANTITY=\"2\"/><label _QUANTITY=\"3\"/></labels>\n");
        // Each of the three self-closing labels becomes its own job with its own quantity.
        PrintBehindTheCheck(form, empty);
        // Skip(2) passes over the first file's two jobs. Column 3 is the quantity.
        Assert.Equal(new[] { "1", "2", "3" }, Printed.Skip(2).Select(job => job[3]));
        Close(form, program);
    }

    [Fact]
    public void SapRequestPrintsALabelPerRepeatedField()
    {
        Configure(deleteFiles: false);
        var format = Format("sap.fmt");
        var form = StartMonitor(out var program);
        var request = Path.Combine(folder, "sap.xml");
        File.WriteAllText(request,
            "<?xml version=\"1.0\"?>\n<!DOCTYPE smartxsf>\n<smartxsf>\n" +
            $"<form>{format}</form><tdcopies>4</tdcopies><output-device>Datamax</output-device><tdcovtitle>SAP</tdcovtitle>\n" +
            "<data><field name=\"NAME\">Alice</field><field name=\"CITY\">Paris</field><field name=\"NAME\">Bob</field></data>\n</smartxsf>\n");
        Ui.WaitFor(() => EventLogText.Contains("WIBUKEY error"));
        // The model line of the format is changed after the watcher has seen the request and
        // before the print.
        File.WriteAllText(format, "Model\tDatamax I-4208\nField\tNAME\tW\tName\t\t\t20\nField\tCITY\tW\tCity\t\t\t20\n");

        PrintBehindTheCheck(form, request);

        // Traced: NAME, CITY, NAME gives two jobs. The first has both fields and the second only
        // the repeated NAME. Each has copies 4 as its quantity and 1 in the duplicates column.
        Assert.Equal(new[] { "Job 1", format, "Datamax", "4", "1", "SAP", "NAME=Alice", "CITY=Paris" }, Printed[0]);
        Assert.Equal(new[] { "Job 2", format, "Datamax", "4", "1", "SAP", "NAME=Bob" }, Printed[1]);
        Close(form, program);
    }

    [Fact]
    public void BadRequestsAreReportedInTheEventLog()
    {
        Configure(deleteFiles: false);
        var format = Format("ship.fmt");
        var form = StartMonitor(out var program);
        string Request(string name, string body)
        {
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, "<?xml version=\"1.0\"?>\n<!DOCTYPE labels SYSTEM \"label.dtd\">\n" + body);
            return path;
        }
        // Each request breaks one rule: an unknown element, a printer not designated, a missing
        // format file, an undefined field, a missing quantity, and below, a non-numeric copies
        // value.
        var unknownElement = Request("bad.xml", $"<labels _FORMAT=\"{format}\"><label><field>x</field></label></labels>");
        var unknownPrinter = Request("printer.xml", $"<labels _FORMAT=\"{format}\" _QUANTITY=\"1\" _PRINTERNAME=\"Office Zebra\"><label></label></labels>");
        var missingFormat = Request("format.xml", "<labels _FORMAT=\"/nowhere/none.fmt\" _QUANTITY=\"1\" _PRINTERNAME=\"Datamax\"><label></label></labels>");
        var undefinedField = Request("field.xml", $"<labels _FORMAT=\"{format}\" _QUANTITY=\"1\" _PRINTERNAME=\"Shipping Zebra\"><label><variable name=\"ZIP\">1</variable></label></labels>");
        var noQuantity = Request("quantity.xml", $"<labels _FORMAT=\"{format}\" _PRINTERNAME=\"Datamax\"><label></label></labels>");
        var badSap = Path.Combine(folder, "sap.xml");
        File.WriteAllText(badSap, $"<?xml version=\"1.0\"?>\n<!DOCTYPE smartxsf>\n<smartxsf><form>{format}</form><tdcopies>many</tdcopies></smartxsf>");
        // Six files were written, so the test waits for six refusals before printing them by hand.
        Ui.WaitFor(() => EventLogText.Split('\n').Count(l => l.Contains("WIBUKEY error")) >= 6);

        foreach (var request in new[] { unknownElement, unknownPrinter, missingFormat, undefinedField, noQuantity, badSap })
            PrintBehindTheCheck(form, request);

        var log = EventLogText;
        Assert.Contains("Invalid EASYLABEL/Oracle XML File: " + unknownElement, log);
        Assert.Contains("The selected printer: Office Zebra was not found in the list of designated printers for EASYLABEL.", log);
        // Numbered errors from the label library are logged as two lines: the number, then the
        // message.
        Assert.Contains("EASYLABEL error number: -1\nEASYLABEL error message: Format file not found.", log);
        Assert.Contains("EASYLABEL error number: -4\nEASYLABEL error message: Undefined name.", log);
        Assert.Contains("must have a valid _QUANTITY attribute.", log);
        Assert.Contains("Invalid SAP XML File: " + badSap, log);
        Assert.Empty(Printed);
        Close(form, program);
    }

    [Fact]
    public void RequestReceivedOnThePortIsSavedInTheFolder()
    {
        // Worked example: Next(500) gives 0 to 499, so the port falls between 19100 and 19599.
        int port = 19100 + new Random().Next(500);
        Configure(deleteFiles: false, portMonitored: true, port: port);
        var form = StartMonitor(out var program);
        // The client connects to the host's first IPv4 address rather than to loopback.
        var address = Dns.GetHostEntry(Dns.GetHostName()).AddressList.First(a => a.AddressFamily == AddressFamily.InterNetwork);
        var request = "<labels _QUANTITY=\"1\"><label></label></labels>";
        var tempFiles = Directory.GetFiles(Path.GetTempPath(), "tmp*").OrderBy(f => f);

        using (var client = new TcpClient())
        {
            client.Connect(address, port);
            // request.Length equals the byte count only because the text is ASCII.
            client.GetStream().Write(Encoding.ASCII.GetBytes(request), 0, request.Length);
        }

        Ui.WaitFor(() => EventLogText.Contains("WIBUKEY error"));
        var received = Directory.GetFiles(folder, "*.xml").Single();
        // Trailing NUL characters are trimmed from the saved file before it is compared with what
        // was sent.
        Assert.Equal(request, File.ReadAllText(received).TrimEnd('\0'));
        Assert.Contains("XML file found: " + received, EventLogText);
        Assert.Equal(tempFiles, Directory.GetFiles(Path.GetTempPath(), "tmp*").OrderBy(f => f));

        // Two clients at once, one of them sending UTF-8: a file each, as sent.
        var first = Encoding.UTF8.GetBytes("<labels _JOBNAME=\"Zürich\">");
        var second = Encoding.UTF8.GetBytes("<labels _JOBNAME=\"Genève\"/>");
        using (var one = new TcpClient())
        {
            one.Connect(address, port);
            // The first client sends ten bytes, waits while a second client connects, sends and
            // closes, then sends the rest. Each connection must still end up in its own file.
            one.Client.Send(first, 10, SocketFlags.None);
            System.Threading.Thread.Sleep(100);
            using (var two = new TcpClient())
            {
                two.Connect(address, port);
                two.Client.Send(second);
                System.Threading.Thread.Sleep(100);
            }
            System.Threading.Thread.Sleep(100);
            one.Client.Send(first, 10, first.Length - 10, SocketFlags.None);
        }
        // Compares exact bytes, so a re-encoded or merged file fails. A file still being written
        // throws IOException and counts as not saved yet.
        bool Saved(byte[] sent) => Directory.GetFiles(folder, "*.xml").Any(f => { try { return File.ReadAllBytes(f).SequenceEqual(sent); } catch (IOException) { return false; } });
        Ui.WaitFor(() => Saved(first) && Saved(second));
        // Three files: the first request plus one for each of the two clients.
        Assert.Equal(3, Directory.GetFiles(folder, "*.xml").Length);
        Close(form, program);
    }

    [Fact]
    public void PropertiesShowTheSettings()
    {
        Configure(deleteFiles: true);
        var form = StartMonitor(out var program);

        ShowProperties(form);

        Assert.Equal("Monitored Path: " + folder, Ui.On(form, () => Ui.Find<Label>(form, "monitoredPathLabel").Text));
        // Port monitoring is off in this configuration, and the label shows None.
        Assert.Equal("Monitored Port: None", Ui.On(form, () => Ui.Find<Label>(form, "monitoredPortLabel").Text));
        Assert.Equal(new[] { "Shipping Zebra", "Datamax" }, Ui.On(form, () => Ui.Find<ListBox>(form, "printersListBox").Items.Cast<string>().ToArray()));
        Assert.True(Ui.On(form, () => Ui.Find<CheckBox>(form, "deleteXMLFilesCheckBox").Checked));
        // Closing the window only hides it.
        Ui.On(form, form.Close);
        // The message loop still runs after Close.
        Assert.False(program.IsCompleted);
        Close(form, program);
    }

    static void Next(Form setup) => Ui.On(setup, () => Ui.Find<Button>(setup, "nextButton").PerformClick());

    static Form OpenSetup(Form1 form)
    {
        // The setup wizard opens from the Configure button of the Properties window.
        ShowProperties(form);
        Ui.On(form, () => Ui.Find<Button>(form, "configureButton").PerformClick());
        return Ui.WaitForForm(f => f is EasylabelXMLMonitorSetup);
    }

    [Fact]
    public void SetupWizardWritesTheSettingsTheMonitorUses()
    {
        Configure(deleteFiles: true);
        var form = StartMonitor(out var program);
        var newFolder = Directory.CreateDirectory(Path.Combine(folder, "jobs")).FullName;
        var setup = OpenSetup(form);

        Next(setup);
        var printers = Ui.Find<ListBox>(setup, "printerNameListBox");
        // All four printer names are listed, with the two configured ones selected.
        Assert.Equal(new[] { "Shipping Zebra", "Office Zebra", "Datamax", "Counter Zebra" }, Ui.On(setup, () => printers.Items.Cast<string>().ToArray()));
        Assert.Equal(new[] { "Shipping Zebra", "Datamax" }, Ui.On(setup, () => printers.SelectedItems.Cast<string>().ToArray()));
        // Items are Shipping, Office, Datamax and Counter. Clearing index 2 and selecting index 1
        // leaves Shipping Zebra and Office Zebra.
        Ui.On(setup, () => { printers.SetSelected(2, false); printers.SetSelected(1, true); });
        Next(setup);
        Ui.On(setup, () =>
        {
            Ui.Find<TextBox>(setup, "monitoredPathTextBox").Text = newFolder;
            Ui.Find<CheckBox>(setup, "MonitorPortCheckbox").Checked = true;
            Ui.Find<TextBox>(setup, "portTextBox").Text = "9200";
            Ui.Find<CheckBox>(setup, "deleteXMLFilesCheckBox").Checked = false;
        });
        Next(setup);
        Assert.Equal(new[] { "Shipping Zebra", "Office Zebra" }, Ui.On(setup, () => Ui.Find<ListBox>(setup, "summaryPrintersListBox").Items.Cast<string>().ToArray()));
        Assert.Equal(newFolder, Ui.On(setup, () => Ui.Find<TextBox>(setup, "summaryPathTextBox").Text));
        Next(setup);
        // On the last page, Next is labelled Finish.
        Assert.Equal("Finish", Ui.On(setup, () => Ui.Find<Button>(setup, "nextButton").Text));
        Next(setup);

        // Finish updates the open Properties window. The label is polled, because the update
        // follows the setup window's close.
        Ui.WaitFor(() => Ui.On(form, () => Ui.Find<Label>(form, "monitoredPathLabel").Text) == "Monitored Path: " + newFolder);
        Assert.Null(Ui.OpenForm(f => f is EasylabelXMLMonitorSetup));
        Assert.Equal("Monitored Port: 9200", Ui.On(form, () => Ui.Find<Label>(form, "monitoredPortLabel").Text));
        var saved = new EasylabelXMLConfiguration(false);
        Assert.Equal(new[] { "Shipping Zebra", "Office Zebra" }, saved.Printers);
        Assert.False(saved.DeleteXMLFiles);
        // The setup puts a read-only label.dtd in the new folder.
        Assert.True((File.GetAttributes(Path.Combine(newFolder, "label.dtd")) & FileAttributes.ReadOnly) != 0);
        // The monitor now watches the new folder.
        File.WriteAllText(Path.Combine(newFolder, "new.xml"), "<labels/>");
        Ui.WaitFor(() => EventLogText.Contains("XML file found: " + Path.Combine(newFolder, "new.xml")));
        Close(form, program);
    }

    [Fact]
    public void SetupWizardStaysOnAPageWithInvalidInput()
    {
        Configure(deleteFiles: true);
        var form = StartMonitor(out var program);
        var setup = OpenSetup(form);
        void Refused(string title)
        {
            // Posted, because the refusal shows a modal box from inside the click handler.
            Ui.Post(setup, () => Ui.Find<Button>(setup, "nextButton").PerformClick());
            Ui.Answer(title);
        }

        Next(setup);
        var printers = Ui.Find<ListBox>(setup, "printerNameListBox");
        // Selecting all four is refused, and the page stays. After one is cleared, the three left
        // are accepted.
        Ui.On(setup, () => { for (int i = 0; i < 4; i++) printers.SetSelected(i, true); });
        Refused("Too Many Printers Selected");
        Assert.True(Ui.On(setup, () => printers.Visible));
        Ui.On(setup, () => printers.SetSelected(3, false));
        Next(setup);

        var path = Ui.Find<TextBox>(setup, "monitoredPathTextBox");
        // The folder page checks, one Next each: the missing path, then port 70000, then a zero
        // timeout, each with the earlier values put right.
        Ui.On(setup, () => path.Text = Path.Combine(folder, "missing"));
        Refused("Path Not Found");
        Ui.On(setup, () => { path.Text = folder; Ui.Find<TextBox>(setup, "portTextBox").Text = "70000"; });
        Refused("Incorrect Port Number");
        Ui.On(setup, () => { Ui.Find<TextBox>(setup, "portTextBox").Text = "9100"; Ui.Find<TextBox>(setup, "portTimeoutTextBox").Text = "0"; });
        Refused("Incorrect Port Timeout");
        Assert.True(Ui.On(setup, () => path.Visible));

        Ui.On(setup, () => Ui.Find<Button>(setup, "cancelButton").PerformClick());
        // Cancel leaves the stored printers as Configure wrote them.
        Assert.Equal(new[] { "Shipping Zebra", "Datamax" }, new EasylabelXMLConfiguration(false).Printers);
        Close(form, program);
    }

    [Fact]
    public void AboutShowsTheVersion()
    {
        Configure(deleteFiles: true);
        var form = StartMonitor(out var program);

        Ui.On(form, () => form.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "About").PerformClick());
        var about = Ui.WaitForForm(f => f is AboutForm);
        Assert.Equal("Version 7.1.0.2361", Ui.On(about, () => Ui.Find<Label>(about, "versionNumberLabel").Text));
        Ui.On(about, () => Ui.Find<Button>(about, "okButton").PerformClick());
        // The OK button closes the box, and the test polls until the box has left OpenForms.
        Ui.WaitFor(() => Ui.OpenForm(f => f is AboutForm) == null);
        Close(form, program);
    }

    [Fact]
    public void ShowEventViewerStartsIt()
    {
        // Puts the stubs first on PATH with a fresh call log, so starting the event viewer is seen
        // in that log.
        var log = Ui.UseHostStubs();
        Configure(deleteFiles: true);
        var form = StartMonitor(out var program);
        ShowProperties(form);

        Ui.On(form, () => Ui.Find<Button>(form, "showEventViewerButton").PerformClick());

        // The event viewer counts as started once the log mentions eventvwr.msc.
        Ui.WaitFor(() => File.ReadAllText(log).Contains("eventvwr.msc"));
        Close(form, program);
    }
}
