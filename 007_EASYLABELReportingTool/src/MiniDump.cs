namespace EASYLABELReportingTool
{
	using System;

	/// <summary>
	/// The values are fixed as uint so they can be cast directly.
	/// </summary>
	public enum CrashDumpType : uint
	{
		Custom = 0,
		Mini = 1,
		Full = 2,
	}

	/// <summary>
	/// Flags are combined with bitwise OR; Normal (0) adds nothing when OR-ed in.
	/// </summary>
	[Flags]
	public enum MiniDumpType : uint
	{
		Normal = 0x00000000,
		WithDataSegs = 0x00000002,
		WithFullMemory = 0x00000004,
		WithHandleData = 0x00000008,
		FilterMemory = 0x00000010,
		ScanMemory = 0x00000020,
		WithUnloadedModules = 0x00000040,
		WithIndirectlyReferencedMemory = 0x00000080,
		FilterModulePaths = 0x00000100,
		WithProcessThreadData = 0x00000200,
		WithPrivateReadWriteMemory = 0x00000400,
		WithoutOptionalData = 0x00000800,
		WithFullMemoryInfo = 0x00001000,
		WithThreadInfo = 0x00002000,
		WithCodeSegs = 0x00004000,
		WithoutAuxiliaryState = 0x00008000,
		WithFullAuxiliaryState = 0x00010000,
		WithPrivateWriteCopyMemory = 0x00020000,
		IgnoreInaccessibleMemory = 0x00040000,
		WithTokenInformation = 0x00080000,
		WithModuleHeaders = 0x00100000,
		FilterTriage = 0x00200000,
		WithAvxXStateContext = 0x00400000,
		WithIptTrace = 0x00800000,
		ScanInaccessiblePartialPages = 0x01000000,
		/// <summary>
		/// This is not a dump option but a mask of the flags that are valid.
		/// </summary>
		ValidTypeFlags = 0x02000000
	}
}
