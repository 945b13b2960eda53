/*
 * Tests the licence tool's window and licence object with no key present: the no-licence screen,
 * the rescan, create and delete flows that end in errors, and the receipt written for a deletion.
 * Two window tests start the tool's own program and two run Form1 on a licence object the test
 * keeps, so the test can change it behind the window. Message-box text is read from the box's
 * private msgbox_text field. The receipt types are reached only by name through reflection.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Briverix.Easylabel.SoftwareProtection.WibuKey;
using Xunit;

public class LicenseToolTests
{
    static string Exe => typeof(Form1).Assembly.Location;

    /// <summary>
    /// Starts the tool's program and returns its main window only after the Create button has
    /// become enabled, so callers act on a ready window; the program's task comes back for the
    /// caller to wait on after closing.
    /// </summary>
    static Form StartTool(out System.Threading.Tasks.Task program)
    {
        program = Ui.StartProgram(Exe);
        var form = Ui.WaitForForm(f => f is Form1, program);
        var create = Ui.Find<Button>(form, "buttonCreateLicense");
        Ui.WaitFor(() => Ui.On(form, () => create.Enabled));
        return form;
    }

    [Fact]
    public void ScanWithNoKeyFindsNoLicence()
    {
        // ScanForKeys returns -1 when it finds no key and leaves every key field at -1 and the
        // serial empty; such a licence then equals a new one that only has highkey set to -1.
        var license = new WibuLicense();

        Assert.Equal(-1, license.ScanForKeys());
        Assert.Equal(-1, license.highkey);
        Assert.Equal(-1, license.wibukey);
        Assert.Equal(-1, license.cmkey);
        Assert.False(license.isCodeMeter);
        Assert.Equal("", license.wkSN);
        Assert.True(license.Equals(new WibuLicense { highkey = -1 }));
    }

    [Fact]
    public void NoKeyScreenShowsInstructionsAndOffersCreateOnly()
    {
        var form = StartTool(out var program);

        var instructions = Ui.Find<RichTextBox>(form, "richTextBoxInstructions");
        Assert.StartsWith("No license detected.", Ui.On(form, () => instructions.Text));
        Assert.False(Ui.On(form, () => Ui.Find<Button>(form, "buttonDeleteLicense").Enabled));
        Assert.Equal("EASYLABEL License Tool", Ui.On(form, () => form.Text));
        Ui.On(form, form.Close);
        program.Wait(10000);
    }

    [Fact]
    public void RescanRedrawsWhenTheLicenceChanged()
    {
        var license = new WibuLicense();
        // Form1 gets the test's own licence object, so a later change to that object is what the
        // window's next scan compares against.
        var program = Ui.Start(() => Application.Run(new Form1(license)));
        var form = Ui.WaitForForm(f => f is Form1, program);
        var instructions = Ui.Find<RichTextBox>(form, "richTextBoxInstructions");
        Ui.WaitFor(() => Ui.On(form, () => instructions.Text).StartsWith("No license detected."));

        // The screen and the licence it shows no longer match what a scan finds.
        Ui.On(form, () => { license.wkSN = "3-1234567"; instructions.Clear(); });

        // The serial is changed and the text cleared on the window's thread; the wait passes only
        // once the window has written the no-licence text again.
        Ui.WaitFor(() => Ui.On(form, () => instructions.Text).StartsWith("No license detected."), 10);
        Ui.On(form, form.Close);
        program.Wait(10000);
    }

    [Fact]
    public void CreateLicenseFileWithoutAContainerEndsInItsError()
    {
        var form = StartTool(out var program);
        var create = Ui.Find<Button>(form, "buttonCreateLicense");

        // No: nothing is made.
        Ui.Post(form, create.PerformClick);
        Ui.Answer("EASYLABEL License Tool", "No");

        // Yes: the runtime makes no container from the licence file.
        Ui.Post(form, create.PerformClick);
        Ui.Answer("EASYLABEL License Tool", "Yes");
        // The error box shares the main window's caption, so it is told apart by having an OK
        // button.
        var error = Ui.WaitForForm(f => f.Text == "EASYLABEL License Tool" && f.Controls.OfType<Button>().Any(b => b.Text == "OK"));
        Assert.Contains("Unable to create a digital license container.", Ui.On(error, () => (string)error.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(error)));
        Ui.On(error, () => error.Controls.OfType<Button>().First().PerformClick());
        // Create becoming enabled again shows the window recovered after the error before it is
        // closed.
        Ui.WaitFor(() => Ui.On(form, () => create.Enabled));
        Ui.On(form, form.Close);
        program.Wait(10000);
    }

    [Fact]
    public void DeleteAsksForTheSerialAndReportsAMissingContainer()
    {
        var license = new WibuLicense();
        var program = Ui.Start(() => Application.Run(new Form1(license)));
        var form = Ui.WaitForForm(f => f is Form1, program);
        var delete = Ui.Find<Button>(form, "buttonDeleteLicense");
        Ui.WaitFor(() => Ui.On(form, () => Ui.Find<Button>(form, "buttonCreateLicense").Enabled));

        // What a scan of a keyless (digital) licence sets, which enables Delete.
        Ui.On(form, () => { license.isCodeMeter = license.isKeyLess = true; license.wkSN = "3-1234567"; delete.Enabled = true; });
        Ui.Post(form, delete.PerformClick);
        var confirm = Ui.WaitForForm(f => f.Text == "Delete License");
        var yes = Ui.Find<Button>(confirm, "buttonDelete");
        // A serial one digit short of the licence's leaves Delete disabled; only the exact serial
        // enables it.
        Ui.On(confirm, () => Ui.Find<TextBox>(confirm, "textBoxSerial").Text = "3-123456");
        Assert.False(Ui.On(confirm, () => yes.Enabled));
        Ui.On(confirm, () => Ui.Find<TextBox>(confirm, "textBoxSerial").Text = "3-1234567");
        Ui.On(confirm, yes.PerformClick);

        var error = Ui.WaitForForm(f => f.Text == "Error");
        Assert.Contains("CodeMeter container not found.", Ui.On(error, () => (string)error.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(error)));
        Ui.On(error, () => error.Controls.OfType<Button>().First().PerformClick());
        Ui.On(form, form.Close);
        program.Wait(10000);
    }

    [Fact]
    public void DigitalLicenceCallsRefuseWithoutAContainer()
    {
        var license = new WibuLicense();
        // After a scan that finds no key, both calls throw a plain Exception; Assert.Throws also
        // fails if a derived exception type is thrown.
        license.ScanForKeys();

        Assert.Equal("Not a digital license.", Assert.Throws<Exception>(() => license.DeleteDigitalLicense()).Message);
        Assert.Equal("CodeMeter container not found.", Assert.Throws<Exception>(() => license.GetCodeMeterContextBuffer()).Message);
    }

    [Fact]
    public void DeleteReceiptIsWrittenThenMarkedDone()
    {
        // A new temporary desktop per run keeps receipts from earlier runs out of the way, since a
        // second write for the same serial fails.
        var desktop = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "Desktop"));
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop.FullName);
        var tool = typeof(Form1).Assembly;
        var dataType = tool.GetType("Briverix.Easylabel.Licensing.DeleteReceiptData");
        var receiptType = tool.GetType("Briverix.Easylabel.Licensing.DeleteReceipt");
        var data = Activator.CreateInstance(dataType);
        dataType.GetProperty("Serial").SetValue(data, "3-1234567");
        dataType.GetProperty("ContextFile").SetValue(data, new byte[] { 1, 2, 3 });
        // Read builds a receipt from a file path and Done reads its status flag.
        object Read(string path) => Activator.CreateInstance(receiptType, BindingFlags.Public | BindingFlags.Instance, null, new object[] { path }, null);
        object Done(object receipt) => receiptType.GetProperty("Done").GetValue(receipt);

        var receipt = Activator.CreateInstance(receiptType, BindingFlags.Public | BindingFlags.Instance, null, new[] { data }, null);
        receiptType.GetMethod("Write").Invoke(receipt, null);
        var path = Path.Combine(desktop.FullName, "EASYLABEL_3-1234567.EasyRcpt");
        Assert.StartsWith("ELDR0001", File.ReadAllText(path));
        var written = Read(path);
        Assert.Equal(false, Done(written));
        var readData = receiptType.GetProperty("Data").GetValue(written);
        Assert.Equal("3-1234567", dataType.GetProperty("Serial").GetValue(readData));
        Assert.Equal(new byte[] { 1, 2, 3 }, dataType.GetProperty("ContextFile").GetValue(readData));

        // A second receipt for the same serial does not replace the first; the status update does.
        Assert.IsType<IOException>(Assert.Throws<TargetInvocationException>(() => receiptType.GetMethod("Write").Invoke(receipt, null)).InnerException);
        // Marking the receipt Done rewrites the existing file, which a fresh read then reports as
        // done.
        var doneStatus = Enum.Parse(tool.GetType("WibuKeyID.LicenseReceiptStatus"), "Done");
        receiptType.GetMethod("UpdateStatus").Invoke(receipt, new[] { doneStatus });
        Assert.Equal(true, Done(Read(path)));
    }
}
