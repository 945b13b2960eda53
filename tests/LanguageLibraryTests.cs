/*
 * Checks, with xUnit facts, how the message strings load from a language file and from the
 * registry, how edition names are formed, how config settings persist and what the OS version
 * class reports for the machine running the tests. The facts that touch StartUp call
 * StartUp.StartEasy first, so that StartUp.MSGStrings is loaded. The first fact also deletes the
 * settings key that names the language and then restores only its Language value.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briverix.Easylabel.CSharpLibrary;
using Briverix.Easylabel.Initialize;
using Briverix.Easylabel.Language;
using Briverix.Easylabel.OSVersion;
using Xunit;

public class LanguageLibraryTests
{
    [Fact]
    public void StartUpTranslatesFromTheLanguageFileTheRegistryNames()
    {
        StartUp.StartEasy();
        var strings = StartUp.MSGStrings;
        // A second StartEasy must keep the strings it has already loaded, not load new ones, which
        // Assert.Same checks below.
        StartUp.StartEasy();

        Assert.Same(strings, StartUp.MSGStrings);
        Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "English.uni"), strings.LanguageFileName);
        Assert.Equal("Platinum Demo", strings.GetTranslation(MessageStrings.MessageID.MID_PLATINUMDEMO));
        Assert.Equal("%s is too big.", strings.GetTranslation(MessageStrings.MessageID.MSG_TOO_BIG));
        // Each ID of the enum must get a non-empty translation, so an ID added to the enum without
        // text in the language file fails here.
        foreach (MessageStrings.MessageID id in Enum.GetValues(typeof(MessageStrings.MessageID)))
            Assert.NotEqual("", strings.GetTranslation(id));

        // Where no language is set, it is English.
        const string settings = @".DEFAULT\Software\Briverix\EASYLABEL";
        // With the whole settings tree gone, the parameterless constructor finds no language name
        // and must fall back to English. The finally block writes back only the Language value,
        // set to English, and none of the other values the tree held.
        Microsoft.Win32.Registry.Users.DeleteSubKeyTree(settings);
        try
        {
            Assert.Equal("Platinum Demo", new MessageStrings().GetTranslation(MessageStrings.MessageID.MID_PLATINUMDEMO));
        }
        finally
        {
            using (var key = Microsoft.Win32.Registry.Users.CreateSubKey(settings)) key.SetValue("Language", "English");
        }
    }

    [Fact]
    public void MissingLanguageFileIsReportedAndLeavesNoStrings()
    {
        MessageStrings strings = null;
        // Loading is expected to show a box titled "Language File Not Found" and not to return
        // until that box is closed. The test therefore waits for the box and presses its accept
        // button, or its first button where it has none. It then gives the load up to ten seconds
        // to finish.
        var loading = Ui.Start(() => strings = new MessageStrings("Klingon"));
        var box = Ui.WaitForForm(f => f.Text == "Language File Not Found", loading);
        Ui.On(box, () => ((IButtonControl)box.AcceptButton ?? box.Controls.OfType<Button>().First()).PerformClick());
        loading.Wait(10000);

        // No file was read, so the strings hold no entries, and looking up even a defined ID
        // throws instead of returning text.
        Assert.Throws<ArgumentOutOfRangeException>(() => strings.GetTranslation(MessageStrings.MessageID.MSG_Y));
    }

    [Fact]
    public void ShortLanguageFileFailsToLoad()
    {
        var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        // The file holds fewer bytes than the reader asks for. Loading must end in
        // EndOfStreamException rather than leave a partial set of strings.
        File.WriteAllBytes(Path.Combine(dir, "Short.uni"), new byte[] { 0, 0, 0xE4, 0x04, (byte)'A', 0, 0, 0 });
        Assert.Throws<EndOfStreamException>(() => new MessageStrings("Short", dir));
    }

    [Fact]
    public void ProgramTypeConverterNamesEditions()
    {
        // StartEasy runs first so that the shared strings exist for converters built without a
        // strings argument. The second case passes those same strings explicitly.
        StartUp.StartEasy();
        Assert.Equal("Platinum Demo", new ProgramTypeConverter(ProgramType.PlatinumDemo).ToString());
        Assert.Equal("Net Print Server", new ProgramTypeConverter(ProgramType.NetPrintServer, StartUp.MSGStrings).ToString());
        Assert.Equal("Briverix Super Key", new ProgramTypeConverter(ProgramType.BriverixSuper).ToString());
        Assert.Equal("P8400", new ProgramTypeConverter(ProgramType.P8400).ToString());
    }

    [Fact]
    public void ConfigSettingsReadNullUntilWritten()
    {
        // The file lies in a random directory that does not exist yet, so the first read finds
        // nothing. The fresh ConfigSettings below can only read the value if WriteSetting saved it
        // to that file.
        var file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "app.config");
        var settings = new ConfigSettings(file);
        Assert.Null(settings.ReadSetting("ProgramType"));

        settings.WriteSetting("ProgramType", "PLATINUM");
        // Writing the same key twice must replace the value rather than add a second entry.
        settings.WriteSetting("ProgramType", "MULTI-USER");
        Assert.Equal("MULTI-USER", new ConfigSettings(file).ReadSetting("ProgramType"));
        Assert.Null(settings.ReadSetting("Other"));
    }

    [Fact]
    public void RunningOSVersionAnswersAsADesktopConsoleSession()
    {
        // The asserted values describe the machine the tests run on: a desktop console in session
        // 1, not a terminal services application server.
        var os = new RunningOSVersion();
        Assert.False(os.WindowsNTor9x);
        Assert.False(os.TerminalServicesApplicationServer);
        Assert.True(os.RunningOnConsole);
        Assert.Equal(1, os.SessionID);
        // ARM64 is no architecture the class counts as 64-bit.
        Assert.Equal(System.Runtime.InteropServices.RuntimeInformation.OSArchitecture == System.Runtime.InteropServices.Architecture.X64, os.OSIs64Bit);
    }
}
