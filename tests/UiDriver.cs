using System;
using System.Collections.Generic;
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
        private readonly Thread thread;
        private Exception failure;
        public readonly string StatePath;

        public UiDriver(Assembly program, string state, params string[] args)
        {
            StatePath = Path.Combine(Path.GetTempPath(), "welrobex-test-" + Guid.NewGuid().ToString("N") + ".ini");
            if (state != null)
                File.WriteAllText(StatePath, state);
            Environment.SetEnvironmentVariable("WELROBEX_STATE", StatePath);
            thread = new Thread(() =>
            {
                try { program.EntryPoint.Invoke(null, new object[] { args }); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        public static void Call(object owner, string name, params object[] args)
        {
            owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
        }

        private static List<Form> OpenForms()
        {
            try { return Application.OpenForms.Cast<Form>().ToList(); }
            catch (InvalidOperationException) { return new List<Form>(); }
        }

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

        public T Form<T>() where T : Form
        {
            return WaitFor(() =>
            {
                if (failure != null)
                    throw new InvalidOperationException("The program failed", failure);
                return OpenForms().OfType<T>().FirstOrDefault(f => f.IsHandleCreated && f.Visible);
            });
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

        // Waits for a message box, clicks the button with this text and returns the box's text.
        public string Answer(string button = "OK")
        {
            Form box = WaitFor(() => OpenForms().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm" && f.Visible && f.IsHandleCreated));
            string text = Field<string>(box, "msgbox_text");
            On(box, () => box.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == button).PerformClick());
            WaitFor(() => box.Visible ? null : box);
            return text;
        }

        // Waits until the program's Main has returned.
        public bool Exited(int seconds = 20)
        {
            return thread.Join(seconds * 1000);
        }

        public void Dispose()
        {
            foreach (Form form in OpenForms())
                if (!form.IsDisposed)
                    try { form.Invoke((Action)(() => form.Close())); } catch (Exception) { }
            thread.Join(10000);
            File.Delete(StatePath);
        }
    }
}
