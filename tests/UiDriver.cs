using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace FlashMAX.Tests
{
    // Runs a program's Main on its own UI thread, on a copy of a simulated-card state file (null: none), and
    // reaches into its windows: reads controls, answers message boxes.
    public sealed class UiDriver : IDisposable
    {
        // The programs' event log entries go to a folder of the tests' own (Mono's local event log).
        public static readonly string EventLogPath = Path.Combine(Path.GetTempPath(), "welrobex-test-eventlog");

        static UiDriver()
        {
            // Set once per process, before any program runs, so each program's entries land in
            // this folder.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + EventLogPath);
        }

        private readonly Thread thread;
        private Exception failure;
        public readonly string StatePath;

        public UiDriver(Assembly program, string state, params string[] args)
        {
            // A fresh file per driver, so drivers do not share state; Dispose deletes it.
            StatePath = Path.Combine(Path.GetTempPath(), "welrobex-test-" + Guid.NewGuid().ToString("N") + ".ini");
            if (state != null)
                File.WriteAllText(StatePath, state);
            // Set for the whole process before the thread starts, so the program's Main finds this
            // driver's file.
            Environment.SetEnvironmentVariable("WELROBEX_STATE", StatePath);
            thread = new Thread(() =>
            {
                // A Main without parameters is invoked with null; its exception is kept and
                // rethrown by Running.
                try { program.EntryPoint.Invoke(null, program.EntryPoint.GetParameters().Length == 0 ? null : new object[] { args }); }
                catch (Exception e) { failure = e; }
            });
            // Windows Forms expects an STA thread; background so a program still running does not
            // keep the test process alive.
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static T Field<T>(object owner, string name)
        {
            // Finds fields of the runtime type itself, public or not; a private field of a base
            // class is not found.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        // The program's open windows (read from the test's thread: retried while the UI thread changes them).
        private static List<Form> OpenForms()
        {
            for (int attempt = 0; ; attempt++)
            {
                // Enumeration throws while the UI thread opens or closes a form; retried up to 50
                // times 10 ms apart, then thrown.
                try { return Application.OpenForms.Cast<Form>().ToList(); }
                catch (InvalidOperationException) when (attempt < 50) { Thread.Sleep(10); }
            }
        }

        /// <summary>
        /// Polls every 100 ms until the probe gives non-null, so tests turn a condition into "? x :
        /// null"; gives up with TimeoutException.
        /// </summary>
        public static T WaitFor<T>(Func<T> probe, int seconds = 20) where T : class
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                T found = probe();
                if (found != null)
                    return found;
                Thread.Sleep(100);
            }
            throw new TimeoutException("Nothing came in " + seconds + " s");
        }

        // The program's window of this type, once X shows it (so that clicks reach it).
        public T Form<T>() where T : Form
        {
            T form = WaitFor(() => Running() ? OpenForms().OfType<T>().FirstOrDefault(f => f.IsHandleCreated && f.Visible) : null);
            // The X window id in hex, as xwininfo takes it; the window counts once xwininfo
            // reports it IsViewable.
            string window = "0x" + On(form, () => form.Handle).ToString("x");
            WaitFor(() => Run("xwininfo", "-id " + window).Contains("IsViewable") ? form : null);
            return form;
        }

        // Runs a program and returns what it printed.
        public static string Run(string program, string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process process = Process.Start(start))
            {
                // Output is read to the end before waiting, so a full pipe cannot block the
                // program while the test waits for it.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        // Whether the program runs on: it throws what the program failed with.
        private bool Running()
        {
            if (failure != null)
                throw new InvalidOperationException("The program failed", failure);
            return true;
        }

        // Runs the action on the control's UI thread (through its window, which has a handle first).
        public static TResult On<TResult>(Control control, Func<TResult> action)
        {
            return (TResult)(control.TopLevelControl ?? control).Invoke(action);
        }

        public static void On(Control control, Action action)
        {
            (control.TopLevelControl ?? control).Invoke(action);
        }

        // Runs the action on the UI thread without waiting: for actions that open a modal dialog.
        public static void Post(Control control, Action action)
        {
            (control.TopLevelControl ?? control).BeginInvoke(action);
        }

        // Clicks with the mouse (a real X event) at this point of the control.
        public static void Click(Control control, Point point)
        {
            Point screen = On(control, () => control.PointToScreen(point));
            // The pause lets the pointer arrive before the button press.
            Run("xdotool", string.Format("mousemove {0} {1} sleep 0.1 click 1", screen.X, screen.Y));
        }

        // Clicks the middle of a grid cell (row -1: the column header).
        public static void Click(DataGridView grid, int column, int row)
        {
            Rectangle cell = On(grid, () => grid.GetCellDisplayRectangle(column, row, false));
            Click(grid, new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
        }

        // The newest entry that this source wrote to the event log since the given time.
        public static EventLogEntry LastEvent(string source, DateTime since)
        {
            using (EventLog log = new EventLog("Application"))
                return log.Entries.Cast<EventLogEntry>().LastOrDefault(e => e.Source == source && e.TimeWritten >= since.AddSeconds(-1));
        }

        // Waits for a message box, clicks the button with this text and returns the box's text.
        public string Answer(string button = "OK")
        {
            Form box = WaitFor(() => Running() ? OpenForms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && f.IsHandleCreated) : null);
            string text = Field<string>(box, "msgbox_text");
            // "&" marks a mnemonic in button text, so "&Yes" matches "Yes".
            On(box, () => box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick());
            WaitFor(() => box.Visible || box.Modal ? null : box); // its modal loop has ended: what comes next runs in the window's own
            return text;
        }

        // Waits until the program's Main has returned.
        public bool Exited(int seconds = 20)
        {
            return thread.Join(seconds * 1000);
        }

        // Closes what the program still has open, dialogs first, answering (No, Cancel or OK) what it asks on the way.
        public void Dispose()
        {
            // Newest forms first, so dialogs close before their owners; message boxes are left to
            // the loop below.
            foreach (Form form in Enumerable.Reverse(OpenForms()))
                if (!form.IsDisposed && form.GetType().Name != "MessageBoxForm")
                    try
                    {
                        form.BeginInvoke((Action)(() => form.Close()));
                        for (int wait = 0; wait < 20 && form.Visible && !form.IsDisposed; wait++)
                            Thread.Sleep(100);
                    }
                    catch (Exception) { }
            DateTime end = DateTime.Now.AddSeconds(10);
            // Up to 10 s for Main to return, answering any message box every 100 ms.
            while (!thread.Join(100) && DateTime.Now < end)
            {
                Form box = OpenForms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && f.IsHandleCreated);
                Button button = box == null ? null : box.Controls.OfType<Button>()
                    .OrderBy(b => Array.IndexOf(new[] { "No", "Cancel", "OK" }, b.Text.Replace("&", "")) & int.MaxValue).First();
                if (button != null)
                    try { box.Invoke((Action)(() => button.PerformClick())); } catch (Exception) { }
            }
            File.Delete(StatePath);
        }
    }
}
