/*
 * Drives the label-request wizard through its pages the way a user would, then checks what the
 * pages show and the request file it writes. The constructor gives each test a fresh temporary
 * folder and a fresh wizard window on the shared UI thread. The small helpers below marshal onto
 * that window's thread with Ui.On, or with Ui.Post where a click opens a modal box. Format writes
 * small tab-separated format files that the wizard reads when a format is chosen. Finished
 * requests are handed to the monitor's own classes through XmlMonitorTests, so the printed jobs
 * are compared and not only the XML text.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briverix.XML.Configuration;
using Xunit;
using Generator = Briverix.XML.Generator.Form1;

/// <summary>
/// The generator's wizard, stepped as a user steps it. Main shows the licence message here, so the
/// tests start the window that Main runs after its check.
/// </summary>
public class XmlGeneratorTests
{
    /// <summary>
    /// A random directory under the temp path. xUnit builds a new instance for every test, so one
    /// test's formats and requests never meet another's.
    /// </summary>
    readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
    readonly Form wizard;
    readonly System.Threading.Tasks.Task program;

    public XmlGeneratorTests()
    {
        // LANG is fixed before the window is built, so the wizard is created under the same locale
        // whatever the machine's own setting is.
        Environment.SetEnvironmentVariable("LANG", "C");
        // The task is not awaited here. It completes only when the wizard's message loop ends,
        // which is how the tests see that Finish or Cancel closed the window.
        program = Ui.Start(() => Application.Run(new Generator()));
        // Passing the program task lets WaitForForm rethrow an exception from the window's
        // construction instead of timing out.
        wizard = Ui.WaitForForm(f => f is Generator, program);
    }

    /// <summary>
    /// Writes, or overwrites, a format file named in the test folder with the given model and four
    /// field lines, and returns its full path.
    /// </summary>
    string Format(string name, string model = "Zebra ZT410")
    {
        var path = Path.Combine(folder, name);
        File.WriteAllText(path, $"Model\t{model}\nField\tNAME\tW\tName\t\t\t10\nField\tCITY\tM\tCity\tor town\t\t0\nField\tDATE\tD\t\t\t\t8\nField\tNOTE\tM\t\t\t\t5\n");
        return path;
    }

    T Find<T>(string name) where T : Control => Ui.Find<T>(wizard, name);
    void Set(string name, string text) => Ui.On(wizard, () => Find<TextBox>(name).Text = text);
    /// <summary>
    /// Next blocks until the click handler returns, so it must not be used where the handler shows
    /// a modal message box. NextAnswered covers that case.
    /// </summary>
    void Next() => Ui.On(wizard, () => Find<Button>("nextButton").PerformClick());
    void Back() => Ui.On(wizard, () => Find<Button>("backButton").PerformClick());
    /// <summary>
    /// Find searches all controls, visible or not, so reading the named page's Visible flag is how
    /// the tests tell which wizard page is current.
    /// </summary>
    bool Showing(string page) => Ui.On(wizard, () => Find<Control>(page).Visible);

    /// <summary>Next, answered by the message box it raises.</summary>
    void NextAnswered(string title, string button = "OK")
    {
        // Post does not wait, because PerformClick would stay inside the modal box until it is
        // answered. Answer then clicks the box's button from the test thread.
        Ui.Post(wizard, () => Find<Button>("nextButton").PerformClick());
        Ui.Answer(title, button);
    }

    void EnterFormat(string format, string count, string size, string job = null)
    {
        // Checked before typing, so a step that failed to advance fails here rather than filling
        // text boxes on a hidden page.
        Assert.True(Showing("formatFileWizardPage"));
        Set("formatFileNameTextBox", format);
        Set("numberOfFormatsTextBox", count);
        Set("batchSizeTextBox", size);
        // The check box is ticked before the description is typed, both in one call on the UI
        // thread.
        if (job != null)
            Ui.On(wizard, () => { Find<CheckBox>("jobDescriptionCheckBox").Checked = true; Find<TextBox>("jobDescriptionTextBox").Text = job; });
        Next();
    }

    void PickPrinter(string printer)
    {
        Assert.True(Showing("printerWizardPage"));
        var list = Find<ListBox>("printerNameListBox");
        // Every visit checks that the list offers exactly these three names, in this order, before
        // one is selected.
        Assert.Equal(new[] { "Shipping Zebra", "Office Zebra", "Counter Zebra" }, Ui.On(wizard, () => list.Items.Cast<string>().ToArray()));
        Ui.On(wizard, () => list.SelectedItem = printer);
        Next();
    }

    /// <summary>Edits a field in the grid as the grid does it: through the property it shows.</summary>
    void EnterField(string field, string value)
    {
        var grid = Find<PropertyGrid>("whenPrintedPropertyGrid");
        // Sets the value through the property descriptor of the grid's selected object, as
        // PropertyGrid does when a row is edited, so the object's own setter and its checks run.
        Ui.On(wizard, () => TypeDescriptor.GetProperties(grid.SelectedObject)[field].SetValue(grid.SelectedObject, value));
    }

    string FieldValue(string field)
    {
        var grid = Find<PropertyGrid>("whenPrintedPropertyGrid");
        // Reads through the same descriptor. A field never set reads as null, which the
        // second-round and length-error checks rely on.
        return Ui.On(wizard, () => (string)TypeDescriptor.GetProperties(grid.SelectedObject)[field].GetValue(grid.SelectedObject));
    }

    /// <summary>The monitor's own classes read the request and print its labels.</summary>
    string[][] PrintWithTheMonitor(string request)
    {
        // Monitor settings name two of the three printers the wizard offered, watch the test
        // folder, and keep request files instead of deleting them.
        var config = new EasylabelXMLConfiguration(true) { MonitoredPath = folder, DeleteXMLFiles = false, Printers = new[] { "Shipping Zebra", "Counter Zebra" } };
        config.Write();
        // The print record is cleared first, so Printed returns only this request's jobs.
        File.Delete(Path.Combine(Environment.GetEnvironmentVariable("EASYLABEL_FOLDER"), "printed.txt"));
        // The request's DOCTYPE names label.dtd by a relative name, so the DTD is copied next to
        // the request.
        File.Copy(Path.Combine(Environment.GetEnvironmentVariable("EASYLABEL_FOLDER"), "label.dtd"), Path.Combine(folder, "label.dtd"));
        // Start, feed the request past the licence check, then exit through the monitor's menu and
        // wait for its loop to end.
        var monitor = XmlMonitorTests.StartMonitor(out var monitorProgram);
        XmlMonitorTests.PrintBehindTheCheck(monitor, request);
        XmlMonitorTests.Close(monitor, monitorProgram);
        // Holds the configuration object until here. On Mono, its finalizer closing the registry
        // key would empty the values the monitor reads, as the config field in XmlMonitorTests
        // notes.
        GC.KeepAlive(config);
        return XmlMonitorTests.Printed;
    }

    [Fact]
    public void OneFormatRequestIsWrittenAndPrintedByTheMonitor()
    {
        var format = Format("ship.fmt");
        var request = Path.Combine(folder, "request.xml");
        // The first Next leaves the opening page for the format page.
        Next();
        // A printer picked for another format is chosen again from the list for this one.
        EnterFormat(Format("other.fmt", "Datamax I-4208"), "1", "1");
        Set("xmlFileNameTextBox", request);
        Next();
        Ui.On(wizard, () => Find<ListBox>("printerNameListBox").SelectedItem = "Datamax");
        Back();
        Back();
        // The values entered on this second visit replace the first ones, and the wizard goes on
        // to the file name page, which already holds the name entered earlier.
        EnterFormat(format, "2", "3", "Orders");
        Assert.True(Showing("xmlFileNamePage"));
        Next();
        PickPrinter("Shipping Zebra");
        Assert.True(Showing("whenPrintedwizardPage"));
        // The fields given when printing: W fields and prompted M fields.
        Assert.Equal(new[] { "NAME", "CITY" }, Ui.On(wizard, () => TypeDescriptor.GetProperties(Find<PropertyGrid>("whenPrintedPropertyGrid").SelectedObject).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray()));
        EnterField("NAME", "Alice");
        EnterField("CITY", "Paris");
        Next();
        // The summary shows the printer picked on the second pass.
        Assert.Equal("Shipping Zebra", Ui.On(wizard, () => Find<Label>("summaryPrinterNameLabel").Text));
        Next();
        // The more-formats choice starts on finished.
        Assert.True(Ui.On(wizard, () => Find<RadioButton>("finishedRadioButton").Checked));
        Next();
        Assert.Equal(request, Ui.On(wizard, () => Find<Label>("finishXMLFilenameLabel").Text));
        // Back to the more-formats page and on again: the format is written once.
        Back();
        Next();
        Next();
        // Finish closes the wizard, which ends Application.Run and completes the program task.
        Assert.True(program.Wait(10000), "Finish did not close the wizard");

        Assert.Contains("<!DOCTYPE labels SYSTEM \"label.dtd\">", File.ReadAllText(request));
        var printed = PrintWithTheMonitor(request);
        // Traced: one job, then the format path, the printer, the counts 2 and 3 from EnterFormat,
        // job name Orders, and the two grid fields. Assert.Single also proves that the Back and
        // Next before Finish did not write the format twice.
        Assert.Equal(new[] { "Job 1", format, "Shipping Zebra", "2", "3", "Orders", "NAME=Alice", "CITY=Paris" }, Assert.Single(printed));
    }

    [Fact]
    public void SeveralFormatsGoIntoOneFile()
    {
        var first = Format("ship.fmt");
        var second = Format("box.fmt");
        var request = Path.Combine(folder, "both.xml");
        Next();
        EnterFormat(first, "1", "1");
        Set("xmlFileNameTextBox", request);
        Next();
        PickPrinter("Shipping Zebra");
        EnterField("NAME", "Alice");
        Next();
        Next();
        // With more formats chosen, the following Next starts a second round instead of going to
        // the finish page.
        Ui.On(wizard, () => Find<RadioButton>("moreFormatsRadioButton").Checked = true);
        Next();

        // The second round starts with empty inputs, cannot go back into the first format and
        // skips the file name.
        Assert.Equal("", Ui.On(wizard, () => Find<TextBox>("formatFileNameTextBox").Text));
        Assert.False(Ui.On(wizard, () => Find<Button>("backButton").Enabled));
        EnterFormat(second, "4", "1", "Boxes");
        PickPrinter("Counter Zebra");
        // The second format's grid starts empty instead of carrying the first round's NAME value.
        Assert.Null(FieldValue("NAME"));
        EnterField("NAME", "Bob");
        Next();
        Next();
        Assert.True(Ui.On(wizard, () => Find<RadioButton>("finishedRadioButton").Checked));
        Next();
        Next();
        Assert.True(program.Wait(10000), "Finish did not close the wizard");

        var printed = PrintWithTheMonitor(request);
        // Both rounds land in one file as two jobs, in entry order. The first round had no job
        // description, so its job name column is the empty string.
        Assert.Equal(new[] { "Job 1", first, "Shipping Zebra", "1", "1", "", "NAME=Alice" }, printed[0]);
        Assert.Equal(new[] { "Job 2", second, "Counter Zebra", "4", "1", "Boxes", "NAME=Bob" }, printed[1]);
    }

    [Fact]
    public void WizardStaysOnAPageWithInvalidInput()
    {
        Next();
        Set("formatFileNameTextBox", Path.Combine(folder, "none.fmt"));
        // The format page runs one check per Next, in turn: a missing file, a model with no
        // configured printer, a zero count, then a batch size it refuses. The page stays after
        // each one.
        NextAnswered("File Not Found");
        Set("formatFileNameTextBox", Format("other.fmt", "Intermec PM43"));
        NextAnswered("No Printer Configured");
        var format = Format("ship.fmt");
        Set("formatFileNameTextBox", format);
        Set("numberOfFormatsTextBox", "0");
        NextAnswered("Incorrect Number of Formats");
        Set("numberOfFormatsTextBox", "1");
        Set("batchSizeTextBox", "70000");
        NextAnswered("Incorrect Batch Size");
        Assert.True(Showing("formatFileWizardPage"));
        Set("batchSizeTextBox", "1");
        Next();

        var readOnly = Path.Combine(folder, "locked.xml");
        File.WriteAllText(readOnly, "");
        // An existing read-only file is refused as the request target.
        File.SetAttributes(readOnly, FileAttributes.ReadOnly);
        Set("xmlFileNameTextBox", readOnly);
        NextAnswered("File is Read-Only");
        var newFolder = Path.Combine(folder, "new");
        Set("xmlFileNameTextBox", Path.Combine(newFolder, "request.xml"));
        // Answering No to creating the missing folder keeps the wizard on the file name page. Yes
        // creates the folder and moves on without writing the request yet.
        NextAnswered("Path Not Found", "No");
        Assert.True(Showing("xmlFileNamePage"));
        NextAnswered("Path Not Found", "Yes");
        Ui.WaitFor(() => Showing("printerWizardPage"));
        Assert.True(Directory.Exists(newFolder));
        Assert.False(File.Exists(Path.Combine(newFolder, "request.xml")));

        PickPrinter("Office Zebra");
        // Posted, because the length check shows a modal box from inside the property setter. The
        // value is left unset after the box is answered.
        Ui.Post(wizard, () => EnterField("NAME", "Much too long"));
        Ui.Answer("Length Error");
        Assert.Null(FieldValue("NAME"));
        Ui.On(wizard, () => Find<Button>("cancelButton").PerformClick());
        // Cancel ends the message loop just as Finish does.
        Assert.True(program.Wait(10000), "Cancel did not close the wizard");
    }
}
