/*
 * Checks the protection layer with no hardware key: the program falls back to the Platinum demo
 * type, its features refuse XML, and direct key-library calls fail with a serial-not-found error.
 * Two tests open the launcher window; one checks that its settings button leaves a control panel
 * file name in the log path Ui.UseHostStubs returns, the other that creating a remote context file
 * without a key shows an Error box and leaves the serial empty.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Briverix.Easylabel.CSharpLibrary;
using Briverix.Easylabel.Features;
using Briverix.Easylabel.Initialize;
using Briverix.Easylabel.SoftwareProtection;
using Briverix.Easylabel.SoftwareProtection.WibuKey;
using WibukeyCPL;
using Xunit;

public class ProtectionTests
{
    [Fact]
    public void WithNoKeyTheProgramRunsAsPlatinumDemo()
    {
        StartUp.StartEasy();
        var protection = new EasylabelSoftwareProtection(false, null, false);

        Assert.Equal(ProgramType.PlatinumDemo, protection.TheProgramType);
        Assert.False(protection.KeyVersionError);
        Assert.False(protection.CheckForValidSoftwareProtectionDevice());
    }

    [Fact]
    public void PlatinumDemoFeaturesDenyXml()
    {
        var features = new EasylabelFeatures(true);

        Assert.Equal(ProgramType.PlatinumDemo, features.TheEasylabelProgramType);
        Assert.False(features.AllowXML);
        Assert.Equal("EASYLABEL Platinum Demo", features.ProgramName);
        Assert.NotNull(ProgramIcon.GetProgramIcon(features.TheEasylabelProgramType));
    }

    [Fact]
    public void KeyCallWithoutKeyThrowsTheRuntimesError()
    {
        var wk = new API();
        // The key system is opened with an empty name; with no key attached, enumerating ports
        // yields a single empty entry.
        var system = new WibuKeyHelperFunctions().AccessSilent("");
        Assert.Equal(new[] { "" }, wk.WkbEnumPorts(system, 0));

        var error = Assert.Throws<WibuKeyException>(() => wk.WkbOpen(system, 0, "", 0x3D1A3, 0, IntPtr.Zero));
        Assert.Equal(WKBERRORTYPE.ERROR_SERIAL_NOT_FOUND, error.ErrCode);
    }

    [Fact]
    public void DisplayKeySettingsOpensTheControlPanel()
    {
        var log = Ui.UseHostStubs();
        Ui.Run(() =>
        {
            var launcher = new LauncherForm();
            launcher.Show();
            Assert.Equal("EASYLABEL Key", launcher.Text);
            Ui.Find<Button>(launcher, "displayKeySettingsButton").PerformClick();
            launcher.Dispose();
        });
        Ui.WaitFor(() => File.ReadAllText(log).Contains("wibuke64.cpl") || File.ReadAllText(log).Contains("wibuke32.cpl"));
    }

    [Fact]
    public void CreateRemoteContextFileWithoutKeySaysNoDongle()
    {
        Form launcher = null;
        Ui.Run(() => { launcher = new LauncherForm(); launcher.Show(); });
        // The click runs as a task of its own because it waits on the error box; the test answers
        // the box, then waits up to 10 s for the click to return.
        var click = Ui.Start(() => Ui.Find<Button>(launcher, "createRemoteContextFileButton").PerformClick());

        var box = Ui.WaitForForm(f => f.Text == "Error", click);
        Ui.On(box, () => box.Controls.OfType<Button>().First().PerformClick());
        click.Wait(10000);
        Assert.Equal("", LauncherForm.wkSN);
    }
}
