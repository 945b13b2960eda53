/*
 * Runs the print queue client against a separate print server process started under mono, drives
 * the client's menus, toolbar and dialogs, and checks the job list it shows. xUnit builds a new
 * instance for each test, so each test gets a fresh server and client: the constructor clears the
 * saved window settings, waits for the server's ready line, starts the client and waits for three
 * job rows, and Dispose exits the client through its menu if it is still running and then kills
 * the server. Rows reads the list as text, and Status, Select and Click build on it; Send writes
 * commands straight to the server.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using printQueueUI;
using Xunit;

/// <summary>The print queue client, started through its Main, against the print server stand-in.</summary>
public class PrintQueueTests : IDisposable
{
    /// <summary>
    /// Set once in the constructor: the server process, the client's run, and the client's main
    /// window and job list.
    /// </summary>
    readonly Process server;
    readonly System.Threading.Tasks.Task program;
    readonly Form queue;
    readonly ListView jobs;

    public PrintQueueTests()
    {
        // The window's saved geometry: a key without values, as a run killed before it saved them
        // leaves it; the start takes the defaults.
        Registry.CurrentUser.DeleteSubKeyTree(@"Software\Briverix\PrintQueueUI", false);
        Registry.CurrentUser.CreateSubKey(@"Software\Briverix\PrintQueueUI").Close();
        // The server runs from its build folder with printers.txt as its argument; standard output
        // is redirected so the ready line can be read before the client starts.
        var folder = Path.Combine(Ui.RepoRoot, "stubs", "PrintServer", "bin", "Debug");
        server = Process.Start(new ProcessStartInfo("mono", "PrintServer.exe printers.txt") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardOutput = true });
        try
        {
            Assert.StartsWith("print server ready", server.StandardOutput.ReadLine());
            program = Ui.StartProgram(typeof(queueForm).Assembly.Location);
            queue = Ui.WaitForForm(f => f is queueForm, program);
            jobs = Ui.Find<ListView>(queue, "listView1");
            // Three rows, jobs 101 to 103, show that the client has connected and loaded the
            // server's jobs.
            Ui.WaitFor(() => Rows().Length == 3);
        }
        catch
        {
            // Dispose is not called when a constructor throws, so the server is killed here before
            // rethrowing.
            server.Kill();
            throw;
        }
    }

    public void Dispose()
    {
        // Exiting through the menu lets the client save its window settings; the client gets up to
        // 20 s to end before the server is killed.
        if (!program.IsCompleted) Click("exitToolStripMenuItem");
        program.Wait(20000);
        server.Kill();
        server.WaitForExit();
    }

    string[][] Rows()
    {
        // Each row holds the item's sub-item texts with trailing NUL characters cut off, so padded
        // text compares as a plain string; column 0 is the job number, 2 the description, 3 the
        // printer and 4 the status.
        return Ui.On(queue, () => jobs.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text.TrimEnd('\0')).ToArray()).ToArray());
    }

    string Status(string job)
    {
        // Single throws if the job is missing or listed twice.
        return Rows().Single(r => r[0] == job)[4];
    }

    void Select(string job)
    {
        // Selects only the named job and deselects every other row, so a toolbar action applies to
        // that one job.
        Ui.On(queue, () => { foreach (ListViewItem i in jobs.Items) i.Selected = i.Text == job; });
    }

    /// <summary>Clicks a menu or toolbar item of the queue window by name.</summary>
    void Click(string item)
    {
        // Searches the menu strip and the second toolbar, nested menu items included; First throws
        // if no item has that name.
        Ui.Post(queue, () => queue.Controls.Find("menuStrip1", true).Concat(queue.Controls.Find("toolStrip2", true)).Cast<ToolStrip>()
            .SelectMany(s => All(s.Items)).First(i => i.Name == item).PerformClick());
    }

    /// <summary>
    /// Walks depth first, yielding each item before the items of its drop-down.
    /// </summary>
    static System.Collections.Generic.IEnumerable<ToolStripItem> All(ToolStripItemCollection items)
    {
        foreach (ToolStripItem i in items)
        {
            yield return i;
            if (i is ToolStripMenuItem menu)
                foreach (var child in All(menu.DropDownItems)) yield return child;
        }
    }

    static void Answer(Form box)
    {
        // Clicks the first button of a box, which dismisses the single-button boxes these tests
        // meet.
        Ui.On(box, () => box.Controls.OfType<Button>().First().PerformClick());
    }

    /// <summary>
    /// Each int becomes four bytes in network (big-endian) order: Ints(9, 102) gives 00 00 00 09 00
    /// 00 00 66.
    /// </summary>
    static byte[] Ints(params int[] values) => values.SelectMany(c => BitConverter.GetBytes(System.Net.IPAddress.HostToNetworkOrder(c))).ToArray();

    static int Send(params int[] command)
    {
        // Opens a new connection for each command and returns how many reply bytes arrived, at
        // most eight; the bytes themselves are dropped.
        using (var client = new TcpClient("127.0.0.1", 49501))
        {
            client.Client.Send(Ints(command));
            return client.Client.Receive(new byte[8]);
        }
    }

    [Fact]
    public void ConnectListsPrintersAndJobsAndExitSavesTheWindow()
    {
        // The server sends its replies in pieces; each field is read whole.
        Assert.Equal(new[] { "101", "shipping.fmt", "Shipping labels", "2", "WAITING", "20", "20" }, Rows()[0]);
        Assert.Equal("FROZEN", Status("103"));
        // The printer list is the only combo box on the second toolbar; Single fails if another
        // one appears.
        var printers = Ui.On(queue, () => ((ToolStrip)queue.Controls.Find("toolStrip2", true)[0]).Items.OfType<ToolStripComboBox>().Single().Items.Cast<string>().ToArray());
        Assert.Equal(2, printers.Length);
        Assert.Contains("Zebra ZM400 (/dev/usb/lp0)", printers[0]);

        // Exit must end the program and write the window geometry under the key the constructor
        // left without values.
        Click("exitToolStripMenuItem");
        Assert.True(program.Wait(20000), "the program did not end");
        using (var key = Registry.CurrentUser.OpenSubKey(@"Software\Briverix\PrintQueueUI"))
            Assert.NotEmpty(key.GetValueNames());
    }

    [Fact]
    public void FreezeAndUnfreezeAJob()
    {
        // A notification that breaks off (the connection is reset) does not stop those after it.
        var broken = new TcpClient("127.0.0.1", 49503).Client;
        broken.Send(Ints(57));
        Thread.Sleep(300);
        broken.LingerState = new LingerOption(true, 0);
        broken.Close();
        Select("101");
        Click("toolStripBtn_Freeze");
        Ui.WaitFor(() => Status("101") == "FROZEN");
        Click("toolStripBtn_unFreeze");
        Ui.WaitFor(() => Status("101") == "WAITING");
    }

    [Fact]
    public void MoveAJobDownAndUp()
    {
        Select("101");
        // Moving down puts 101 in the second row; moving up puts it back at the top.
        Click("toolStripBtn_MvDown");
        Ui.WaitFor(() => Rows()[1][0] == "101");
        Click("toolStripBtn_MVUP");
        Ui.WaitFor(() => Rows()[0][0] == "101");
    }

    [Fact]
    public void CancelAJob()
    {
        Select("102");
        Click("toolStripBtn_cancel");
        // A cancelled job leaves the list, so three rows become two.
        Ui.WaitFor(() => Rows().Length == 2);
        Assert.DoesNotContain(Rows(), r => r[0] == "102");
    }

    [Fact]
    public void FreezeAllUnfreezeAllAndCancelAllOnThePrinter()
    {
        // The combo leaves out the print-to-file printer: its first entry is the server's printer 2.
        Click("freezeAllToolStripMenuItem");
        Ui.WaitFor(() => Status("101") == "FROZEN" && Status("102") == "FROZEN");
        Click("unfreezeAllToolStripMenuItem");
        Ui.WaitFor(() => Status("101") == "WAITING" && Status("102") == "WAITING");
        Assert.Equal("FROZEN", Status("103"));
        // Job 103 is left alone by freeze all, unfreeze all and cancel all, so it stays frozen and
        // is the only row left.
        Click("cancelAllToolStripMenuItem1");
        Ui.WaitFor(() => Rows().Length == 1);
        Assert.Equal("103", Rows()[0][0]);
    }

    Form OpenEdit(string job)
    {
        // Selects the job, presses the edit button and returns the editor once it is open.
        Select(job);
        Click("toolStripBtn_EDJob");
        return Ui.WaitForForm(f => f is Form_EditJob, program);
    }

    [Fact]
    public void EditAJobOnOkAndNotOnCancel()
    {
        var edit = OpenEdit("101");
        Ui.On(edit, () =>
        {
            // Batch size 4 times 3 batches gives the 12 shown in both count columns; hold choice 0
            // shows the job as FROZEN.
            Ui.Find<TextBox>(edit, "textBox_BatchSize").Text = "4";
            Ui.Find<TextBox>(edit, "textBox_NumBatch").Text = "3";
            // Longer than the 260 characters the server takes: cut to fit.
            Ui.Find<TextBox>(edit, "textBox_Desc").Text = "Changed" + new string('.', 300);
            Ui.Find<ComboBox>(edit, "comboBox_HoldJob").SelectedIndex = 0;
        });
        Ui.Post(edit, Ui.Find<Button>(edit, "button_OK").PerformClick);
        // The list shows the first 128 characters.
        var shown = "Changed" + new string('.', 121);
        Ui.WaitFor(() => Rows()[0][2] == shown);
        Assert.Equal(new[] { "101", "shipping.fmt", shown, "2", "FROZEN", "12", "12" }, Rows()[0]);

        edit = OpenEdit("102");
        Ui.On(edit, () => Ui.Find<TextBox>(edit, "textBox_Desc").Text = "Not saved");
        // Cancel closes the editor without a change, so job 102 keeps its description.
        Ui.Post(edit, Ui.Find<Button>(edit, "button_Cancel").PerformClick);
        Ui.WaitFor(() => Ui.OpenForm(f => f is Form_EditJob) == null);
        Assert.Equal("Pallet labels", Rows()[1][2]);
    }

    [Fact]
    public void EditChecksItsFields()
    {
        var edit = OpenEdit("101");
        var batch = Ui.Find<TextBox>(edit, "textBox_BatchSize");
        var start = Ui.Find<TextBox>(edit, "textBox_StartPos");
        // Pasted text passes the key filter.
        foreach (var (box, value, message) in new[] { (batch, "", "Batch size is not defined."), (batch, "4x", "Batch size is not defined."), (batch, "0", "Batch size is too small."), (start, "11", "Starting position is too big.") })
        {
            Ui.On(edit, () => { batch.Text = "10"; start.Text = "1"; box.Text = value; });
            Ui.Post(edit, Ui.Find<Button>(edit, "button_OK").PerformClick);
            // The message box is any visible form other than the editor whose type name contains
            // MessageBox.
            var shown = Ui.WaitForForm(f => f != edit && f.Visible && f.GetType().Name.Contains("MessageBox"), program);
            // The message comes from a child control whose text contains " is ", and otherwise
            // from the box's private text field.
            Assert.Equal(message, Ui.On(shown, () => shown.Controls.Cast<Control>().Select(c => c.Text).FirstOrDefault(t => t.Contains(" is ")) ?? ShownText(shown)));
            Answer(shown);
            // Waiting for this box to close keeps the next case from finding it again.
            Ui.WaitFor(() => Ui.OpenForm(f => f == shown) == null);
        }
        Ui.On(edit, () => { batch.Text = "10"; start.Text = "1"; });

        // Print to file, into a folder that does not exist: the path is refused.
        Ui.On(edit, () =>
        {
            var printer = Ui.Find<ComboBox>(edit, "comboBox_Printer");
            printer.SelectedItem = printer.Items.Cast<object>().Single(i => i.ToString() == "F - Print to file");
            Ui.Find<TextBox>(edit, "textBox_OutPutFile").Text = @"\no\such\folder\out.prn";
        });
        Ui.Post(edit, Ui.Find<Button>(edit, "button_OK").PerformClick);
        var bad = Ui.WaitForForm(f => f != edit && f.Visible && f.GetType().Name.Contains("MessageBox"), program);
        Assert.Equal(@"The path \no\such\folder\out.prn is not valid.", ShownText(bad));
        Answer(bad);

        // A folder that exists: the job goes to the print-to-file printer.
        var output = Path.Combine(Path.GetTempPath(), "out.prn");
        // Slashes in the temp path are turned into backslashes, the same form as the path refused
        // above.
        Ui.On(edit, () => Ui.Find<TextBox>(edit, "textBox_OutPutFile").Text = output.Replace('/', '\\'));
        Ui.Post(edit, Ui.Find<Button>(edit, "button_OK").PerformClick);
        // Printer column 1 shows the job moved to the print-to-file printer.
        Ui.WaitFor(() => Rows()[0][3] == "1");
    }

    static string ShownText(Form box)
    {
        // Mono's message box draws its text itself and keeps it in a private field.
        var field = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        return (string)field.GetValue(box);
    }

    [Fact]
    public void PrinterStatusShowsFunctionsAndFreshStatus()
    {
        Click("toolStripBtn_PrtrStatus");
        var status = Ui.WaitForForm(f => f is prtrStatusForm, program);
        var list = Ui.Find<ListView>(status, "StatusView");
        // Each status row is its label joined to its value, so a row reads like "Labels printed:
        // 1200".
        Func<string[]> rows = () => Ui.On(status, () => list.Items.Cast<ListViewItem>().Select(i => i.Text + i.SubItems[1].Text).ToArray());
        Ui.WaitFor(() => rows().Contains("Labels printed: 1200"));
        int before = rows().Length;

        var buttons = Ui.On(status, () => status.Controls.Find("flowLayoutPanel1", true)[0].Controls.OfType<Button>().Select(b => b.Text).ToArray());
        // The button order is checked exactly, with Quit first.
        Assert.Equal(new[] { "Quit", "Cancel print job", "Cancel printer", "Get status", "Recalibrate", "Pause", "Unpause", "Printer status", "Hardware reset", "Set printer clock", "Enter dump mode", "Print head mileage" }, buttons);

        // The reply adds exactly one row, naming 6 as the last function run.
        Ui.Post(status, Ui.Find<Button>(status, "FunButton5").PerformClick);
        Ui.WaitFor(() => rows().Contains("Last function: 6"));
        Assert.Equal(before + 1, rows().Length);

        Ui.Post(status, Ui.Find<Button>(status, "FunButtonQuit").PerformClick);
        Ui.WaitFor(() => Ui.OpenForm(f => f is prtrStatusForm) == null);
    }

    [Fact]
    public void ViewTogglesAndAbout()
    {
        var bar = Ui.Find<StatusStrip>(queue, "statusStrip1");
        // The menu item toggles the status bar, so a second click shows it again.
        Click("statusBarToolStripMenuItem");
        Ui.WaitFor(() => !Ui.On(queue, () => bar.Visible));
        Click("statusBarToolStripMenuItem");
        Ui.WaitFor(() => Ui.On(queue, () => bar.Visible));

        Click("aboutToolStripMenuItem");
        var about = Ui.WaitForForm(f => f is AboutBox, program);
        Assert.Equal("About EASYLABEL Net Print Server", Ui.On(about, () => about.Text));
        // The version line is drawn on the picture at y 297 to 317.
        var picture = Ui.On(about, () => (System.Drawing.Bitmap)Ui.Find<PictureBox>(about, "programPictureBox").Image);
        // Some pixel on row 307 differs from the top-left pixel, which shows that something was
        // drawn across that row.
        Assert.Contains(Enumerable.Range(0, picture.Width), x => picture.GetPixel(x, 307).ToArgb() != picture.GetPixel(0, 0).ToArgb());
        Ui.On(about, about.Close);
    }

    [Fact]
    public void RefusedOperationIsReportedAndUnknownJobOpensNoEditor()
    {
        // The server stops its pushes and drops job 102; the client still lists it.
        Send(6);
        Send(9, 102);
        Select("102");
        Click("toolStripBtn_Freeze");
        // Freezing a job the server has dropped makes the client show a Communication Error box.
        var box = Ui.WaitForForm(f => f.Text == "Communication Error", program);
        Answer(box);

        Click("toolStripBtn_EDJob");
        // No editor opens within 1.5 s for the unknown job, and all three rows stay because the
        // server's pushes have stopped.
        Thread.Sleep(1500);
        Assert.Null(Ui.OpenForm(f => f is Form_EditJob));
        Assert.Equal(3, Rows().Length);
    }
}
