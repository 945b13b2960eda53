/*
 * Declares the managed side of a COM label-information control. ELabelInfoClass is a ComImport
 * coclass whose extern InternalCall members are routed by the runtime to the COM object, using the
 * same dispatch IDs as the IDispatch interface _DELabelInfo. _DELabelInfoEvents_EventProvider
 * keeps a weak reference to the control's connection-point container. Its Init method finds the
 * connection point for the event interface and creates an empty list for sink helpers. The
 * constructor must run before Init, and the container must still be alive when Init runs.
 */
namespace ELABELINFOLib
{
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// ClassInterfaceType.None stops the runtime from generating a class interface, so COM sees the
    /// helper only through _DELabelInfoEvents; FHidden keeps it out of type-library browsers.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _DELabelInfoEvents_SinkHelper : _DELabelInfoEvents
    {
        
        /// <summary>
        /// Public, so code outside the helper can store and read it; it starts at zero.
        /// </summary>
        public int m_dwCookie;
        
        internal _DELabelInfoEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
        }
    }

    /// <summary>
    /// Internal, so only code in this assembly creates it; it acts for the control's events through
    /// _DELabelInfoEvents_Event.
    /// </summary>
    internal sealed class _DELabelInfoEvents_EventProvider : _DELabelInfoEvents_Event, System.IDisposable
    {
                
        /// <summary>
        /// Weak, so the provider does not keep the COM container alive; trackResurrection is false,
        /// so Target becomes null once the container is collected.
        /// </summary>
        private System.WeakReference m_wkConnectionPointContainer;
        
        /// <summary>
        /// Stays null until Init runs.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Stays null until Init runs; Init sets it to whatever FindConnectionPoint returns.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// If the weak reference's Target is already null, the cast gives null and the
        /// FindConnectionPoint call throws NullReferenceException, so Init has to run while the
        /// container is still reachable.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // Guid(byte[]) needs exactly 16 bytes and reads the first three groups in
            // little-endian order, so the bytes are not in the order of the GUID's text form.
            System.Guid tmp_guid = new System.Guid(new byte[] {
                    0x14,
                    0x4f,
                    0x31,
                    0xcd,
                    0x50,
                    0x9a,
                    0xa0,
                    0x4e,
                    0xbd,
                    0xb1,
                    0x54,
                    0x37,
                    0x9d,
                    0xd3,
                    0x8d,
                    0x11});
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(this.m_wkConnectionPointContainer.Target)).FindConnectionPoint(ref tmp_guid, out pCP);
            // Stored only after FindConnectionPoint returns; if that call throws, the field stays
            // null and the list on the next line is never created.
            this.m_ConnectionPoint = pCP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// The cast throws InvalidCastException when the object does not implement
        /// IConnectionPointContainer; the constructor does not call Init.
        /// </summary>
        public _DELabelInfoEvents_EventProvider(object container)
        {
            this.m_wkConnectionPointContainer = new System.WeakReference(((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container)), false);
        }
        
        public void Dispose()
        {
            // This is all Dispose does: it only tells the garbage collector to skip finalization
            // for this object.
            System.GC.SuppressFinalize(this);
        }
    }
    
    /// <summary>
    /// The Guid here is the class ID COM uses to create the control. FControl and FCanCreate mark
    /// it as a creatable control. ComSourceInterfaces takes a list of event interface names
    /// separated by nulls and ending in a double null.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("B87F44E3-191A-4655-B582-D2E176A09BCF")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FControl | System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("ELABELINFOLib._DELabelInfoEvents\0\0")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class ELabelInfoClass : _DELabelInfo, ELabelInfo, _DELabelInfoEvents_Event
    {
        /// <summary>
        /// Each DispId must match the one on _DELabelInfo, because calls are sent by ID and not by
        /// name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern string FormatName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        public virtual extern int FieldCount { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        public virtual extern string PrinterModel { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The indexed property Field(index), 1 to FieldCount: a variable field of the loaded format.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern Ifield get_Field(int Index);
        
        /// <summary>
        /// -552 is the standard DISPID_ABOUTBOX, so a container can show the control's about box
        /// without knowing its other members.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        public virtual extern void AboutBox();
    }
    
    /// <summary>
    /// A pure dispinterface: every call goes through IDispatch::Invoke with the DispId given on the
    /// member, so the member order here does not affect the calls.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("A8142275-A6AA-4869-88E3-C619EA9AD090")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DELabelInfo
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string FormatName { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        int FieldCount { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        string PrinterModel { [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] get; [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The Index value is passed to the COM object unchanged; this wrapper does no range check.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        Ifield get_Field(int Index);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        void AboutBox();
    }
}
