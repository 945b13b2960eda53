namespace ELABELINFOLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    // The interfaces the info control's classes name. The event interface IID is the one the event
    // provider looks up.

    [ComImport, Guid("A8142275-A6AA-4869-88E3-C619EA9AD090"), CoClass(typeof(ELabelInfoClass))]
    public interface ELabelInfo : _DELabelInfo, _DELabelInfoEvents_Event
    {
    }

    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("CD314F14-9A50-4EA0-BDB1-54379DD38D11")]
    public interface _DELabelInfoEvents
    {
    }

    [ComEventInterface(typeof(_DELabelInfoEvents), typeof(_DELabelInfoEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DELabelInfoEvents_Event
    {
    }

    /// <summary>
    /// A variable field of a format: its name, where its value comes from (Source), its prompt lines and
    /// the longest value it takes.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("4F2C8A91-3B7D-4E56-A0C3-9D1E6B7F2A84")]
    public interface Ifield
    {
        [DispId(1)]
        string Name { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        [DispId(2)]
        string Source { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        [DispId(3)]
        string PromptLine1 { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        [DispId(4)]
        string PromptLine2 { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        [DispId(5)]
        string PromptLine3 { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        [DispId(6)]
        int MaxFieldLength { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
    }
}
