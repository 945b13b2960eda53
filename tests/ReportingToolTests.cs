/*
 * Tests the error-report tool: its command-line options, creating a report zip in the desktop
 * folder named by XDG_DESKTOP_DIR, the crash-dump settings windows with the configuration they
 * store, and MiniDump against a live process and an ended one. The program tests start the tool's
 * main program with arguments; the settings test shows the forms, changes their controls and reads
 * the stored result back through CrashDumpConfig.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using EASYLABELReportingTool;
using Xunit;

public class ReportingToolTests
{
    static readonly string Exe = typeof(ErrorReport).Assembly.Location;

    [Fact]
    public void HelpPrintsEveryOption()
    {
        // Console output is captured only for this run and put back in finally even if the start
        // throws.
        var output = new StringWriter();
        var stdout = Console.Out;
        Console.SetOut(output);
        try { Ui.StartProgram(Exe, "-h").Wait(); }
        finally { Console.SetOut(stdout); }

        foreach (var option in new[] { "-h", "-OtherFile", "-CloseOnCreate", "-Culture" })
            Assert.Contains(option, output.ToString());
    }

    [Fact]
    public void UnknownOptionStopsTheStart()
    {
        // GetResult rethrows the start's own exception instead of wrapping it in an
        // AggregateException.
        Assert.ThrowsAny<Exception>(() => Ui.StartProgram(Exe, "-Nonsense").GetAwaiter().GetResult());
    }

    [Fact]
    public void CreateReportWritesZipWithOtherFilesAndClosesOnCreate()
    {
        var home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        var desktop = home.CreateSubdirectory("Desktop");
        // A fresh desktop folder makes the zip path known in advance and keeps earlier runs'
        // reports out of the check.
        Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop.FullName);
        var other = Path.Combine(home.FullName, "format_file.fmt");
        File.WriteAllText(other, "label");

        // -Culture de-DE gives the German button text, -OtherFile adds the file under other_files
        // in the zip, and -CloseOnCreate ends the program once the report is written.
        var program = Ui.StartProgram(Exe, "-Culture", "de-DE", "-OtherFile", other, "-CloseOnCreate");
        var main = Ui.WaitForForm(f => f is FormErrorReport);

        var button = Ui.Find<Button>(main, "buttonCreateReport");
        Assert.Equal("Datei erstellen", Ui.On(main, () => button.Text));
        Ui.On(main, button.PerformClick);

        Assert.True(program.Wait(60000), "the window did not close on create");
        using (var zip = ZipFile.OpenRead(Path.Combine(desktop.FullName, "error_report.zip")))
        {
            // Backslashes are turned into slashes, so an entry path stored with either separator
            // matches.
            Assert.Contains(zip.Entries, e => e.FullName.Replace('\\', '/') == "error_report/other_files/format_file.fmt");
            Assert.Contains(zip.Entries, e => e.Name == "environment_variables.txt");
        }
    }

    [Fact]
    public void CrashDumpSettingIsAddedEditedAndRemoved()
    {
        Ui.Run(() =>
        {
            using (var programs = new FormCrashDumpPrograms())
            {
                programs.Show();
                Ui.Find<TextBox>(programs, "textBoxAddItem").Text = "/opt/easy/labeltest.exe";
                Ui.Find<Button>(programs, "buttonAdd").PerformClick();
                // The stored name is the file name without its folder.
                Assert.Contains("labeltest.exe", CrashDumpConfig.GetConfiguredAppNames());

                // The default folder is shown as stored, for each user's own expansion.
                Environment.SetEnvironmentVariable("LOCALAPPDATA", "/home/me/.local");
                using (var edit = new FormCrashDumpConfig("labeltest.exe"))
                {
                    edit.Show();
                    Assert.Equal(@"%LOCALAPPDATA%\CrashDumps", Ui.Find<TextBox>(edit, "textBoxFolder").Text);
                    // A handler that vetoes a flag leaves its box unchecked.
                    var flags = Ui.Find<ControlMiniDumpType>(edit, "controlMiniDumpType");
                    // The handler sets NewValue back to CurrentValue, so every change request is
                    // refused.
                    flags.TypeChange += (sender, change) => change.NewValue = change.CurrentValue;
                    var boxes = (CheckedListBox)flags.Controls[0];
                    boxes.SetItemChecked(0, true);
                    Assert.False(boxes.GetItemChecked(0));
                    Assert.Equal(MiniDumpType.Normal, flags.Type);
                    Ui.Find<TextBox>(edit, "textBoxFolder").Text = "/var/dumps";
                    // The count is read back below as an unsigned 3.
                    Ui.Find<NumericUpDown>(edit, "numericUpDownCount").Value = 3;
                    Ui.Find<ComboBox>(edit, "comboBoxType").SelectedItem = CrashDumpType.Full;
                    Ui.Find<Button>(edit, "buttonOK").PerformClick();
                }
                var config = new CrashDumpConfig("labeltest.exe");
                config.Read();
                // Pressing OK stores the edits and marks the program as enabled.
                Assert.True(config.Enabled);
                Assert.Equal("/var/dumps", config.DumpFolder);
                Assert.Equal(3u, config.DumpCount);
                Assert.Equal(CrashDumpType.Full, config.DumpType);

                var list = Ui.Find<ListBox>(programs, "listBoxExisting");
                list.SelectedItem = "labeltest.exe";
                Ui.Find<Button>(programs, "buttonRemove").PerformClick();
                Assert.DoesNotContain("labeltest.exe", CrashDumpConfig.GetConfiguredAppNames());
            }
        });
    }

    [Fact]
    public void ProcessDumpRecordsTheProcessAndDocumentedFlags()
    {
        var file = Path.GetTempFileName();
        // WithDataSegs (1) combined with WithHandleData (4) gives 5, which the record writes as
        // DumpType=0x00000005.
        new MiniDump { Type = MiniDumpType.WithDataSegs | MiniDumpType.WithHandleData, DumpFile = file, Process = Process.GetCurrentProcess() }.Create();

        var record = File.ReadAllText(file);
        Assert.Contains("ProcessId=" + Process.GetCurrentProcess().Id, record);
        Assert.Contains("DumpType=0x00000005", record);
    }

    [Fact]
    public void ProcessDumpOfAnEndedProcessFails()
    {
        // The true command exits at once, so the dump targets a process that has already ended.
        var ended = Process.Start("true");
        ended.WaitForExit();
        var dump = new MiniDump { DumpFile = Path.GetTempFileName(), Process = ended };
        Assert.ThrowsAny<Exception>(() => dump.Create());
    }
}
