/*
 * Starts one STA thread running a message loop, then opens a fresh Form1 on it for each test, over
 * a meter folder made for this process. Tests put meters in range by writing a file into that
 * folder and take them out by deleting it. Reads and writes of controls go through Invoke on the
 * UI thread. Clicks go through BeginInvoke, so a modal dialog cannot block the test thread.
 * WaitFor then polls for the result, and Dispose clears leftover dialogs before closing the form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BLEMeasure.Tests
{
    /// <summary>
    /// The main window, shown on one UI thread that all tests share as the program has one, over a
    /// folder of meters made for this run.
    /// </summary>
    sealed class App : IDisposable
    {
        /// <summary>
        /// The process id keeps test runs that overlap from sharing meter files.
        /// </summary>
        static readonly string meters = Path.Combine(Path.GetTempPath(), "blemeasure-meters-" + Process.GetCurrentProcess().Id);
        static Control ui;
        /// <summary>
        /// Incremented atomically, so every NewMeter call gets its own suffix.
        /// </summary>
        static int lastMeter;
        public readonly Form1 Form;

        static App()
        {
            Directory.CreateDirectory(meters);
            Environment.SetEnvironmentVariable("BLE_DEVICES_DIR", meters);
            // The UI thread must not touch this class's statics before this constructor ends.
            var ready = new ManualResetEventSlim();
            Control control = null;
            Exception failed = null;
            var thread = new Thread(() =>
            {
                try
                {
                    control = new Control();
                    control.CreateControl();
                    // Reading Handle creates the window handle on this thread even for a hidden
                    // control, so Invoke on ui runs here.
                    IntPtr handle = control.Handle;
                }
                catch (Exception e)
                {
                    // Without a display, fail every test at once instead of waiting for ever.
                    failed = e;
                }
                // Set on failure too, so the static constructor never waits for ever.
                ready.Set();
                if (failed == null)
                {
                    Application.Run();
                }
            }) { IsBackground = true };
            // Windows Forms needs a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            if (failed != null)
            {
                // A throw from a static constructor makes every later use of App fail with a
                // TypeInitializationException.
                throw new InvalidOperationException("The UI thread could not start.", failed);
            }
            ui = control;
        }

        public App()
        {
            // A control belongs to the thread that creates it, so the form is built on the UI
            // thread.
            Form = (Form1)ui.Invoke((Func<Form1>)(() =>
            {
                var form = new Form1();
                form.Show();
                return form;
            }));
        }

        /// <summary>Puts a new meter in range and returns its address.</summary>
        public static string NewMeter(string name)
        {
            // x2 is a minimum width. The first call gives e4:5f:01:bb:00:01, the 255th ends in ff
            // and the 256th in 100.
            string address = "e4:5f:01:bb:00:" + Interlocked.Increment(ref lastMeter).ToString("x2");
            Meter(address, name);
            return address;
        }

        public static void Meter(string address, string name)
        {
            // The file name is the address and the first line is the name. The meter appears at
            // the radio's next read of the folder.
            File.WriteAllText(Path.Combine(meters, address), name + "\n");
        }

        public static void Gone(string address)
        {
            File.Delete(Path.Combine(meters, address));
        }

        public T Ui<T>(Func<T> func)
        {
            // Invoke blocks until func has run on the UI thread and hands back its boxed result.
            return (T)Form.Invoke(func);
        }

        public T Find<T>(string name, Control parent = null) where T : Control
        {
            // The search covers all descendants. Single throws unless exactly one control has the
            // name.
            return (T)(parent ?? Form).Controls.Find(name, true).Single();
        }

        public string Text(string name, Control parent = null)
        {
            return Ui(() => Find<Control>(name, parent).Text);
        }

        /// <summary>Clicks without waiting, since a click may open a modal dialog.</summary>
        public void Click(string name, Control parent = null)
        {
            Form.BeginInvoke((Action)(() => Find<Button>(name, parent).PerformClick()));
        }

        public string ListLine(string address)
        {
            // The list shows addresses upper-case, so e4:5f:01:bb:00:0a matches a line starting
            // E4:5F:01:BB:00:0A. The result is null when the address is not listed.
            return Ui(() => Find<ListBox>("listBoxDevice").Items.Cast<object>().Select(item => item.ToString())
                .FirstOrDefault(line => line.StartsWith(address.ToUpper())));
        }

        /// <summary>Selects the meter in the list and presses connect.</summary>
        public void Connect(string address)
        {
            // Waiting first keeps FindIndex from returning -1.
            WaitFor(() => ListLine(address) != null);
            Form.BeginInvoke((Action)(() =>
            {
                var list = Find<ListBox>("listBoxDevice");
                list.SelectedIndex = list.Items.Cast<object>().Select(item => item.ToString()).ToList().FindIndex(line => line.StartsWith(address.ToUpper()));
                Find<Button>("buttonConnect").PerformClick();
            }));
        }

        public void Send(PanelSet panel, string command)
        {
            // The assignment is the lambda's value, which gives Ui a result.
            Ui(() => Find<TextBox>("textBoxCmd", panel).Text = command);
            Click("buttonSend", panel);
        }

        /// <summary>The connection of channel 1 or 2.</summary>
        internal BluetoothDeviceUser User(int channel)
        {
            // Channel 1 reads element 0 of the private users array.
            return ((BluetoothDeviceUser[])typeof(Form1).GetField("users", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form))[channel - 1];
        }

        /// <summary>Connects a new meter to the first free channel and returns its address.</summary>
        public string Linked(PanelSet panel, string name = "Meter")
        {
            string address = NewMeter(name);
            Connect(address);
            // An enabled Send button is taken as the sign that the link is up.
            WaitFor(() => Ui(() => Find<Button>("buttonSend", panel).Enabled));
            return address;
        }

        /// <summary>The open error dialog's text, or null.</summary>
        public string Dialog()
        {
            return Ui(() => Application.OpenForms.OfType<ErrMessage>().Select(dialog => Find<Label>("labelMessage", dialog).Text).FirstOrDefault());
        }

        public void CloseDialog()
        {
            Form.BeginInvoke((Action)(() => Application.OpenForms.OfType<ErrMessage>().First().Close()));
            WaitFor(() => Dialog() == null);
        }

        public static void WaitFor(Func<bool> condition, int milliseconds = 8000)
        {
            var watch = Stopwatch.StartNew();
            // Polls every 50 ms, about 160 times at the default 8000 ms. The last check means a
            // condition met right at the limit still passes.
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Thread.Sleep(50);
            }
            Assert.True(condition());
        }

        public void Dispose()
        {
            // Application.OpenForms is shared by all tests, so a dialog left open would show up in
            // the next test's Dialog call.
            while (Dialog() != null)
            {
                CloseDialog();
            }
            Ui(() =>
            {
                Form.Close();
                // Ui needs a value to return.
                return 0;
            });
        }
    }
}
