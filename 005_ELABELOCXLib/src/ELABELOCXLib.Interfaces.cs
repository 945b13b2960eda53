/*
 * COM interop declarations for a set of controls. Each control has a dispatch interface, an event
 * source interface and a hidden .NET event interface that ComEventInterface ties to an event
 * provider. The coclass interface combines the dispatch and .NET event interfaces, and its CoClass
 * attribute names the class that `new` on the interface creates.
 */
namespace ELABELOCXLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    // The interfaces the controls' classes name: each control's coclass interface, its dispinterface
    // and its event interfaces. The event interface IIDs are the ones the event providers look up.

    [ComImport, Guid("51AE8D08-0F05-42EC-8DA3-C390367655DD"), CoClass(typeof(ELabelBatchClass))]
    public interface ELabelBatch : _DELabelBatch, _DELabelBatchEvents_Event
    {
    }

    /// <summary>
    /// The two events are raised from the control. The first subscription makes the provider find
    /// the connection point for the _DELabelBatchEvents IID and attach a sink.
    /// </summary>
    [ComEventInterface(typeof(_DELabelBatchEvents), typeof(_DELabelBatchEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DELabelBatchEvents_Event
    {
        event _DELabelBatchEvents_JobEventEventHandler JobEvent;
        event _DELabelBatchEvents_JobRemainCountEventHandler JobRemainCount;
    }

    /// <summary>
    /// A late-bound IDispatch interface: each access goes through Invoke with the DispId, so the
    /// DispIds must match the control, not the order of the members.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), Guid("2D7A1E5B-6C3F-4B8A-9E21-7F4C0B9D3A61")]
    public interface _DELabelPrinter
    {
        /// <summary>
        /// Each of the four properties is readable and writable. short carries the control's 16-bit
        /// integers.
        /// </summary>
        [DispId(1)]
        short Count { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(2)]
        short PrinterIndex { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(3)]
        string PrinterName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(4)]
        string Model { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
    }

    /// <summary>
    /// This interface shares the GUID of _DELabelPrinter, so a printer object is asked for the same
    /// interface whichever of the two it is cast to.
    /// </summary>
    [ComImport, Guid("2D7A1E5B-6C3F-4B8A-9E21-7F4C0B9D3A61"), CoClass(typeof(ELabelPrinterClass))]
    public interface ELabelPrinter : _DELabelPrinter, _DELabelPrinterEvents_Event
    {
    }

    /// <summary>
    /// The printer's event source. Its GUID is the IID the event provider asks the control's
    /// connection point container for.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("60C4D2DE-8E2A-4FC7-8578-3E32E34CF46C")]
    public interface _DELabelPrinterEvents
    {
    }

    /// <summary>
    /// This interface is empty, so ELabelPrinter gets no .NET events.
    /// </summary>
    [ComEventInterface(typeof(_DELabelPrinterEvents), typeof(_DELabelPrinterEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DELabelPrinterEvents_Event
    {
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), Guid("8E3B6F20-1D4A-4C7E-B5F9-2A6D8C0E4B13")]
    public interface _DELabelJob
    {
    }

    /// <summary>
    /// The job follows the printer's pattern: the coclass interface reuses the dispatch interface's
    /// GUID.
    /// </summary>
    [ComImport, Guid("8E3B6F20-1D4A-4C7E-B5F9-2A6D8C0E4B13"), CoClass(typeof(ELabelJobClass))]
    public interface ELabelJob : _DELabelJob, _DELabelJobEvents_Event
    {
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("90B1E0D7-4F65-447B-9F0E-07D57DF20923")]
    public interface _DELabelJobEvents
    {
    }

    [ComEventInterface(typeof(_DELabelJobEvents), typeof(_DELabelJobEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DELabelJobEvents_Event
    {
    }

    /// <summary>
    /// MySink takes all of its members from IMySink, and `new MySink()` creates a MySinkClass.
    /// </summary>
    [ComImport, Guid("79C8AF19-79CF-4284-A6FB-B5E0A18DE2AD"), CoClass(typeof(MySinkClass))]
    public interface MySink : IMySink
    {
    }
}
