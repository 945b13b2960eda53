using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Helpers for driving the programs' windows from a test.</summary>
static class Ui
{
    public static string RepoRoot
    {
        get
        {
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>Pumps this thread's messages until the condition holds, or fails after the timeout.</summary>
    public static void WaitFor(Func<bool> condition, int seconds = 30)
    {
        var watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    public static T Find<T>(Control parent, string name) where T : Control
    {
        return (T)parent.Controls.Find(name, true).Single();
    }

    public static Form OpenForm(Func<Form, bool> match)
    {
        lock (Application.OpenForms) return Application.OpenForms.Cast<Form>().FirstOrDefault(match);
    }

    // Mono's WinForms posts await continuations to the thread that first made its synchronization
    // context, so that is made here, and every window of every test lives on this one thread.
    static readonly System.Collections.Concurrent.BlockingCollection<Action> work = new System.Collections.Concurrent.BlockingCollection<Action>();
    static readonly Thread uiThread = StartUiThread();

    static Thread StartUiThread()
    {
        var thread = new Thread(() =>
        {
            new WindowsFormsSynchronizationContext();
            // libgdiplus now and then fails to paint a control's background (GDI+ GenericError);
            // that paint is dropped, and the next one draws it. Any other exception in a handler
            // ends the message loops, as Mono does with no handler.
            Application.ThreadException += (sender, e) =>
            {
                if (!e.Exception.Message.StartsWith("Generic Error [GDI+")) Application.Exit();
            };
            foreach (var action in work.GetConsumingEnumerable()) action();
        }) { IsBackground = true };
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        return thread;
    }

    /// <summary>Runs the body on the UI thread and returns when it has run.</summary>
    public static void Run(Action body)
    {
        Start(body).GetAwaiter().GetResult();
    }

    public static System.Threading.Tasks.Task Start(Action body)
    {
        var done = new System.Threading.Tasks.TaskCompletionSource<bool>();
        work.Add(() =>
        {
            // Each program starts as in a fresh process, without the context an earlier one left.
            SynchronizationContext.SetSynchronizationContext(null);
            try { body(); done.SetResult(true); }
            catch (Exception ex) { done.SetException(ex); }
        });
        return done.Task;
    }

    /// <summary>Runs a program's Main on the UI thread, as the program starts; ends when Main returns.</summary>
    public static System.Threading.Tasks.Task StartProgram(string exe, params string[] args)
    {
        return Start(() => AppDomain.CurrentDomain.ExecuteAssembly(exe, args));
    }

    /// <summary>Waits on the test thread until a window of the running program matches.</summary>
    public static Form WaitForForm(Func<Form, bool> match, System.Threading.Tasks.Task program = null, int seconds = 30)
    {
        Form form = null;
        var watch = Stopwatch.StartNew();
        while ((form = OpenForm(match)) == null || !form.IsHandleCreated || !form.Visible)
        {
            Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out waiting for a window");
            if (program != null && program.IsCompleted) program.GetAwaiter().GetResult();
            Assert.False(program != null && program.IsCompleted, "the program ended before its window showed");
            Thread.Sleep(50);
        }
        return form;
    }

    /// <summary>
    /// Runs on the window's thread and waits for it. A window whose handle is being recreated (as
    /// Mono does when ShowInTaskbar changes) is waited for.
    /// </summary>
    public static T On<T>(Control control, Func<T> read)
    {
        var watch = Stopwatch.StartNew();
        while (true)
        {
            try { return (T)control.Invoke(read); }
            catch (InvalidOperationException) when (!control.IsHandleCreated && !control.IsDisposed && watch.Elapsed.TotalSeconds < 10)
            {
                Thread.Sleep(20);
            }
        }
    }

    public static void On(Control control, Action act)
    {
        On(control, () => { act(); return true; });
    }

    /// <summary>Runs the action on the window's thread without waiting, for one that opens a modal window.</summary>
    public static void Post(Control control, Action act)
    {
        WaitFor(() => control.IsHandleCreated, 10);
        control.BeginInvoke(act);
    }

    /// <summary>Clicks the button of the message box with this title until the box has closed.</summary>
    public static void Answer(string title, string button = "OK")
    {
        Func<Form, bool> match = f => f.Text == title && f.Controls.OfType<Button>().Any(b => b.Text == button);
        WaitForForm(match);
        WaitFor(() =>
        {
            var box = OpenForm(match);
            if (box == null) return true;
            if (box.IsHandleCreated && box.Visible)
                try { On(box, () => box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick()); }
                catch (InvalidOperationException) { }
            Thread.Sleep(100);
            return false;
        });
    }

    /// <summary>Puts the host stand-ins first on PATH and returns a fresh log of their calls.</summary>
    public static string UseHostStubs()
    {
        var log = Path.GetTempFileName();
        Environment.SetEnvironmentVariable("HOSTSTUB_LOG", log);
        var bin = Path.Combine(RepoRoot, "stubs", "bin");
        var path = Environment.GetEnvironmentVariable("PATH");
        if (!path.StartsWith(bin)) Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        return log;
    }
}
