/*
 * Collects diagnostic data about the machine and an installed application into a temporary folder,
 * zips that folder and deletes it. Create makes a random temp directory and runs a fixed list of
 * dump methods, each of which writes its own files into the report folder. It reports progress
 * from 0 to 1 through an optional IProgress<float>. An exception from any one dump is swallowed so
 * the rest still run. The dumps cover system tool output, environment and process lists, copied
 * config, log and crash files, network and font listings, and registry subtrees written as XML by
 * one shared recursive writer.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Net.NetworkInformation;
using System.Linq;
using System.Xml;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Drawing;

namespace EASYLABELReportingTool
{
  /// <summary>
  /// The only per-instance inputs are OtherFiles and a flag. Every dump method except
  /// DumpOtherFiles is static, so the instance matters only for that one list.
  /// </summary>
  public class ErrorReport
  {
    /// <summary>
    /// Paths of extra files to copy into other_files, filled before Create runs. Paths that don't
    /// exist when the report runs are skipped. Only the file name is kept in the report, so two
    /// paths ending in the same name map to one destination.
    /// </summary>
    public List<string> OtherFiles = new List<string>();

    /// <summary>
    /// Returns f's result, or defaultValue if f throws any exception. This lets one failing
    /// property read, such as a process property that throws for some processes, blank one field
    /// instead of ending a whole row.
    /// </summary>
    private static T Safe<T>(Func<T> f, T defaultValue)
    {
      try
      {
        return f();
      }
      catch
      {
        return defaultValue;
      }
    }

    /// <summary>
    /// Values of the PE header Machine field, used only to label the main executable's
    /// architecture. ALPHA64 and AXP64 share 0x0284, which an enum allows; Enum.IsDefined accepts
    /// that value, and a cast of it formats as one of the two names.
    /// </summary>
    private enum IMAGE_FILE_MACHINE : ushort
    {
      UNKNOWN = 0x0000,

      AXP64 = 0x0284,

      I386 = 0x014c,
      IA64 = 0x0200,
      AMD64 = 0x8664,

      TARGET_HOST = 0x0001,

      R3000 = 0x0162,
      R4000 = 0x0166,
      R10000 = 0x0168,
      WCEMIPSV2 = 0x0169,

      ALPHA = 0x0184,
      ALPHA64 = 0x0284,

      SH3 = 0x01A2,
      SH3DSP = 0x01A3,
      SH3E = 0x01A4,
      SH4 = 0x01A6,
      SH5 = 0x01A8,

      ARM = 0x01C0,
      THUMB = 0x01C2,
      ARMNT = 0x01C4,
      AM33 = 0x01D3,
      ARM64 = 0xAA64,

      POWERPC = 0x01F0,
      POWERPCFP = 0x01F1,
      MIPS16 = 0x0266,

      MIPSFPU = 0x0366,
      MIPSFPU16 = 0x0466,

      TRICORE = 0x0520,
      CEF = 0x0CEF,
      EBC = 0x0EBC,
      M32R = 0x9041,
      CEE = 0xc0ee,
    }

    public bool CloseOnCreate { get; set; } = false;

    /// <summary>
    /// Makes a random directory under the temp path, creates reportName inside it, runs each dump
    /// into that folder, zips it into location, then deletes the random directory. The random level
    /// means two reports running at once don't share a folder, and the zip's root folder is
    /// reportName itself.
    /// </summary>
    public void Create(string location, string reportName = "error_report", IProgress<float> progress = null)
    {
      // Iterate generator functions
      String baseTempDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
      String reportDir = Path.Combine(baseTempDir, reportName);
      // ChangeExtension replaces any extension already in reportName: "error_report" gives
      // error_report.zip, while "report.v2" gives report.zip.
      String zipPath = Path.Combine(location, Path.ChangeExtension(reportName, ".zip"));

      Directory.CreateDirectory(reportDir);

      // The order here sets the order of progress steps. Each method writes its own files, so
      // reordering changes only timing and progress, not content.
      Action<string>[] dumpFuncs = {
        DumpSystemInfo,
        DumpEnvironmentVariables,
        DumpConfigFiles,
        DumpNPSConfig,
        DumpRunningProcesses,
        DumpTracing,
        DumpOtherFiles,
        DumpVersionInfo,
        DumpCrashDumps,
        DumpCodemeterLogs,
        DumpWibuKeyInfo,
        DumpIPConnections,
        DumpFirewallRules,
        DumpFontInfo,
        DumpOLEDBProviders,
        DumpODBCConfig,
        DumpUninstallers,
        DumpAppPackages,
        DumpStartMenu,
      };

      // Report initial progress
      progress?.Report(0);

      // Two extra units cover zipping and cleanup. With 19 dump methods progUnits is 21, so step i
      // reports (i+1)/21, from about 0.048 up to 19/21 ≈ 0.905 before zipping, then 1 at the end.
      float progUnits = dumpFuncs.Length + 2;
      for (int i = 0; i < dumpFuncs.Length; i++)
      {
        // Report progress
        progress?.Report((i + 1) / progUnits);

        // Run dump function
        try { dumpFuncs[i](reportDir); }
        catch { /* ignore exceptions */ }
      }

      // Report progress before deflate
      progress?.Report(dumpFuncs.Length / progUnits);

      // Zip up the report
      if (File.Exists(zipPath)) { File.Delete(zipPath); }
      // includeBaseDirectory true puts every entry under a reportName folder in the archive. An
      // existing zip was deleted first because CreateFromDirectory throws when the destination
      // file exists.
      ZipFile.CreateFromDirectory(reportDir, zipPath, CompressionLevel.Optimal, true);

      // Cleanup
      Directory.Delete(baseTempDir, true);

      // Report final progress
      progress?.Report(1f);
    }

    /// <summary>
    /// Same as the full overload, with the current user's Desktop as the location.
    /// </summary>
    public void Create(string reportName = "error_report", IProgress<float> progress = null)
    {
      string desktop = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
      Create(desktop, reportName, progress);
    }

    /// <summary>
    /// Runs the synchronous Create on a thread-pool thread so a UI caller stays responsive.
    /// Progress callbacks then come from that thread; a Progress&lt;float&gt; created on the UI
    /// thread posts them back to it.
    /// </summary>
    public async Task CreateAsync(string location, string reportName = "error_report", IProgress<float> progress = null)
    {
      await Task.Run(() => { Create(location, reportName, progress); });
    }

    /// <summary>
    /// Desktop variant of CreateAsync, also run on the thread pool.
    /// </summary>
    public async Task CreateAsync(string reportName = "error_report", IProgress<float> progress = null)
    {
      await Task.Run(() => { Create(reportName, progress); });
    }

    // Helper function to read bytes from a stream
    private static byte[] ReadStreamBytes(Stream stream, int nBytes)
    {
      byte[] data = new byte[nBytes];
      int bytesRead = 0;
      int bytesToRead = nBytes;

      // Stream.Read may return fewer bytes than asked, so this loops until nBytes are read or Read
      // returns 0. At end of stream the array is shrunk to what was read: asking for 64 bytes of a
      // 40-byte stream returns 40 bytes, which is why callers check the length.
      while (bytesToRead > 0)
      {
        int count = stream.Read(data, bytesRead, bytesToRead);

        if (count == 0)
        {
          // Reached end of stream
          Array.Resize(ref data, bytesRead); // Resize the array to the actual number of bytes read
          return data;
        }

        bytesRead += count;
        bytesToRead -= count;
      }

      // All requested bytes read
      return data;
    }

    private void DumpOtherFiles(string folder)
    {
      // With no extra files nothing is created, so the report then has no other_files folder.
      if (OtherFiles.Count == 0)
      {
        return;
      }

      String outFolder = Path.Combine(folder, "other_files");
      Directory.CreateDirectory(outFolder);

      // Missing paths are filtered out here, at copy time, rather than when they are added to the
      // list.
      foreach (string src in OtherFiles.Where(File.Exists))
      {
        string dest = Path.Combine(outFolder, Path.GetFileName(src));
        File.Copy(src, dest);
      }
    }

    private static void DumpSystemInfo(string folder)
    {
      string dxdiagPath = Path.Combine(folder, "dxdiag.xml");
      string msinfoPath = Path.Combine(folder, "msinfo.nfo");

      // Each tool is given an output path inside the report folder and writes its file there
      // itself; this method only starts the tools and waits. The quotes keep a temp path with
      // spaces as one argument.
      ProcessStartInfo[] starts = new ProcessStartInfo[] {
        new ProcessStartInfo("dxdiag", "/whql:off /x \"" + dxdiagPath + "\""),
        new ProcessStartInfo("Msinfo32", "/nfo \"" + msinfoPath + "\""),
      };

      // Both processes start before any wait, so the two tools run at the same time. A tool that
      // fails to start is left out of the wait list.
      List<Process> otherProcs = new List<Process>();
      foreach (ProcessStartInfo psi in starts)
      {
        psi.ErrorDialog = false;
        psi.CreateNoWindow = true;
        psi.UseShellExecute = false;

        try { otherProcs.Add(Process.Start(psi)); }
        catch { }
      }

      // There is no timeout, so Create blocks until both tools exit.
      foreach (var proc in otherProcs)
      {
        try
        {
          proc.WaitForExit();
        }
        finally
        {
          proc.Dispose();
        }
      }
    }

    private static void DumpEnvironmentVariables(string folder)
    {
      using (TextWriter writer = File.CreateText(Path.Combine(folder, "environment_variables.txt")))
      {
        // One Name=Value line per variable, in whatever order the returned dictionary yields them.
        foreach (DictionaryEntry envVar in Environment.GetEnvironmentVariables())
        {
          writer.WriteLine(String.Format("{0}={1}", envVar.Key, envVar.Value));
        }
      }
    }

    private static void DumpConfigFiles(string folder)
    {
      // Copies only the top-level files, not subfolders, of each listed user-data folder that
      // exists; absent folders are skipped.
      String outDir = Path.Combine(folder, @"config_files");

      // Locations of user data for easylabel
      string[] dirsToCheck = new String[]
      {
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Briverix\EASYLABEL"),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"VirtualStore\ProgramData\Briverix\EASYLABEL"),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Briverix\EASYLABEL"),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"Briverix\EASYLABEL"),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Briverix\EASYLABEL"),
      };

      // Copy config files
      foreach (string srcDir in dirsToCheck.Where(Directory.Exists))
      {
        // We may have something like
        //  C:\ProgramData\Briverix\EASYLABEL
        //  C:\Users\<username>\AppData\Local\VirtualStore\ProgramData\Briverix\EASYLABEL
        // So we need to handle drive letters and different subpaths

        string destDir = srcDir.Substring(Path.GetPathRoot(srcDir).Length); // Drop drive letter (normally 'C:\')
        // Keeping the path below the root lets several source folders sit side by side without
        // colliding, e.g. C:\ProgramData\Briverix\EASYLABEL becomes
        // config_files\ProgramData\Briverix\EASYLABEL.
        destDir = Path.Combine(outDir, destDir); // Now that we've dropped the drive letter append to our base directory

        // Created per source folder so the nested destination path exists before its files are
        // copied.
        Directory.CreateDirectory(destDir);

        foreach (string srcFile in Directory.EnumerateFiles(srcDir))
        {
          string destFile = Path.Combine(destDir, Path.GetFileName(srcFile));
          File.Copy(srcFile, destFile, true);
        }
      }
    }

    /// <summary>
    /// Lists every .dmp file in the crash dump folder in all_dumps.csv, but copies only the newest
    /// dump per executable name among those written in the last seven days.
    /// </summary>
    private static void DumpCrashDumps(string folder)
    {
      // Check if easylabel crash dump folder even exists
      DirectoryInfo crashDumpDir = new DirectoryInfo(
        Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments),
        @"Briverix\EASYLABEL\CrashDumps")
        );

      if (!crashDumpDir.Exists) { return; }
      string outDir = Path.Combine(folder, @"crash_dumps");
      Directory.CreateDirectory(outDir);

      // Materialized once so the CSV listing and the selection below work from the same set of
      // files.
      var dumpsList = crashDumpDir.EnumerateFiles("*.dmp").ToList();

      // Write CSV file with all dump names and types
      using (StreamWriter csv = new StreamWriter(Path.Combine(outDir, "all_dumps.csv"), false))
      {
        // Write header
        csv.WriteLine("\"Name\",\"WriteTime\",\"Length\"");

        // Times are written in UTC and lengths in bytes.
        foreach (FileInfo fi in dumpsList)
        {
          // Get the name of each minidump
          csv.WriteLine("\"{0}\",\"{1}\",\"{2}\"", fi.Name, fi.LastWriteTimeUtc, fi.Length);
        }
      }

      // Copy the newest recent dump of each distinct exe
      char[] nameDelim = new char[] { '.' };
      // Age is measured from LastWriteTime against local time, so a dump qualifies if it was
      // written within the last 7 × 24 hours. Sorting newest first matters because LINQ grouping
      // keeps source order within each group, and the next query takes each group's first item.
      var topExeDumps =
        from dump in dumpsList
        let age = (DateTime.Now - dump.LastWriteTime)
        where age < TimeSpan.FromDays(7.0) // Recent
        orderby dump.LastWriteTime descending // Newest
        select new { file = dump, age };

      // Groups by the text before the first '.', so each executable contributes at most one dump.
      var newestDumpPerExe =
        from pair in topExeDumps
        let exeName = pair.file.Name.Split(nameDelim, 2)[0] // Exe name: 'easyprintmanager' in 'easyprintmanager.exe.XXX.dmp'
        group pair by exeName into nameGroup
        select nameGroup.First().file;

      // Copy our files over
      foreach (var fileInfo in newestDumpPerExe)
      {
        // Copied under its original name, overwriting any file of the same name.
        string destFile = Path.Combine(outDir, fileInfo.Name);
        fileInfo.CopyTo(destFile, true);
      }
    }

    private static void DumpRunningProcesses(string folder)
    {
      // Right-aligned widths of 7, 8, 8, 8, 9 and 6 keep the numeric columns lined up; the process
      // name comes last and is unpadded.
      const string procAttrFmt = "{0,7} {1,8} {2,8} {3,8} {4,9} {5,6} {6}";

      using (TextWriter writer = File.CreateText(Path.Combine(folder, "running_processes.txt")))
      {
        writer.WriteLine(procAttrFmt, "Handles", "PM(K)", "WS(K)", "VM(K)", "CPU(s)", "Id", "ProcessName");

        // Each Process returned here holds an OS handle, so each one is disposed after its row is
        // written.
        var procs = Process.GetProcesses();
        foreach (Process proc in procs)
        {
          // Memory sizes are divided by 1000, so 2,048,000 bytes prints as 2048 under the K
          // headers. A process that has exited or refuses a query gets the Safe default for that
          // column, and the row is still written.
          writer.WriteLine(
            procAttrFmt,
            Safe(() => proc.HandleCount.ToString(), ""),
            Safe(() => (proc.PrivateMemorySize64 / 1000).ToString(), ""),
            Safe(() => (proc.WorkingSet64 / 1000).ToString(), ""),
            Safe(() => (proc.VirtualMemorySize64 / 1000).ToString(), ""),
            Safe(() => proc.UserProcessorTime.TotalSeconds.ToString("0.00"), ""),
            Safe(() => proc.Id.ToString(), ""),
            Safe(() => proc.ProcessName, "")
            );
          proc.Dispose();
        }
      }
    }

    /// <summary>
    /// Looks for a trace log named $lbl.log on the Desktop and in the documents subfolder. Each one
    /// found is copied under trace_files, keeping its path below the drive root.
    /// </summary>
    private static void DumpTracing(string folder)
    {
      // Tracing will come from either the desktop, or the install location of the program
      String[] folders = new String[]
      {
        Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Briverix\EASYLABEL"),
      };

      foreach (String file in folders.Select(f => Path.Combine(f, "$lbl.log")).Where(File.Exists))
      {
        // Example: C:\Users\<user>\Desktop\$lbl.log becomes
        // trace_files\Users\<user>\Desktop\$lbl.log, so the two possible logs don't collide.
        string destFile = file.Substring(Path.GetPathRoot(file).Length); // Drop drive letter (normally 'C:\')
        destFile = Path.Combine(folder, @"trace_files", destFile); // Now that we've dropped the drive letter append to our base directory

        Directory.CreateDirectory(Path.GetDirectoryName(destFile));
        File.Copy(file, destFile, true);
      }
    }

    /// <summary>
    /// Reads the 64-byte DOS header, whose 4-byte value at offset 60 gives the PE signature's
    /// offset, then 24 bytes from there: the 4-byte signature and the 20-byte COFF header, whose
    /// first field is Machine. Any failed check returns 0, which the caller maps to UNKNOWN.
    /// </summary>
    private static UInt16 GetPEMachineTypeRaw(Stream stream)
    {
      // BitConverter reads in host byte order while PE fields are little-endian, so on a
      // big-endian host 0 is returned instead of wrong values.
      if (!BitConverter.IsLittleEndian ) { return 0; } // We don't have a BigEndian lib to read this, so we have nothing to do here

      // Rewinds so the result does not depend on where the stream was left.
      stream.Position = 0L;

      // Read MS-DOS COFF Header
      byte[] dosHeader = ReadStreamBytes(stream, 64);
      // A file shorter than 64 bytes cannot hold a DOS header.
      if (dosHeader.Length < 64) { return 0; }

      // MZ Magic number
      if (BitConverter.ToUInt16(dosHeader, 0) != 0x5A4D) { return 0; }

      // Get the offset of the PE signature from the MS-DOS COFF Header
      UInt32 peOffset = BitConverter.ToUInt32(dosHeader, 60);

      // Move the stream to the PE signature
      stream.Position = peOffset;

      // Read PE Signature and Machine Type
      byte[] peSignature = ReadStreamBytes(stream, 24);
      // Also catches an offset that points at or near the end of the file.
      if (peSignature.Length < 24) { return 0; }

      // PE signature should be "PE\0\0"
      if (BitConverter.ToUInt32(peSignature, 0) != 0x00004550) { return 0; }

      // Return the machine type (located at offset 4 after the PE signature)
      return BitConverter.ToUInt16(peSignature, 4);
    }

    /// <summary>
    /// Opens the file read-only while letting other readers share it. A missing file throws
    /// FileNotFoundException, which DumpVersionInfo catches.
    /// </summary>
    private static UInt16 GetPEMachineTypeRaw(string path)
    {
      UInt16 machineType;

      using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read))
      {
        machineType = ErrorReport.GetPEMachineTypeRaw(fs);
      }

      return machineType;
    }

    /// <summary>
    /// Finds the install folder from the App Paths registry entry, then writes the main
    /// executable's version resource fields and its architecture to a text file in the report.
    /// </summary>
    private static void DumpVersionInfo(string folder)
    {
      // First, get the install location from the app path
      string appPath = null;
      // Any registry failure leaves appPath null, which is then written to the output file instead
      // of being thrown.
      try
      {
        string appPathRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\easy.exe";

        // First, see if a 32-bit key exists
        using (RegistryKey hklmView = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32))
        {
          // OpenSubKey returns null when the key is absent, so the ?. chain leaves appPath null
          // instead of throwing.
          using (RegistryKey subKey = hklmView?.OpenSubKey(appPathRegKey))
          {
            appPath = (string)subKey?.GetValue("Path");
          }
        }

        // If not, then if the user is running 64-bit windows, the 64-bit key might exist
        if (appPath == null && Environment.Is64BitOperatingSystem)
        {
          // The 32-bit view is read first; the 64-bit view is used only when no Path was found and
          // the OS is 64-bit.
          using (RegistryKey hklmView = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
          {
            using (RegistryKey subKey = hklmView?.OpenSubKey(appPathRegKey))
            {
              appPath = (string)subKey?.GetValue("Path");
            }
          }
        }
      }
      catch
      {
        // Not like there's something we can do about it...
      }

      // The file is created before either outcome, so the report shows why version data is missing
      // when it is.
      using (TextWriter writer = File.CreateText(Path.Combine(folder, "easylabel_version.txt")))
      {
        if (appPath == null)
        {
          writer.WriteLine("Could not read app path from registry.");
          return;
        }

        try
        {
          // Next, we need to determine if a 32 or 64-bit executable is present
          string easyExePath = Path.Combine(appPath, "easy.exe");
          UInt16 easyMachineTypeRaw = ErrorReport.GetPEMachineTypeRaw(easyExePath);

          IMAGE_FILE_MACHINE easyMachineType = IMAGE_FILE_MACHINE.UNKNOWN; // Default value
          // A value not in the enum stays UNKNOWN, because a plain cast would keep an unnamed
          // number. The raw value is still written below.
          if (Enum.IsDefined(typeof(IMAGE_FILE_MACHINE), easyMachineTypeRaw))
          {
            easyMachineType = (IMAGE_FILE_MACHINE)easyMachineTypeRaw;
          }

          String bitness = "??"; // Default value
          // Only I386, ARM and ARMNT (32-bit) or IA64, AMD64 and ARM64 (64-bit) set bitness; every
          // other value leaves "??". Example: an x64 build has Machine 0x8664, which maps to AMD64
          // and prints 64-bit.
          switch (easyMachineType)
          {
            case IMAGE_FILE_MACHINE.I386:
            case IMAGE_FILE_MACHINE.ARM:
            case IMAGE_FILE_MACHINE.ARMNT: // this is a little iffy
              bitness = "32-bit";
              break;
            case IMAGE_FILE_MACHINE.IA64:
            case IMAGE_FILE_MACHINE.AMD64:
            case IMAGE_FILE_MACHINE.ARM64:
              bitness = "64-bit";
              break;

            // We shouldn't ever ship anything other than 32 and 64-bit versions
            case IMAGE_FILE_MACHINE.UNKNOWN:
            // This case also matches ALPHA64, which has the same value; listing both would be a
            // duplicate case label.
            case IMAGE_FILE_MACHINE.AXP64:
            case IMAGE_FILE_MACHINE.TARGET_HOST:
            case IMAGE_FILE_MACHINE.R3000:
            case IMAGE_FILE_MACHINE.R4000:
            case IMAGE_FILE_MACHINE.R10000:
            case IMAGE_FILE_MACHINE.WCEMIPSV2:
            case IMAGE_FILE_MACHINE.ALPHA:
            case IMAGE_FILE_MACHINE.SH3:
            case IMAGE_FILE_MACHINE.SH3DSP:
            case IMAGE_FILE_MACHINE.SH3E:
            case IMAGE_FILE_MACHINE.SH4:
            case IMAGE_FILE_MACHINE.SH5:
            case IMAGE_FILE_MACHINE.THUMB:
            case IMAGE_FILE_MACHINE.AM33:
            case IMAGE_FILE_MACHINE.POWERPC:
            case IMAGE_FILE_MACHINE.POWERPCFP:
            case IMAGE_FILE_MACHINE.MIPS16:
            case IMAGE_FILE_MACHINE.MIPSFPU:
            case IMAGE_FILE_MACHINE.MIPSFPU16:
            case IMAGE_FILE_MACHINE.TRICORE:
            case IMAGE_FILE_MACHINE.CEF:
            case IMAGE_FILE_MACHINE.EBC:
            case IMAGE_FILE_MACHINE.M32R:
            case IMAGE_FILE_MACHINE.CEE:
            default:
              break;
          }

          FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(easyExePath);
          // Four-part versions built from the numeric fields are written next to the version
          // strings that ToString prints.
          Version fVersion = new Version(versionInfo.FileMajorPart, versionInfo.FileMinorPart, versionInfo.FileBuildPart, versionInfo.FilePrivatePart);
          Version pVersion = new Version(versionInfo.ProductMajorPart, versionInfo.ProductMinorPart, versionInfo.ProductBuildPart, versionInfo.ProductPrivatePart);

          writer.WriteLine(versionInfo.ToString());
          writer.WriteLine("{0,-18}{1}", "Comments:", versionInfo.Comments);
          writer.WriteLine("{0,-18}{1}", "CompanyName:", versionInfo.CompanyName);
          writer.WriteLine("{0,-18}{1}", "LegalCopyright:", versionInfo.LegalCopyright);
          writer.WriteLine("{0,-18}{1}", "LegalTrademarks:", versionInfo.LegalTrademarks);
          writer.WriteLine("{0,-18}{1}", "FileVersionRaw:", fVersion);
          writer.WriteLine("{0,-18}{1}", "ProdVersionRaw:", pVersion);
          writer.WriteLine("{0,-18}{1}", "MachineType:", easyMachineType);
          writer.WriteLine("{0,-18}{1}", "MachineTypeRaw:", easyMachineTypeRaw);
          writer.WriteLine("{0,-18}{1}", "Bitness:", bitness);
        }
        catch (FileNotFoundException)
        {
          // Only a missing executable is caught here. Other errors leave the method with the file
          // partly written and are swallowed by Create's loop.
          writer.WriteLine("Could not find easy.exe in folder: " + appPath);
          return;
        }
      }
    }

    /// <summary>
    /// Runs the utility found at either Program Files path with --cmdust, which writes its result
    /// itself to CmDust-Result.log in the report folder. If neither path exists, nothing is
    /// written.
    /// </summary>
    private static void DumpCodemeterLogs(string folder)
    {
      string resultPath = Path.Combine(folder, "CmDust-Result.log");

      string progFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      string progFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

      // Just try a bunch of default locations
      string[] tryCodemeterLocations = new string[]
      {
        Path.Combine(progFiles,    @"CodeMeter\Runtime\bin\cmu32.exe"),
        Path.Combine(progFilesX86, @"CodeMeter\Runtime\bin\cmu32.exe"),
      };

      // Program Files is checked before Program Files (x86), and the first existing path wins. In
      // a 32-bit process both folders can resolve to the same x86 path.
      string foundLoc = tryCodemeterLocations.FirstOrDefault(File.Exists);

      if (foundLoc == null) { return; }

      // Output goes to the file named in the arguments, so standard output is not redirected.
      // Start or wait failures are ignored, and the finally disposes the process either way.
      Process proc = new Process();
      try
      {
        proc.StartInfo.FileName = foundLoc;
        proc.StartInfo.Arguments = "--cmdust -f \"" + resultPath + "\"";
        proc.StartInfo.ErrorDialog = false;
        proc.StartInfo.CreateNoWindow = true;
        proc.StartInfo.UseShellExecute = false;

        proc.Start();
        // There is no timeout, so a hung utility blocks the whole report.
        proc.WaitForExit();
      }
      catch
      {
      }
      finally
      {
        proc.Dispose();
      }
    }

    /// <summary>
    /// Writes a quoted CSV of active TCP connections, then TCP listeners, then UDP listeners. Every
    /// row has Protocol, State, LocalEndPoint and RemoteEndPoint.
    /// </summary>
    private static void DumpIPConnections(string folder)
    {
      string outPath = Path.Combine(folder, "ip_connections.csv");
      IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();

      using (StreamWriter writer = new StreamWriter(outPath, false)) // I'll do my own encoding, thank you
      {
        // Local format:   <IP address>:<port>
        // Remote format:  <IP address>:<port>

        String lineFormat = "\"{0}\",\"{1}\",\"{2}\",\"{3}\"";
        writer.WriteLine(lineFormat, "Protocol", "State", "LocalEndPoint", "RemoteEndPoint");

        foreach (TcpConnectionInformation conn in properties.GetActiveTcpConnections())
        {
          writer.WriteLine(lineFormat, "TCP", conn.State, conn.LocalEndPoint, conn.RemoteEndPoint);
        }

        foreach (IPEndPoint endpoint in properties.GetActiveTcpListeners())
        {
          writer.WriteLine(lineFormat, "TCP", TcpState.Listen, endpoint, new IPEndPoint(0L, 0));
        }

        foreach (IPEndPoint endpoint in properties.GetActiveUdpListeners())
        {
          // UDP has no connection state; Listen is reused so every row keeps the same four
          // columns.
          writer.WriteLine(lineFormat, "UDP", TcpState.Listen, endpoint, new IPEndPoint(0L, 0));
        }
      }
    }

    /// <summary>
    /// Runs netsh to list every firewall rule for any profile in verbose form, and saves its
    /// standard output to firewall_rules.txt.
    /// </summary>
    private static void DumpFirewallRules(string folder)
    {
      string resultPath = Path.Combine(folder, "firewall_rules.txt");

      Process proc = new Process();
      try
      {
        proc.StartInfo.FileName = "netsh";
        proc.StartInfo.Arguments = "advfirewall firewall show rule name=all profile=any verbose";
        proc.StartInfo.ErrorDialog = false;
        proc.StartInfo.CreateNoWindow = true;
        proc.StartInfo.UseShellExecute = false;
        proc.StartInfo.RedirectStandardOutput = true;

        proc.Start();

        using (FileStream fs = new FileStream(resultPath, FileMode.Create))
        using (StreamReader reader = proc.StandardOutput)
        {
          // Copies stdout's raw bytes, so the file keeps netsh's console encoding instead of being
          // re-encoded. Reading to the end before WaitForExit lets netsh finish writing; waiting
          // first could stall it once the output pipe fills.
          reader.BaseStream.CopyTo(fs);
        }

        proc.WaitForExit();
      }
      catch
      {
      }
      finally
      {
        proc.Dispose();
      }
    }

    /// <summary>
    /// Writes one CSV row per font family and per single FontStyle value the family supports.
    /// Metrics are in the font's design units.
    /// </summary>
    private static void DumpFontInfo(string folder)
    {
      using (StreamWriter writer = new StreamWriter(Path.Combine(folder, "installed_fonts.csv"), false)) // I'll do my own encoding, thank you
      {
        const string lineFormat = "\"{0}\",\"{1}\",\"{2}\",\"{3}\",\"{4}\",\"{5}\"";
        writer.WriteLine(lineFormat, "Name", "Style", "EmHeight", "LineSpacing", "CellAscent", "CellDescent");

        // FontStyle is a flags enum, so GetValues gives its five single values (Regular, Bold,
        // Italic, Underline, Strikeout). Combined styles such as Bold|Italic are not tested.
        var drawingStyles = Enum.GetValues(typeof(FontStyle)).Cast<FontStyle>().ToList();
        foreach (FontFamily family in FontFamily.Families)
        {
          // Find the styles for which this font is available
          var availableStyles = drawingStyles.Where(family.IsStyleAvailable);
          foreach (FontStyle style in availableStyles)
          {
            int EmHeight = family.GetEmHeight(style);
            int LineSpacing = family.GetLineSpacing(style);
            int CellAscent = family.GetCellAscent(style);
            int CellDescent = family.GetCellDescent(style);

            writer.WriteLine(lineFormat, family.Name, style, EmHeight, LineSpacing, CellAscent, CellDescent);
          }

          family.Dispose();
        }
      }
    }

    /// <summary>
    /// Recursively copies .xml and .config files from a web application folder under
    /// inetpub\wwwroot into nps_config_files, keeping their paths below the drive root. Files named
    /// Users.xml are left out.
    /// </summary>
    private static void DumpNPSConfig(string folder)
    {
      string outDir = Path.Combine(folder, @"nps_config_files");
      // The system folder only fixes the drive: with System at C:\Windows\system32, the root is
      // C:\ and the search starts under C:\inetpub\wwwroot.
      string searchRoot = Path.Combine(Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System)), @"inetpub\wwwroot\EASYLABEL_NetPrintServer");

      if (!Directory.Exists(searchRoot))
      {
        return;
      }

      string[] acceptedExtensions = new string[] { ".xml", ".config" };
      SearchOption recursive = SearchOption.AllDirectories;

      foreach (String path in Directory.EnumerateFiles(searchRoot, "*", recursive))
      {
        if (acceptedExtensions.Contains(Path.GetExtension(path)) && Path.GetFileName(path) != "Users.xml") // Hopefully this doesn't miss relevant data :)
        {
          // Every path lies under searchRoot, so searchRoot's root is also the path's root.
          // Example: C:\inetpub\wwwroot\X\web.config becomes
          // nps_config_files\inetpub\wwwroot\X\web.config.
          string destFile = path.Substring(Path.GetPathRoot(searchRoot).Length); // Drop drive letter (normally 'C:\')
          destFile = Path.Combine(outDir, destFile); // Now that we've dropped the drive letter append to our base directory

          Directory.CreateDirectory(Path.GetDirectoryName(destFile));
          File.Copy(path, destFile, true);
        }
      }
    }

    /// <summary>
    /// Runs the utility found at either Program Files path with LIST /ASCII and saves its standard
    /// output to a text file in the report folder. Nothing is written if neither path exists.
    /// </summary>
    private static void DumpWibuKeyInfo(string folder)
    {
      string resultPath = Path.Combine(folder, "WibuKeyInfo.txt");

      string progFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      string progFilesX86 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

      // Just try a bunch of default locations
      string[] tryLocations = new string[]
      {
        Path.Combine(progFiles,    @"WIBUKEY\Bin\wku32.exe"),
        Path.Combine(progFilesX86, @"WIBUKEY\Bin\wku32.exe")
      };

      string foundLoc = tryLocations.FirstOrDefault(File.Exists);

      if (foundLoc == null) { return; }

      Process proc = new Process();
      try
      {
        proc.StartInfo.FileName = foundLoc;
        proc.StartInfo.Arguments = "LIST /ASCII";
        proc.StartInfo.ErrorDialog = false;
        proc.StartInfo.CreateNoWindow = true;
        proc.StartInfo.UseShellExecute = false;
        proc.StartInfo.RedirectStandardOutput = true;

        proc.Start();

        using (FileStream fs = new FileStream(resultPath, FileMode.Create))
        using (StreamReader reader = proc.StandardOutput)
        {
          // Standard output is read to the end before waiting, as in DumpFirewallRules, so the
          // child is not blocked on a full pipe.
          reader.BaseStream.CopyTo(fs);
        }
        
        proc.WaitForExit();
      }
      catch
      {
      }
      finally
      {
        proc.Dispose();
      }
    }

    /// <summary>
    /// Writes one Value element per value of key, with name and kind attributes and the data as
    /// text. Binary data is Base64, a multi-string is joined with newlines, None and Unknown give
    /// an empty element, and other kinds use ToString, so a DWord of 255 is written as "255".
    /// </summary>
    private static void WriteRegistryValuesXml(XmlWriter writer, RegistryKey key)
    {
      foreach (string valueName in key.GetValueNames())
      {
        RegistryValueKind valueKind = key.GetValueKind(valueName);
        object valueData = key.GetValue(valueName);

        writer.WriteStartElement("Value");
        writer.WriteAttributeString("name", valueName);
        writer.WriteAttributeString("kind", valueKind.ToString());

        switch (valueKind)
        {
          case RegistryValueKind.Binary:
            byte[] bytes = (byte[])valueData;
            writer.WriteBase64(bytes, 0, bytes.Length);
            break;
          case RegistryValueKind.String:
          case RegistryValueKind.ExpandString:
          case RegistryValueKind.DWord:
          case RegistryValueKind.QWord:
            writer.WriteString(valueData.ToString());
            break;
          case RegistryValueKind.MultiString:
            // The data is a string[]: its strings, one a line.
            writer.WriteString(string.Join("\n", (string[])valueData));
            break;

          case RegistryValueKind.None:
          case RegistryValueKind.Unknown:
            break;

          default:
            writer.WriteString(valueData.ToString());
            break;
        }

        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Writes key as a Key element with its name, view and counts, then its values, then each
    /// subkey nested by recursion, so the XML mirrors the registry tree down to its leaves.
    /// </summary>
    private static void WriteRegistryTreeXml(XmlWriter writer, RegistryKey key)
    {
      // I like writing my own XML writers :)

      writer.WriteStartElement("Key");
      writer.WriteAttributeString("name", key.Name);
      writer.WriteAttributeString("view", key.View.ToString());
      writer.WriteAttributeString("subkeyCount", key.SubKeyCount.ToString());
      writer.WriteAttributeString("valueCount", key.ValueCount.ToString());

      // Values
      WriteRegistryValuesXml(writer, key);

      // Subkeys
      foreach (String subKeyName in key.GetSubKeyNames())
      {
        // Subkeys open with only enumerate and query rights, which is enough to read the tree. The
        // using closes each subkey before its next sibling opens, so at most one handle per depth
        // level is open.
        using (RegistryKey subKey = key.OpenSubKey(subKeyName, RegistryRights.EnumerateSubKeys | RegistryRights.QueryValues))
        {
          WriteRegistryTreeXml(writer, subKey);
        }
      }

      writer.WriteEndElement();
    }

    /// <summary>
    /// Lazily yields an opened subkey for each CLSID under SOFTWARE\Classes\CLSID in HKCU and HKLM,
    /// for both the 32-bit and 64-bit views: four roots in all. The caller owns each yielded key
    /// and must dispose it. The base and CLSID keys stay open while the caller holds a yielded key,
    /// and close as iteration moves on or the enumerator is disposed.
    /// </summary>
    private static IEnumerable<RegistryKey> EnumerateComCLSIDRegKeys()
    {
      RegistryHive[] baseHives = new RegistryHive[] { RegistryHive.CurrentUser, RegistryHive.LocalMachine };
      RegistryView[] registryViews = new RegistryView[] { RegistryView.Registry32, RegistryView.Registry64 };

      foreach (var view in registryViews)
      {
        foreach (RegistryHive hi in baseHives)
        {
          using (var baseKey = RegistryKey.OpenBaseKey(hi, view))
          {
            const RegistryRights rights = RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys;
            using (var clsidKey = baseKey.OpenSubKey(@"SOFTWARE\Classes\CLSID\", rights))
            {
              // A missing CLSID key gives null, and ?? substitutes an empty array so that root
              // yields nothing.
              foreach (var subKeyName in clsidKey?.GetSubKeyNames() ?? new string[0])
              {
                yield return clsidKey.OpenSubKey(subKeyName);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Passes through only CLSID keys that have an OLE DB Provider subkey; the caller must dispose
    /// those. All other keys are disposed here, since no one else holds them.
    /// </summary>
    private static IEnumerable<RegistryKey> EnumerateOLEDBRegKeys()
    {
      // Will enumerate all COM clsids containing an "OLE DB Provider" key. This identifies all installed OLEDB providers
      foreach (var compoClsid in ErrorReport.EnumerateComCLSIDRegKeys())
      {
        if (compoClsid.GetSubKeyNames().Contains("OLE DB Provider"))
        {
          yield return compoClsid;
        }
        else
        {
          compoClsid.Dispose();
        }
      }
    }

    /// <summary>
    /// Writes one Key tree per matching CLSID under an OLEDBProviders root. The using around each
    /// key closes it once its tree is written.
    /// </summary>
    private static void DumpOLEDBProviders(string folder)
    {
      using (TextWriter writer = File.CreateText(Path.Combine(folder, "OLEDB_Providers.xml")))
      {
        using (XmlWriter xmlWriter = XmlWriter.Create(writer))
        {
          xmlWriter.WriteStartDocument();
          xmlWriter.WriteStartElement("OLEDBProviders");

          // Iterate the OLEDB providers
          foreach (var oledbProvClsid in ErrorReport.EnumerateOLEDBRegKeys())
          {
            using (oledbProvClsid)
              ErrorReport.WriteRegistryTreeXml(xmlWriter, oledbProvClsid);
          }

          xmlWriter.WriteEndElement();
          xmlWriter.WriteEndDocument();
        }
      }
    }

    /// <summary>
    /// Yields the Odbcinst.ini key of HKLM for the 32-bit and 64-bit views, skipping a view where
    /// it is missing. This method's using closes each yielded key as soon as iteration resumes, so
    /// the caller must finish with it inside the loop body.
    /// </summary>
    private static IEnumerable<RegistryKey> EnumerateODBCConfigRegKeys()
    {
      RegistryView[] registryViews = new RegistryView[] { RegistryView.Registry32, RegistryView.Registry64 };

      foreach (var view in registryViews)
      {
        using (var baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
        using (var odbcKey = baseKey.OpenSubKey(@"SOFTWARE\ODBC\Odbcinst.ini", RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys))
        {
          if (odbcKey != null)
          {
            yield return odbcKey;
          }
        }
      }
    }

    /// <summary>
    /// Writes the full driver registry tree of each view under one ODBCConfig root.
    /// </summary>
    private static void DumpODBCConfig(string folder)
    {
      using (TextWriter writer = File.CreateText(Path.Combine(folder, "ODBC_Config.xml")))
      {
        using (XmlWriter xmlWriter = XmlWriter.Create(writer))
        {
          xmlWriter.WriteStartDocument();
          xmlWriter.WriteStartElement("ODBCConfig");

          foreach (var odbcKey in ErrorReport.EnumerateODBCConfigRegKeys())
          {
            using (odbcKey)
              ErrorReport.WriteRegistryTreeXml(xmlWriter, odbcKey);
          }

          xmlWriter.WriteEndElement();
          xmlWriter.WriteEndDocument();
        }
      }
    }

    /// <summary>
    /// Same traversal as EnumerateComCLSIDRegKeys, but over the Uninstall key: one opened subkey is
    /// yielded per entry, and the caller disposes each.
    /// </summary>
    private static IEnumerable<RegistryKey> EnumerateUninstallerRegKeys()
    {
      RegistryHive[] baseHives = new RegistryHive[] { RegistryHive.CurrentUser, RegistryHive.LocalMachine };
      RegistryView[] registryViews = new RegistryView[] { RegistryView.Registry32, RegistryView.Registry64 };

      foreach (var view in registryViews)
      {
        foreach (RegistryHive hi in baseHives)
        {
          using (var baseKey = RegistryKey.OpenBaseKey(hi, view))
          {
            using (var uninstallerKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", RegistryRights.QueryValues | RegistryRights.EnumerateSubKeys))
            {
              foreach (var subKeyName in uninstallerKey?.GetSubKeyNames() ?? new string[0])
              {
                yield return uninstallerKey.OpenSubKey(subKeyName);
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Writes every uninstall entry from all four hive and view roots as a Key tree under one
    /// Uninstallers root.
    /// </summary>
    private static void DumpUninstallers(string folder)
    {
      using (TextWriter writer = File.CreateText(Path.Combine(folder, "Uninstallers.xml")))
      {
        using (XmlWriter xmlWriter = XmlWriter.Create(writer))
        {
          xmlWriter.WriteStartDocument();
          xmlWriter.WriteStartElement("Uninstallers");

          foreach (var uninstallerKey in ErrorReport.EnumerateUninstallerRegKeys())
          {
            using (uninstallerKey)
              ErrorReport.WriteRegistryTreeXml(xmlWriter, uninstallerKey);
          }

          xmlWriter.WriteEndElement();
          xmlWriter.WriteEndDocument();
        }
      }
    }

    /// <summary>
    /// Checks whether the current process token is in the Administrators role. Under UAC, a
    /// non-elevated administrator reports false.
    /// </summary>
    private static bool IsAdministrator()
    {
      using (var identity = WindowsIdentity.GetCurrent())
      {
        WindowsPrincipal principal = new WindowsPrincipal(identity);
        return principal.IsInRole(WindowsBuiltInRole.Administrator);
      }
    }

    /// <summary>
    /// Runs Get-AppPackage through PowerShell, converts the result to JSON, and lets PowerShell
    /// write App_Packages.json itself. -AllUsers is passed only when the process is in the
    /// Administrators role.
    /// </summary>
    private static void DumpAppPackages(string folder)
    {
      string resultPath = Path.Combine(folder, "App_Packages.json");
      string[] posCommands = new String[] { "pwsh", "powershell" };
      string arg = ErrorReport.IsAdministrator() ? "-AllUsers" : "";
      // The path goes into a single-quoted PowerShell string, where a quote is escaped by
      // doubling: a'b becomes 'a''b'. -Depth 10 keeps nested objects from being cut off at
      // ConvertTo-Json's default depth.
      string psCommand = "-Command Get-AppPackage " + arg + " | ConvertTo-Json -Depth 10 | Set-Content -LiteralPath '" + resultPath.Replace("'", "''") + "'";

      // Try executing in pwsh, fallback to powershell
      foreach (var posCommand in posCommands)
      {
        // pwsh is tried first. If it can't start, Start throws, the exception is ignored and
        // powershell is tried. The loop stops at the first exit code 0, so powershell also runs
        // when pwsh ran but failed.
        Process proc = new Process();
        try
        {
          proc.StartInfo.FileName = posCommand;
          proc.StartInfo.Arguments = psCommand;
          proc.StartInfo.ErrorDialog = false;
          proc.StartInfo.CreateNoWindow = true;
          proc.StartInfo.UseShellExecute = false;

          proc.Start();
          proc.WaitForExit();
          if (proc.ExitCode == 0)
          {
            break;
          }
        }
        catch
        {
        }
        finally
        {
          proc.Dispose();
        }
      }
    }

    private static void DumpStartMenu(string folder)
    {
      // Writes the full path of every file under the per-user and all-users Start Menu folders,
      // searched recursively, one path per line.
      string resultPath = Path.Combine(folder, "Start_Menu.txt");

      // Get all files in the Start Menu dirs
      var allStartMenuFiles =
        new Environment.SpecialFolder[]
        {
          Environment.SpecialFolder.StartMenu,       // Per-User
          Environment.SpecialFolder.CommonStartMenu, // Per-Machine
        }
        .Select(Environment.GetFolderPath)
        .Where(p => p.Length > 0)
        .SelectMany(p => Directory.EnumerateFiles(p, "*", SearchOption.AllDirectories));

      // Write file names to the file
      using (TextWriter writer = File.CreateText(resultPath))
      {
        // GetFolderPath returns an empty string for an unavailable folder, so those were dropped
        // above. The query is lazy: folders are walked while lines are written, so an access error
        // partway leaves a partial file and ends the method.
        foreach (string fp in allStartMenuFiles)
        {
          writer.WriteLine(fp);
        }
      }
    }
  }
}
