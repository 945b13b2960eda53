/*
 * Declares a uint bit-flag set of dump options, one bit per option, so options combine with
 * bitwise OR and are tested with bitwise AND.
 */
namespace EASYLABELReportingTool {
    using System;

    /// <summary>
    /// With Flags, ToString lists combined names; for example, value 6 prints "WithDataSegs,
    /// WithFullMemory".
    /// </summary>
    [Flags]
    public enum CustomDumpFlags : uint {
        /// <summary>
        /// Zero sets no bit, so HasFlag(Normal) is true for every value.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Bit 0 (value 1) has no name, so the named options start at value 2.
        /// </summary>
        WithDataSegs = 1 << 1,
        WithFullMemory = 1 << 2,
        WithHandleData = 1 << 3,
        FilterMemory = 1 << 4,
        ScanMemory = 1 << 5,
        WithUnloadedModules = 1 << 6,
        WithIndirectlyReferencedMemory = 1 << 7,
        FilterModulePaths = 1 << 8,
        WithProcessThreadData = 1 << 9,
        WithPrivateReadWriteMemory = 1 << 10,
        WithoutOptionalData = 1 << 11,
        WithFullMemoryInfo = 1 << 12,
        WithThreadInfo = 1 << 13,
        WithCodeSegs = 1 << 14,
        WithoutAuxiliaryState = 1 << 15,
        WithFullAuxiliaryState = 1 << 16,
        WithPrivateWriteCopyMemory = 1 << 17,
        IgnoreInaccessibleMemory = 1 << 18,
        WithTokenInformation = 1 << 19,
        WithModuleHeaders = 1 << 20,
        FilterTriage = 1 << 21,
        WithAvxXStateContext = 1 << 22,
        WithIptTrace = 1 << 23,
        ScanInaccessiblePartialPages = 1 << 24,
        /// <summary>
        /// Bit 25 is the highest bit used, so every combination fits in the uint base type.
        /// </summary>
        ValidTypeFlags = 1 << 25
    }
}
