/*
 * Declares the dump flag values that dbghelp's MiniDumpWriteDump takes, and wraps that function in
 * a class that writes a chosen process to a file. Callers set Type, DumpFile and Process, then
 * call Create.
 */
namespace EASYLABELReportingTool
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.IO;
	using System.Runtime.InteropServices;
	using Microsoft.Win32.SafeHandles;

	public enum CrashDumpType : uint
	{
		Custom = 0,
		Mini = 1,
		Full = 2,
	}

	/// <summary>
	/// Flag values combine with bitwise OR, and Create passes the combined value through unchanged
	/// as the dump type.
	/// </summary>
	[Flags]
	public enum MiniDumpType : uint
	{
		Normal = 0x00000000,
		WithDataSegs = 0x00000001,
		WithFullMemory = 0x00000002,
		WithHandleData = 0x00000004,
		FilterMemory = 0x00000008,
		ScanMemory = 0x00000010,
		WithUnloadedModules = 0x00000020,
		WithIndirectlyReferencedMemory = 0x00000040,
		FilterModulePaths = 0x00000080,
		WithProcessThreadData = 0x00000100,
		WithPrivateReadWriteMemory = 0x00000200,
		WithoutOptionalData = 0x00000400,
		WithFullMemoryInfo = 0x00000800,
		WithThreadInfo = 0x00001000,
		WithCodeSegs = 0x00002000,
		WithoutAuxiliaryState = 0x00004000,
		WithFullAuxiliaryState = 0x00008000,
		WithPrivateWriteCopyMemory = 0x00010000,
		IgnoreInaccessibleMemory = 0x00020000,
		WithTokenInformation = 0x00040000,
		WithModuleHeaders = 0x00080000,
		FilterTriage = 0x00100000,
		WithAvxXStateContext = 0x00200000,
		WithIptTrace = 0x00400000,
		ScanInaccessiblePartialPages = 0x00800000,
		ValidTypeFlags = 0x01FFFFFF
	}

	/// <summary>
	/// Writes a dump of Process to DumpFile through dbghelp's MiniDumpWriteDump; throws when the
	/// file cannot be created or the dump function fails.
	/// </summary>
	public class MiniDump
	{
		public MiniDumpType Type { get; set; }
		public string DumpFile { get; set; }
		public Process Process { get; set; }

		public void Create()
		{
			// FileMode.Create truncates any existing file, and FileShare.None keeps other handles
			// off it while the dump is written. The created file stays in place when the dump
			// fails.
			using (var file = new FileStream(DumpFile, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
			{
				if (!MiniDumpWriteDump(Process.Handle, (uint)Process.Id, file.SafeFileHandle, (uint)Type, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero))
				{
					// GetLastWin32Error gives the dump's error code only because the import sets
					// SetLastError, which captures the code right after the call.
					throw new Win32Exception(Marshal.GetLastWin32Error());
				}
			}
		}

		[DllImport("dbghelp.dll", SetLastError = true)]
		static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, SafeFileHandle hFile, uint dumpType,
			IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);
	}
}
