using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using GenericHelperLibrary.SerialPortHelp;
using ID5000_CONFIG;
using Xunit;

// One serial port and one UI thread serve the whole run, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs Form1 on its own UI thread and the device stand-in on the far end of the pty that
    /// stubs/device.sh made, and clicks, reads and answers dialogs as a user would.
    /// </summary>
    public static class Harness
    {
        public const string Port = "/dev/ttyUSB0";
        static readonly Control ui;
        static readonly Slave slave;
        static int clicks;

        static Harness()
        {
            slave = new Slave(Environment.GetEnvironmentVariable("ID5001P_DEVICE_END"), new Device());
            slave.Start();
            var ready = new ManualResetEvent(false);
            Control control = null;
            var thread = new Thread(() =>
            {
                control = new Control();
                control.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            thread.Start();
            ready.WaitOne();
            ui = control;
        }

        /// <summary>A device in its starting state, served from now on.</summary>
        public static Device NewDevice()
        {
            if (SerialPortHelper.PortIsOpen) SerialPortHelper.ClosePort();
            slave.Device = new Device();
            return slave.Device;
        }

        public static T Ui<T>(Func<T> func)
        {
            return (T)ui.Invoke(func);
        }

        public static void Ui(Action action)
        {
            ui.Invoke(action);
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public static Form1 StartForm()
        {
            return Ui(() => { var form = new Form1(); form.Show(); return form; });
        }

        /// <summary>Starts Form1, opens the device's port and leaves it on the given tab.</summary>
        public static Form1 Connected(string tab)
        {
            Form1 form = StartForm();
            Ui(() => Field<ComboBox>(form, "lstPorts").SelectedItem = Port);
            Click(form, "tpSetup", "btnConnect");
            Idle(form);
            Assert.Equal("Port open", Ui(() => Field<ToolStripStatusLabel>(form, "lblStatus").Text));
            Ui(() => Field<TabControl>(form, "tabControl1").SelectedTab = Field<TabPage>(form, tab));
            return form;
        }

        public static void Close(Form form)
        {
            // Closing its owner closes an owned form in .NET but not under Mono.
            Ui(() => { foreach (Form owned in form.OwnedForms) owned.Close(); form.Close(); });
            if (SerialPortHelper.PortIsOpen) SerialPortHelper.ClosePort();
        }

        /// <summary>Shows the tab as a user would, then clicks the button without waiting.</summary>
        public static void Click(Form1 form, string tab, string button)
        {
            Do(() =>
            {
                Field<TabControl>(form, "tabControl1").SelectedTab = Field<TabPage>(form, tab);
                Field<Button>(form, button).PerformClick();
            });
        }

        /// <summary>Runs the action on the UI thread without waiting, since it may open a dialog.</summary>
        public static void Do(Action action)
        {
            Interlocked.Increment(ref clicks);
            ui.BeginInvoke((Action)(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    Interlocked.Decrement(ref clicks);
                }
            }));
        }

        /// <summary>Waits until the click and the form's event workers are done, with no dialog open.</summary>
        public static void Idle(Form1 form)
        {
            WaitFor(() => clicks == 0 && Ui(() => Dialogs().Length == 0
                && !new[] { "bgwReadEvents", "bgwSaveEventData", "bgwPlotEventData", "bgwLiveView" }
                    .Any(name => Field<System.ComponentModel.BackgroundWorker>(form, name).IsBusy)), "the form to be idle");
            Ui(() => 0);
        }

        /// <summary>Waits for a message box and answers it with the named button; returns its text.</summary>
        public static string Answer(string button = "OK")
        {
            Form box = null;
            WaitFor(() => (box = Ui(() => Dialogs().FirstOrDefault())) != null, "a message box");
            string text = box.Text + ": " + Field<string>(box, "msgbox_text");
            // A box is listed as soon as it exists, and its buttons take clicks only once it shows.
            WaitFor(() => (bool)box.Invoke((Func<bool>)(() =>
            {
                Button answer = Field<Button[]>(box, "buttons").FirstOrDefault(b => b != null && b.Text.Replace("&", "") == button);
                if (answer == null || !answer.CanSelect) return false;
                answer.PerformClick();
                return true;
            })), "the message box to show");
            WaitFor(() => box.IsDisposed || !box.Visible, "the message box to close");
            return text;
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds)
                    throw new TimeoutException("Waited in vain for " + what + "; open: " + Ui(() => string.Join(" | ", Application.OpenForms.Cast<Form>()
                        .Select(f => f.Text + (f.GetType().Name == "MessageBoxForm" ? ": " + Field<string>(f, "msgbox_text") : "")))));
                Thread.Sleep(20);
            }
        }

        public static Form[] Dialogs()
        {
            return Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray();
        }
    }
}
