/*
 * Builds self-extracting setups by appending a zip to the built extractor and runs them with an
 * index.xml whose items each run sh step.sh with their own arguments. The install test seeds
 * entries under the machine uninstall key, answers the installer's boxes, then checks the step
 * order written to a temp file and the removal commands in the log path Ui.UseHostStubs returns;
 * the key tree is deleted in finally. The second test runs a setup under mono directly and expects
 * a failing exit when the splash entry is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

public class SelfExtractTests
{
    const string UninstallKey = @"Software\Microsoft\Windows\CurrentVersion\uninstall";

    /// <summary>Makes a self-extracting exe as the README does: the built exe with a zip appended.</summary>
    static string MakeSetup(string name, params (string entry, string text)[] files)
    {
        var built = Path.Combine(Ui.RepoRoot, "009_EasySelfExtract", "bin", "Debug", "EasySelfExtract.exe");
        var setup = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".exe");
        // The zip is written after the exe bytes on the same stream, so its central directory ends
        // the file, where zip readers look for it.
        using (var stream = new FileStream(setup, FileMode.Create))
        {
            var exe = File.ReadAllBytes(built);
            stream.Write(exe, 0, exe.Length);
            using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
            {
                foreach (var (entry, text) in files)
                    using (var writer = new StreamWriter(zip.CreateEntry(entry).Open())) writer.Write(text);
                // Each setup also carries a blank 200 by 50 PNG named splash.png for an index to
                // name as its splash image.
                using (var splash = new System.Drawing.Bitmap(200, 50))
                using (var entry = zip.CreateEntry("splash.png").Open())
                    splash.Save(entry, System.Drawing.Imaging.ImageFormat.Png);
            }
        }
        return setup;
    }

    /// <summary>
    /// Each item runs step.sh from the extraction folder with the item's arguments first.
    /// </summary>
    static string Item(string name, int order, string args) =>
        $"<SelfExtractItem Name=\"{name}\" InstallOrder=\"{order}\"><ExtractPath>.</ExtractPath><Command>sh</Command><CommandArgs>step.sh {args}</CommandArgs></SelfExtractItem>";

    static void AddUninstaller(string key, string displayName, string uninstall)
    {
        using (var k = Registry.LocalMachine.CreateSubKey(UninstallKey + @"\" + key))
        {
            k.SetValue("DisplayName", displayName);
            k.SetValue("UninstallString", uninstall);
        }
    }

    static void Answer(System.Threading.Tasks.Task program, string caption, string button)
    {

        var box = Ui.WaitForForm(f => f.Text == caption, program);
        // The & is removed before comparing because mnemonic markers are part of a button's Text.
        Ui.On(box, () => box.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == button).PerformClick());
    }

    [Fact]
    public void InstallRunsStepsInOrderAfterRemovingOldVersions()
    {
        var log = Ui.UseHostStubs();
        var steps = Path.GetTempFileName();
        // Items are listed against their InstallOrder, so the expected run order msi, fail, last
        // comes from the order values; step.sh appends its arguments to the step log and exits
        // with 3 for fail.
        var setup = MakeSetup("SetupTest",
            ("index.xml", "<SelfExtractIndex><Arch>64-bit</Arch><SplashImage>splash.png</SplashImage><Items>"
                + Item("Last", 3, "last") + Item("Failing", 2, "fail") + Item("EASYLABELMsi", 1, "msi") + "</Items></SelfExtractIndex>"),
            ("step.sh", "echo \"$@\" >> '" + steps + "'\n[ \"$1\" = fail ] && exit 3\nexit 0\n"));
        // The two older builds should be removed, while the newer build and the Tools entry must
        // stay; the database engine entry is removed too.
        AddUninstaller("OldEasy", "EASYLABEL 7.0.1950", "MsiExec.exe /I{0LD-EASY}");
        AddUninstaller("NewEasy", "EASYLABEL 7.0.1999", "MsiExec.exe /I{NEW-EASY}");
        AddUninstaller("OldSetup", "EASYLABEL 6.0.1800", @"C:\Old\uninst.exe /S");
        AddUninstaller("Tools", "EASYLABEL Tools", "MsiExec.exe /I{TOOLS}");
        AddUninstaller("Engine", "Microsoft Access database engine 2016", "MsiExec.exe /X{ENGINE}");
        try
        {
            // The engine of the other bitness: declining stops before anything is installed.
            var declined = Ui.StartProgram(setup, "INSTALLDIR=/opt/my labels");
            Answer(declined, "EASYLABEL Installer", "No");
            Assert.True(declined.Wait(30000));
            // Declining leaves the step log empty even though the payload has already been
            // extracted.
            Assert.Equal("", File.ReadAllText(steps));
            Assert.True(File.Exists(Path.Combine(Path.GetTempPath(), "SetupTest", "step.sh")), "payload not extracted");

            var program = Ui.StartProgram(setup, "INSTALLDIR=/opt/my labels", "/qn");
            Answer(program, "EASYLABEL Installer", "Yes");
            // The failing step brings up a box captioned with its item name, and after OK the last
            // item still runs.
            Answer(program, "Failing", "OK");
            Assert.True(program.Wait(30000));
        }
        finally
        {
            Registry.LocalMachine.DeleteSubKeyTree(UninstallKey);
        }

        // Only the first item receives the command-line arguments after its own.
        Assert.Equal(new[] { "msi INSTALLDIR=/opt/my labels /qn", "fail", "last" }, File.ReadAllLines(steps));
        var calls = File.ReadAllLines(log);
        // Msi entries are removed with msiexec /X and /qb whether the entry said /I or /X; other
        // uninstall strings run through cmd /C.
        Assert.Contains("msiexec.exe /X {ENGINE} /qb", calls);
        Assert.Contains("msiexec.exe /X {0LD-EASY} /qb", calls);
        Assert.Contains(@"cmd /C C:\Old\uninst.exe /S", calls);
        Assert.DoesNotContain(calls, c => c.Contains("NEW-EASY") || c.Contains("TOOLS"));
    }

    [Fact]
    public void MissingSplashEntryStopsBeforeAnyWindow()
    {
        var setup = MakeSetup("SetupNoSplash",
            ("index.xml", "<SelfExtractIndex><Arch>64-bit</Arch><SplashImage>missing.png</SplashImage><Items /></SelfExtractIndex>"));
        // The quotes keep a path with spaces as one argument.
        var mono = Process.Start(new ProcessStartInfo("mono", "\"" + setup + "\"") { UseShellExecute = false, RedirectStandardError = true });
        var error = mono.StandardError.ReadToEnd();
        mono.WaitForExit();
        Assert.NotEqual(0, mono.ExitCode);
        Assert.Contains("NullReferenceException", error);
    }
}
