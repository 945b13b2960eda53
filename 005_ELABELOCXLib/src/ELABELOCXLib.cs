/*
 * Declares managed wrappers for a label-printing control. The library exposes three creatable
 * control classes for batches, jobs and printers, along with their dispatch interfaces, event sink
 * helpers, event providers, two enums and a separate sink interface. For batch events, a
 * subscriber attaches a handler to JobEvent or JobRemainCount on
 * _DELabelBatchEvents_EventProvider. On the first subscription, the provider finds the control's
 * connection point through a weakly held container, then creates and advises one sink helper per
 * handler. The control calls a helper's methods through IDispatch by DispId, and the helper
 * forwards them to its single stored delegate. Removing a handler unadvises it by cookie, and the
 * last removal or Dispose releases the connection point.
 */
namespace ELABELOCXLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None exposes only the implemented _DELabelBatchEvents to COM, so the
    /// control sees this sink as that dispatch interface and calls its methods by DispId.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DELabelBatchEvents_SinkHelper : _DELabelBatchEvents
    {
        /// <summary>
        /// Set by the provider's JobEvent add accessor to exactly one handler, and left null in
        /// helpers made for JobRemainCount. The provider's remove loops use this to tell the two
        /// kinds of helper apart.
        /// </summary>
        public _DELabelBatchEvents_JobEventEventHandler m_JobEventDelegate = null;
        /// <summary>
        /// Counterpart for JobRemainCount subscriptions; it stays null in helpers made for
        /// JobEvent.
        /// </summary>
        public _DELabelBatchEvents_JobRemainCountEventHandler m_JobRemainCountDelegate = null;
        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this helper. The provider passes it to
        /// Unadvise to detach exactly this sink. It is zero until the add accessor stores it.
        /// </summary>
        public int m_dwCookie = 0;

        /// <summary>
        /// Internal, so helpers are created only inside this assembly, each bound to a single
        /// handler.
        /// </summary>
        internal _DELabelBatchEvents_SinkHelper()
        {
        }

        /// <summary>
        /// Called by the control through DispId 1. A helper made for JobRemainCount has no JobEvent
        /// delegate, so on that helper the call is dropped.
        /// </summary>
        public void JobEvent(short JobNumber, short EventID, string EventDesc)
        {
            if (this.m_JobEventDelegate != null)
            {
                this.m_JobEventDelegate(JobNumber, EventID, EventDesc);
            }
        }

        /// <summary>
        /// Called through DispId 2 and forwards JobNumber and RemainCount unchanged. It does
        /// nothing on a helper that serves a JobEvent handler.
        /// </summary>
        public void JobRemainCount(short JobNumber, int RemainCount)
        {
            if (this.m_JobRemainCountDelegate != null)
            {
                this.m_JobRemainCountDelegate(JobNumber, RemainCount);
            }
        }
    }

    /// <summary>
    /// Turns each managed += into a separately advised COM sink and each -= into an Unadvise. Both
    /// events share one connection point and one helper list, and lock(this) serializes add, remove
    /// and ReleaseSinks.
    /// </summary>
    internal sealed class _DELabelBatchEvents_EventProvider : _DELabelBatchEvents_Event, IDisposable
    {
        // Fields
        private System.Collections.ArrayList m_aEventSinkHelpers = null;
        /// <summary>
        /// Null before the first subscription, and null again after the last removal or
        /// ReleaseSinks; that null is what makes the next add call Init. The helper list declared
        /// above follows the same lifetime.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;
        /// <summary>
        /// Held weakly so this provider does not keep the control alive. Init reads Target each
        /// time it runs.
        /// </summary>
        private WeakReference m_wkConnectionPointContainer = null;

        /// <summary>
        /// Asks the container for the connection point identified by the GUID built below, then
        /// starts an empty helper list. The add accessors call this under the lock whenever
        /// m_ConnectionPoint is null, so a provider reused after a full release gets a fresh list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint point;
            Guid guid = new Guid(new byte[] { 0x6f, 170, 12, 0x1f, 0x1c, 0x31, 0x9b, 0x4a, 0xae, 0x4d, 0x1b, 0xed, 0xf3, 0xa2, 0x52, 0x7a });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref guid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public event _DELabelBatchEvents_JobEventEventHandler JobEvent
        {
            // Each add builds a new helper with its own cookie, even for a handler already
            // attached. Adding the same handler twice makes the control call it twice, and each
            // later -= removes only one of the two.
            add
            {
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _DELabelBatchEvents_SinkHelper helper = new _DELabelBatchEvents_SinkHelper();
                    int pdwCookie = 0;
                    // The helper joins the list only after Advise returns. If Advise throws, the
                    // list never holds a helper without a valid cookie.
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    // The new helper's delegate is null, so += simply stores value.
                    helper.m_JobEventDelegate += value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
            }
            // Removes only the first helper whose JobEvent delegate equals value; JobRemainCount
            // helpers have a null delegate here and are skipped. An unknown handler, or a provider
            // whose list was never created, leaves everything unchanged.
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    // Count is read before RemoveAt. The loop returns right after the removal, so
                    // it never indexes past the shortened list.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DELabelBatchEvents_SinkHelper helper = (_DELabelBatchEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        if ((helper.m_JobEventDelegate != null) && helper.m_JobEventDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Because count is the size before removal, count <= 1 means the list
                            // is now empty. With one JobEvent handler and nothing else, count is
                            // 1, so the connection point is released and both fields are nulled; a
                            // later add then runs Init again. With one JobEvent handler and one
                            // JobRemainCount handler, count is 2 and the connection point stays.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same scheme as JobEvent, over the same list and connection point, but matched on
        /// m_JobRemainCountDelegate.
        /// </summary>
        public event _DELabelBatchEvents_JobRemainCountEventHandler JobRemainCount
        {
            add
            {
                lock (this)
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _DELabelBatchEvents_SinkHelper helper = new _DELabelBatchEvents_SinkHelper();
                    int pdwCookie = 0;
                    this.m_ConnectionPoint.Advise(helper, out pdwCookie);
                    helper.m_dwCookie = pdwCookie;
                    helper.m_JobRemainCountDelegate += value;
                    this.m_aEventSinkHelpers.Add(helper);
                }
            }
            remove
            {
                lock (this)
                {
                    if (this.m_aEventSinkHelpers == null)
                    {
                        return;
                    }
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; i < count; i++)
                    {
                        _DELabelBatchEvents_SinkHelper helper = (_DELabelBatchEvents_SinkHelper) this.m_aEventSinkHelpers[i];
                        // A helper created for JobEvent has a null JobRemainCount delegate, so it
                        // never matches here.
                        if ((helper.m_JobRemainCountDelegate != null) && helper.m_JobRemainCountDelegate.Equals(value))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // As in JobEvent, count holds the size before removal, so 1 means the
                            // removed helper was the last one of either kind.
                            if (count <= 1)
                            {
                                Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException here, at construction, when container does not
        /// implement IConnectionPointContainer, instead of failing at the first subscription.
        /// </summary>
        public _DELabelBatchEvents_EventProvider(object container)
        {
            this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container);
        }

        /// <summary>
        /// Detaches every sink and releases the connection point now. Suppressing finalization
        /// afterwards keeps the finalizer from repeating that work.
        /// </summary>
        public void Dispose()
        {
            this.ReleaseSinks();
            GC.SuppressFinalize(this);
        }

        ~_DELabelBatchEvents_EventProvider()
        {
            // This runs only when Dispose was not called, because Dispose suppresses finalization.
            // The control or its apartment may be gone by now; a failed Unadvise is ignored, since
            // an exception on the finalizer thread would end the process.
            try
            {
                this.ReleaseSinks();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unadvises every stored cookie, then releases the connection point and nulls both fields.
        /// A later call finds m_ConnectionPoint null and does nothing, so calling Dispose
        /// repeatedly does no extra work.
        /// </summary>
        private void ReleaseSinks()
        {
            lock (this)
            {
                if (this.m_ConnectionPoint != null)
                {
                    if (this.m_aEventSinkHelpers != null)
                    {
                        foreach (_DELabelBatchEvents_SinkHelper helper in this.m_aEventSinkHelpers)
                        {
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        }
                        this.m_aEventSinkHelpers = null;
                    }
                    // Marshal.ReleaseComObject decrements the runtime callable wrapper's reference
                    // count on the connection point.
                    Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                }
            }
        }
    }

    /// <summary>
    /// Declares no event methods of its own, only the cookie slot used by a connection point.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DELabelPrinterEvents_SinkHelper : _DELabelPrinterEvents
    {
        /// <summary>
        /// Holds the Advise cookie, defaulting to zero.
        /// </summary>
        public int m_dwCookie = 0;

        internal _DELabelPrinterEvents_SinkHelper()
        {
        }
    }

    /// <summary>
    /// Holds the control weakly and finds its connection point on demand, like the batch provider.
    /// It declares no events, and its Dispose releases nothing.
    /// </summary>
    internal sealed class _DELabelPrinterEvents_EventProvider : _DELabelPrinterEvents_Event, IDisposable
    {
        // Fields
        private System.Collections.ArrayList m_aEventSinkHelpers = null;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;
        private WeakReference m_wkConnectionPointContainer = null;

        /// <summary>
        /// Same steps as the batch provider's Init, but with this provider's own GUID bytes.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint point;
            Guid guid = new Guid(new byte[] { 0xde, 210, 0xc4, 0x60, 0x2a, 0x8e, 0xc7, 0x4f, 0x85, 120, 0x3e, 50, 0xe3, 0x4c, 0xf4, 0x6c });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref guid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// The cast makes construction fail with InvalidCastException for an object that is not a
        /// connection point container.
        /// </summary>
        public _DELabelPrinterEvents_EventProvider(object container)
        {
            this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container);
        }

        /// <summary>
        /// Only suppresses finalization; no cookie is unadvised and no connection point is released
        /// here.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Carries only a cookie field and no event methods.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DELabelJobEvents_SinkHelper : _DELabelJobEvents
    {
        public int m_dwCookie = 0;

        internal _DELabelJobEvents_SinkHelper()
        {
        }
    }

    /// <summary>
    /// Mirrors the printer provider: a weak container reference and a lazily found connection
    /// point, with no events declared.
    /// </summary>
    internal sealed class _DELabelJobEvents_EventProvider : _DELabelJobEvents_Event, IDisposable
    {
        // Fields
        private System.Collections.ArrayList m_aEventSinkHelpers = null;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint = null;
        private WeakReference m_wkConnectionPointContainer = null;

        /// <summary>
        /// Finds the connection point for this provider's GUID and starts an empty helper list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint point;
            Guid guid = new Guid(new byte[] { 0xd7, 0xe0, 0xb1, 0x90, 0x65, 0x4f, 0x7b, 0x44, 0x9f, 14, 7, 0xd5, 0x7d, 0xf2, 9, 0x23 });
            ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) this.m_wkConnectionPointContainer.Target).FindConnectionPoint(ref guid, out point);
            this.m_ConnectionPoint = point;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Throws InvalidCastException immediately if container is not a connection point
        /// container.
        /// </summary>
        public _DELabelJobEvents_EventProvider(object container)
        {
            this.m_wkConnectionPointContainer = new WeakReference((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer) container);
        }

        /// <summary>
        /// Only suppresses finalization.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// For a ComImport class the Guid is the CLSID, so new ELabelBatchClass() creates the COM
    /// object. ComSourceInterfaces names _DELabelBatchEvents as the event source, written as a list
    /// that ends in two nulls.
    /// </summary>
    [ComImport, Guid("92616693-1820-4E86-91D8-23FA4DD01466"), 
     ComSourceInterfaces("ELABELOCXLib._DELabelBatchEvents\0\0"), ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FControl | TypeLibTypeFlags.FCanCreate)]
    public class ELabelBatchClass : _DELabelBatch, ELabelBatch, _DELabelBatchEvents_Event
    {
        /// <summary>
        /// Properties use dispatch IDs 1 to 7 in declaration order. Every get and set is an extern
        /// call into the COM object, with no managed body.
        /// </summary>
        [DispId(1)]
        public virtual extern string FormatName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(2)]
        public virtual extern string PrinterName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(3)]
        public virtual extern int Batches { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(4)]
        public virtual extern int BatchSize { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(5)]
        public virtual extern string JobDescription { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(6)]
        public virtual extern bool IgnoreFieldError { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(7)]
        public virtual extern int LastJobNumber { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The indexed property Field(name): the value a when-printed field of the format gets in the next job.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void set_Field([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string Value);
        /// <summary>
        /// Handlers receive the same three arguments as _DELabelBatchEvents.JobEvent.
        /// </summary>
        public virtual extern event _DELabelBatchEvents_JobEventEventHandler JobEvent;
        public virtual extern event _DELabelBatchEvents_JobRemainCountEventHandler JobRemainCount;
        /// <summary>
        /// DispId 15 follows Field's 8, so IDs 9 to 14 do not appear on this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(15)]
        public virtual extern void CreateJob(bool bfMonitorEvents);
        /// <summary>
        /// -552 is the standard dispatch ID for a control's About box.
        /// </summary>
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AboutBox();
        /// <summary>
        /// 0x11 is 17. The error code comes back through the ref ErrorID argument rather than as a
        /// return value.
        /// </summary>
        [DispId(0x11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void GetJobLastError(short dwJobNumber, [MarshalAs(UnmanagedType.I4)] ref int ErrorID);
        /// <summary>
        /// 0x12 is 18; the outcome is returned as a bool.
        /// </summary>
        [DispId(0x12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern bool ProcessCommandFile([MarshalAs(UnmanagedType.BStr)] string FileName);
        /// <summary>
        /// 0x10 is 16, so the DispId order is ProcessCommand 16, GetJobLastError 17,
        /// ProcessCommandFile 18 and UpdatePreview 19, which is not the declaration order.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10)]
        public virtual extern bool ProcessCommand([MarshalAs(UnmanagedType.BStr)] string lpszCommands);
        /// <summary>
        /// 0x13 is 19, the highest positive ID on this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern void UpdatePreview();
    }

    /// <summary>
    /// Values are implicit and counted from 0 in declaration order: elEvent_Waiting is 0,
    /// elEvent_Printing is 1, and elEvent_Deleted, the 33rd member, is 32. Inserting or reordering
    /// members shifts every later value.
    /// </summary>
    public enum ELabelEventIDs
    {
        elEvent_Waiting,
        elEvent_Printing,
        elEvent_Error,
        elEvent_InvalidDevice,
        elEvent_Unavailable,
        elEvent_OutOfSpace,
        elEvent_InsufficientMemory,
        elEvent_PictureError,
        elEvent_GraphicLoad,
        elEvent_FontLoad,
        elEvent_Busy,
        elEvent_PaperOut,
        elEvent_RibbonOut,
        elEvent_PrinterPaused,
        elEvent_Offline,
        elEvent_CommError,
        elEvent_Frozen,
        elEvent_FontError,
        elEvent_BufferFull,
        elEvent_LabelPresented,
        elEvent_Ready,
        elEvent_CorruptRam,
        elEvent_DatabaseError,
        elEvent_CutterError,
        elEvent_HeadUp,
        elEvent_TempOutOfRange,
        elEvent_ExcessFonts,
        elEvent_ErrorReadingFile,
        /// <summary>
        /// elEvent_Started is 28 and elEvent_Ended is 29.
        /// </summary>
        elEvent_Started,
        elEvent_Ended,
        elEvent_UnableToOpen,
        elEvent_Canceled,
        elEvent_Deleted
    }

    /// <summary>
    /// Creatable job control whose event source is _DELabelJobEvents. It declares methods only,
    /// with no properties or events.
    /// </summary>
    [ComImport, ComSourceInterfaces("ELABELOCXLib._DELabelJobEvents\0\0"), Guid("2B6AC549-0A7D-4E1A-89E5-54C449B75CF4"), TypeLibType(TypeLibTypeFlags.FControl | TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class ELabelJobClass : _DELabelJob, ELabelJob, _DELabelJobEvents_Event
    {
        /// <summary>
        /// The job methods take IDs 16 to 23: Cancel 16, RefreshStatus 17, Freeze 18, UnFreeze 19,
        /// MoveUp 20, MoveDown 21, GetJobIDFromQueue 22 and ApplyChanges 23.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x17)]
        public virtual extern bool ApplyChanges();
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AboutBox();
        [DispId(0x10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Cancel();
        [DispId(0x12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Freeze();
        /// <summary>
        /// JobIndex is marshalled as a 2-byte integer, and the result is returned as an int.
        /// </summary>
        [DispId(0x16), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern int GetJobIDFromQueue([MarshalAs(UnmanagedType.I2)] short JobIndex);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x15)]
        public virtual extern void MoveDown();
        /// <summary>
        /// The decimal 20 here equals 0x14, which falls between UnFreeze at 0x13 and MoveDown at
        /// 0x15.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(20)]
        public virtual extern void MoveUp();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x11)]
        public virtual extern void RefreshStatus();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x13)]
        public virtual extern void UnFreeze();
    }

    /// <summary>
    /// Creatable printer control whose event source is _DELabelPrinterEvents.
    /// </summary>
    [ComImport, ComSourceInterfaces("ELABELOCXLib._DELabelPrinterEvents\0\0"), TypeLibType(TypeLibTypeFlags.FCanCreate | TypeLibTypeFlags.FControl), Guid("BB32686D-AB0E-4B4E-8164-026D8BC3FDA0"), ClassInterface(ClassInterfaceType.None)]
    public class ELabelPrinterClass : _DELabelPrinter, ELabelPrinter, _DELabelPrinterEvents_Event
    {
        /// <summary>
        /// Count and PrinterIndex are 16-bit shorts, so each is limited to the range -32768 to
        /// 32767.
        /// </summary>
        [DispId(1)]
        public virtual extern short Count { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(2)]
        public virtual extern short PrinterIndex { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(3)]
        public virtual extern string PrinterName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(4)]
        public virtual extern string Model { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(-552), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void AboutBox();
        /// <summary>
        /// The printer methods take IDs 10 to 26: Clear 10, Cancel 11, Pause 12, UnPause 13, Reset
        /// 14, TestPage 15, SetClock 16, Recalibrate 17, MemoryCard 18, HardwareReset 19, FormFeed
        /// 20, EnterDump 21, ExitDump 22, RefreshStatus 23, SendData 24, FreezeAll 25 and
        /// UnFreezeAll 26.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(10)]
        public virtual extern void Clear();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
        public virtual extern void Cancel();
        [DispId(0x15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void EnterDump();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x16)]
        public virtual extern void ExitDump();
        [DispId(0x14), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void FormFeed();
        [DispId(0x19), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void FreezeAll();
        [DispId(0x13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void HardwareReset();
        [DispId(0x12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void MemoryCard();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x17)]
        public virtual extern void RefreshStatus();
        [DispId(12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Pause();
        [DispId(13), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void UnPause();
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(14)]
        public virtual extern void Reset();
        [DispId(0x11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void Recalibrate();
        [DispId(0x10), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void SetClock();
        /// <summary>
        /// The string is marshalled as a BSTR, the length-prefixed COM string type.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x18)]
        public virtual extern void SendData([MarshalAs(UnmanagedType.BStr)] string lpctData);
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void TestPage();
        [DispId(0x1a), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void UnFreezeAll();
    }

    /// <summary>
    /// A single flag with value 1. As a power of two, it can be tested with a bitwise AND against a
    /// status value.
    /// </summary>
    public enum ELabelStatusBits
    {
        elStat_RequestPending = 1
    }

    /// <summary>
    /// Dispatch interface separate from _DELabelBatchEvents. Its DispIds are swapped relative to
    /// that interface: the event-description call is 2 here but 1 there, and OnJobHasNewEvent takes
    /// EventDesc by ref.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("79C8AF19-79CF-4284-A6FB-B5E0A18DE2AD"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IMySink
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void OnJobHasNewEvent(short dwJobNumber, short dwEventID, [MarshalAs(UnmanagedType.BStr)] ref string EventDesc);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        void OnJobHasNewRemainCount(short dwJobNumber, [MarshalAs(UnmanagedType.I4)] int lremain);
    }

    /// <summary>
    /// For a ComImport class the Guid is the CLSID, so creating one with new creates the COM
    /// object, and every call goes to that object.
    /// </summary>
    [ComImport, ClassInterface(ClassInterfaceType.None), Guid("78FEF349-6294-49D6-884E-E5E96C055BEC"), TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class MySinkClass : IMySink, MySink
    {
        [DispId(2), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void OnJobHasNewEvent(short dwJobNumber, short dwEventID, [MarshalAs(UnmanagedType.BStr)] ref string EventDesc);
        [DispId(1), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        public virtual extern void OnJobHasNewRemainCount(short dwJobNumber, [MarshalAs(UnmanagedType.I4)] int lremain);
    }

    /// <summary>
    /// Hidden dispatch interface of the batch control, using the same DispIds as ELabelBatchClass.
    /// Because it is InterfaceIsIDispatch, calls go through IDispatch::Invoke by ID, not by vtable
    /// slot.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden), Guid("51AE8D08-0F05-42EC-8DA3-C390367655DD")]
    public interface _DELabelBatch
    {
        [DispId(1)]
        string FormatName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(2)]
        string PrinterName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(3)]
        int Batches { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(4)]
        int BatchSize { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(5)]
        string JobDescription { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(6)]
        bool IgnoreFieldError { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        [DispId(7)]
        int LastJobNumber { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] set; }
        /// <summary>
        /// The indexed Field property appears here only as its setter, taking Name and Value as
        /// BSTRs.
        /// </summary>
        [DispId(8), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void set_Field([MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string Value);
        [DispId(15), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void CreateJob(bool bfMonitorEvents);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(-552)]
        void AboutBox();
        [DispId(0x11), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        void GetJobLastError(short dwJobNumber, [MarshalAs(UnmanagedType.I4)] ref int ErrorID);
        [DispId(0x12), MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        bool ProcessCommandFile([MarshalAs(UnmanagedType.BStr)] string FileName);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10)]
        bool ProcessCommand([MarshalAs(UnmanagedType.BStr)] string lpszCommands);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x13)]
        void UpdatePreview();
    }

    /// <summary>
    /// Outgoing interface the control calls on a sink. Calls are matched by DispId, so the
    /// declaration order, with JobRemainCount first, has no effect.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("1F0CAA6F-311C-4A9B-AE4D-1BEDF3A2527A")]
    public interface _DELabelBatchEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void JobRemainCount(short JobNumber, [MarshalAs(UnmanagedType.I4)] int RemainCount);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        void JobEvent(short JobNumber, short EventID, [MarshalAs(UnmanagedType.BStr)] string EventDesc);
    }

    /// <summary>
    /// ComVisible(false) keeps this delegate out of COM exports. Its parameters match the sink's
    /// JobEvent method, so the helper forwards arguments unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DELabelBatchEvents_JobEventEventHandler(short JobNumber, short EventID, [MarshalAs(UnmanagedType.BStr)] string EventDesc);

    /// <summary>
    /// Parameters match the sink's JobRemainCount method, with RemainCount as a 4-byte integer.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DELabelBatchEvents_JobRemainCountEventHandler(short JobNumber, [MarshalAs(UnmanagedType.I4)] int RemainCount);
}
