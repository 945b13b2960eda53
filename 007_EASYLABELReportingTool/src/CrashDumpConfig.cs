/*
 * Reads and writes the per-application crash dump settings that Windows Error Reporting keeps
 * under the LocalDumps key in HKEY_LOCAL_MACHINE. A new instance holds constructor defaults. Read
 * overlays the stored values and sets Enabled by whether the application's key exists. Write
 * either stores all four values or deletes that key. Write then adds or removes the application in
 * the AeDebug automatic-debugging exclusion list in the 32-bit view, and also in the 64-bit view
 * on 64-bit Windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace EASYLABELReportingTool
{
    public class CrashDumpConfig
    {
        private const string werLocalDumpsKey =
            @"Software\Microsoft\Windows\Windows Error Reporting\LocalDumps";

        private const string aeDebugExclusionKey =
            @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\AeDebug\AutoExclusionList";

        private readonly string werAppKey;

        public CrashDumpConfig(string appName)
        {
            this.AppName = appName;
            // Path.Combine joins with a backslash, which is also the registry separator, giving
            // LocalDumps\appName.
            this.werAppKey = System.IO.Path.Combine(werLocalDumpsKey, this.AppName);

            // These defaults survive Read when the key or a single value is absent, and a newly
            // added program is written with them.
            this.DumpFolder = @"%LOCALAPPDATA%\CrashDumps";
            this.DumpCount = 10;
            this.DumpType = CrashDumpType.Mini;
            this.CustomFlags = MiniDumpType.Normal;
        }

        public string AppName { get; }

        public string DumpFolder { get; set; }

        public uint DumpCount { get; set; }

        public CrashDumpType DumpType { get; set; }

        public MiniDumpType CustomFlags { get; set; }

        public bool Enabled { get; set; }

        public static IEnumerable<string> GetConfiguredAppNames()
        {
            using (var werKey = Registry.LocalMachine.OpenSubKey(werLocalDumpsKey))
            {
                // GetSubKeyNames returns an array, so the result outlives the disposed key; a
                // missing LocalDumps key gives an empty sequence.
                return werKey?.GetSubKeyNames() ?? Enumerable.Empty<string>();
            }
        }

        public static IEnumerable<CrashDumpConfig> GetConfiguredAppConfigs()
        {
            // Lazy, and nothing is read: each enumeration builds fresh instances that hold
            // defaults until Read is called.
            return GetConfiguredAppNames()
                .Select(name => new CrashDumpConfig(name));
        }

        public void Read()
        {
            using (var appKey = Registry.LocalMachine.OpenSubKey(this.werAppKey))
            {
                this.Enabled = appKey != null;

                if (this.Enabled)
                {
                    // Read as stored, so a per-user path such as %LOCALAPPDATA% is written back as
                    // it was and not as this user's folder.
                    this.DumpFolder = (string)appKey.GetValue("DumpFolder", this.DumpFolder, RegistryValueOptions.DoNotExpandEnvironmentNames);
                    // The registry returns DWORDs boxed as int, so each value is unboxed to int
                    // before the uint conversion, and defaults are passed as int for the same
                    // reason; a stored 0xFFFFFFFF reads as -1 and becomes 4294967295.
                    this.DumpCount = (uint)(int)appKey.GetValue("DumpCount", (int)this.DumpCount);
                    this.DumpType = (CrashDumpType)(uint)(int)appKey.GetValue("DumpType", (int)this.DumpType);
                    this.CustomFlags = (MiniDumpType)(uint)(int)
                        appKey.GetValue("CustomDumpFlags", (int)this.CustomFlags);
                }
            }
        }

        public void Write()
        {
            if (this.Enabled)
            {
                using (var appKey = Registry.LocalMachine.CreateSubKey(this.werAppKey))
                {
                    appKey.SetValue("DumpFolder", this.DumpFolder, RegistryValueKind.ExpandString);
                    appKey.SetValue("DumpCount", this.DumpCount, RegistryValueKind.DWord);
                    appKey.SetValue("DumpType", (uint)this.DumpType, RegistryValueKind.DWord);
                    appKey.SetValue("CustomDumpFlags", (uint)this.CustomFlags, RegistryValueKind.DWord);
                }
            }
            else
            {
                // Passing false avoids the exception when the key is already gone, so disabling a
                // program that was never configured still works.
                Registry.LocalMachine.DeleteSubKey(this.werAppKey, false);
            }

            // Runs on both paths, so the exclusion entry follows Enabled: set to 1 when enabled,
            // deleted when disabled.
            this.ExcludeAutomaticDebugging(this.Enabled);
        }

        private void ExcludeAutomaticDebugging(bool exclude)
        {
            // The exclusion key is opened writable but never created; where it is missing, the
            // null-conditional calls skip the update without error.
            void UpdateExclusion(RegistryView view)
            {
                using (var localMachine = RegistryKey.OpenBaseKey(
                    RegistryHive.LocalMachine,
                    view))
                using (var aeExclusionKey = localMachine?.OpenSubKey(aeDebugExclusionKey, true))
                {
                    if (exclude)
                    {
                        aeExclusionKey?.SetValue(this.AppName, 1, RegistryValueKind.DWord);
                    }
                    else
                    {
                        aeExclusionKey?.DeleteValue(this.AppName, false);
                    }
                }
            }

            UpdateExclusion(RegistryView.Registry32);
            if (Environment.Is64BitOperatingSystem)
            {
                UpdateExclusion(RegistryView.Registry64);
            }
        }
    }
}
