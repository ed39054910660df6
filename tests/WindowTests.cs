/*
 * Exercises the main window through the App helper: its start-up state, the device list that
 * follows meters as they appear, are renamed and go, the connect button that picks a free channel,
 * the alarm level and the error dialog. Meters are created, changed and removed with App.NewMeter,
 * App.Meter and App.Gone. Each UI check either waits through App.WaitFor or runs on the UI thread
 * with app.Ui. Dialog text is read with app.Dialog and dismissed with app.CloseDialog before the
 * next step.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Windows.Devices.Bluetooth;
using Windows.Devices.Enumeration;
using Xunit;

namespace BLEMeasure.Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartShowsBothDisplaysAndTheSettings()
        {
            using (var app = new App())
            {
                var ch1 = app.Find<BleDevice>("bleDevice1");
                var ch2 = app.Find<BleDevice>("bleDevice2");
                Assert.Equal("---.-", app.Text("labelData", ch1));
                Assert.Equal("---.-", app.Text("labelData", ch2));
                Assert.Equal("Ch1\r\n ", app.Text("labelCH", ch1));
                Assert.Equal("Ch2\r\n ", app.Text("labelCH", ch2));
                // Display 2 is stacked directly below display 1, and display 1 must have one of
                // the fixed layout sizes.
                Assert.Equal(ch1.Bottom, ch2.Top);
                Assert.Contains(ch1.Size, new[] { new Size(1264, 336), new Size(1584, 536), new Size(784, 236) });
                Assert.Equal("設備１", app.Find<PanelSet>("panelSet1").InfoInit);
                Assert.Equal("設備２", app.Find<PanelSet>("panelSet2").InfoInit);
                // Readings above this default alarm level of 60 turn red.
                Assert.Equal(60.0m, app.Find<NumericUpDown>("numericUpDownAlarm").Value);
            }
        }

        [Fact]
        public void DeviceListFollowsMetersComingRenamedAndGoing()
        {
            using (var app = new App())
            {
                string address = App.NewMeter("Meter A");
                string unnamed = App.NewMeter("");
                // A list line is the upper-case address, five spaces, the name, thirteen spaces
                // and the link state; a meter without a name is listed as N/A.
                App.WaitFor(() => app.ListLine(address) == address.ToUpper() + "     Meter A             未接続");
                App.WaitFor(() => app.ListLine(unnamed) == unnamed.ToUpper() + "     N/A             未接続");

                App.Meter(address, "Meter B");
                // A renamed meter updates its existing line instead of adding a new one.
                App.WaitFor(() => app.ListLine(address) == address.ToUpper() + "     Meter B             未接続");

                App.Gone(address);
                // A meter that goes is dropped from the list, after which ListLine returns null.
                App.WaitFor(() => app.ListLine(address) == null);
            }
        }

        [Fact]
        public void ConnectTakesTheFirstFreeChannelAndSaysWhenNoneIsLeft()
        {
            using (var app = new App())
            {
                // With nothing selected, connect only shows a dialog.
                app.Ui(() => app.Find<ListBox>("listBoxDevice").SelectedIndex = -1);
                app.Click("buttonConnect");
                App.WaitFor(() => app.Dialog() == "デバイスが選択されていません。");
                app.CloseDialog();

                string first = App.NewMeter("Meter 1");
                string second = App.NewMeter("Meter 2");
                var ch1 = app.Find<BleDevice>("bleDevice1");
                var ch2 = app.Find<BleDevice>("bleDevice2");
                var panel1 = app.Find<PanelSet>("panelSet1");
                app.Connect(first);
                // The first meter takes channel 1. The panel shows its address and name, the log
                // starts with a MAC/Name line, the display label takes the panel's name, and the
                // list marks the meter as connected. Channel 2 stays hidden until a second meter
                // links.
                App.WaitFor(() => app.Text("labelInfo", panel1) == "設備１接続済： " + first.ToUpper() + "  Meter 1");
                // Replace normalises line ends, so the expected text can be written with \r\n.
                Assert.Equal("MAC:" + first.ToUpper() + "\tName:Meter 1\r\n", app.Text("textBoxLog", panel1).Replace(Environment.NewLine, "\r\n"));
                Assert.Equal("Ch1\r\n設備１", app.Text("labelCH", ch1));
                Assert.True(app.Ui(() => app.Find<PictureBox>("pictureBoxBLE", ch1).Visible));
                App.WaitFor(() => app.ListLine(first).EndsWith("接続OK"));
                Assert.False(app.Ui(() => ch2.Visible));

                app.Connect(second);
                App.WaitFor(() => app.Text("labelInfo", app.Find<PanelSet>("panelSet2")) == "設備２接続済： " + second.ToUpper() + "  Meter 2");
                Assert.True(app.Ui(() => ch2.Visible));
                Assert.Equal("Ch2\r\n設備２", app.Text("labelCH", ch2));

                // Both channels are now taken, so a third meter is refused with a dialog.
                app.Connect(App.NewMeter("Meter 3"));
                App.WaitFor(() => app.Dialog() == "空いているチャンネルがありません。");
            }
        }

        [Fact]
        public void AMeterOutOfRangeWhenConnectIsPressedFailsOnceOrLinksWhenBack()
        {
            using (var app = new App())
            {
                string address = App.NewMeter("Away");
                App.WaitFor(() => app.ListLine(address) != null);
                // The list lags behind the radio: it stops following it, and the meter goes.
                ((DeviceWatcher)typeof(Form1).GetField("deviceWatcher", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Form)).Stop();
                App.Gone(address);
                // Waits until the system itself reports the meter as disconnected, so the attempt
                // below meets a meter that is gone while the list still shows it.
                App.WaitFor(() =>
                {
                    using (var probe = BluetoothLEDevice.FromIdAsync(address).Result)
                    {
                        return probe.ConnectionStatus == BluetoothConnectionStatus.Disconnected;
                    }
                });

                // The first attempt fails with exactly one dialog and leaves channel 1 without a
                // user.
                app.Connect(address);
                App.WaitFor(() => app.Dialog() == "設備１接続に失敗しました。");
                app.CloseDialog();
                Assert.Null(app.User(1));

                // The second attempt creates the channel's user at once and waits for the meter;
                // when the meter comes back, the link completes without a dialog.
                app.Connect(address);
                App.WaitFor(() => app.User(1) != null);
                App.Meter(address, "Away");
                App.WaitFor(() => app.Text("labelInfo", app.Find<PanelSet>("panelSet1")) == "設備１接続済： " + address.ToUpper() + "  Away");
                Assert.Null(app.Dialog());
            }
        }

        [Fact]
        public void AlarmLevelDecidesWhichReadingsTurnRed()
        {
            using (var app = new App())
            {
                var ch1 = app.Find<BleDevice>("bleDevice1");
                var panel1 = app.Find<PanelSet>("panelSet1");
                app.Linked(panel1);

                // At 80 the 72.5 reading stays black; at 70, 72.6 is above the level and turns
                // red.
                app.Ui(() => app.Find<NumericUpDown>("numericUpDownAlarm").Value = 80.0m);
                app.Send(panel1, "L=72.5dB");
                App.WaitFor(() => app.Text("labelData", ch1) == "\u200272.5");
                Assert.Equal(Color.Black.ToArgb(), app.Ui(() => app.Find<Label>("labelData", ch1).ForeColor.ToArgb()));

                app.Ui(() => app.Find<NumericUpDown>("numericUpDownAlarm").Value = 70.0m);
                app.Send(panel1, "L=72.6dB");
                App.WaitFor(() => app.Text("labelData", ch1) == "\u200272.6");
                Assert.Equal(Color.Red, app.Ui(() => app.Find<Label>("labelData", ch1).ForeColor));
            }
        }

        [Fact]
        public void ErrorDialogFromAWorkerIsCentredGrowsAndClosesWithOk()
        {
            using (var app = new App())
            {
                string message = new string('あ', 65);
                // MessageShow is called from a worker thread and blocks it until the dialog is
                // closed, which the IsCompleted checks rely on.
                Task shown = Task.Run(() => app.Form.MessageShow(message));
                App.WaitFor(() => app.Dialog() == message);
                app.Ui(() =>
                {
                    var dialog = (Form)Application.OpenForms["ErrMessage"];
                    var centre = new Point(dialog.Left + dialog.Width / 2, dialog.Top + dialog.Height / 2);
                    // The dialog is centred on the main form within one pixel, and its width is
                    // the message label's width plus 50; 65 characters push it past 367 pixels.
                    Assert.InRange(centre.X - (app.Form.Left + app.Form.Width / 2), -1, 1);
                    Assert.InRange(centre.Y - (app.Form.Top + app.Form.Height / 2), -1, 1);
                    Assert.Equal(app.Find<Label>("labelMessage", dialog).Width + 50, dialog.Width);
                    Assert.True(dialog.Width > 367);
                    return 0;
                });
                Assert.False(shown.IsCompleted);

                // Clicking OK closes the dialog and lets the worker's MessageShow call return.
                app.Click("button1", (Form)app.Ui(() => Application.OpenForms["ErrMessage"]));
                App.WaitFor(() => shown.IsCompleted);
                Assert.Null(app.Dialog());
            }
        }
    }
}
