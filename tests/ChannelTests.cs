/*
 * Drives the running app through the App helper to check one measuring channel end to end: text
 * sent from a panel reaches the meter, comes back as readings, and lands in that panel's log and
 * on its display. Each test first links a meter with Linked, then polls the UI with App.WaitFor,
 * because writes, readings and reconnects finish on other threads. App.Gone and App.Meter remove
 * and restore a meter, which drives the drop, reconnect and close paths.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Windows.Devices.Bluetooth;
using Xunit;

namespace BLEMeasure.Tests
{
    public class ChannelTests
    {
        /// <summary>
        /// Returns the newest log entry; RemoveEmptyEntries skips the trailing newline, but a log
        /// with no lines at all gives index -1 and throws.
        /// </summary>
        static string LastLine(App app, PanelSet panel)
        {
            string[] lines = app.Text("textBoxLog", panel).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            return lines[lines.Length - 1];
        }

        [Fact]
        public void ReadingsGoToTheLogAndTheFirstOneToTheDisplay()
        {
            using (var app = new App())
            {
                var ch1 = app.Find<BleDevice>("bleDevice1");
                var panel1 = app.Find<PanelSet>("panelSet1");
                app.Linked(panel1);

                app.Send(panel1, "L=72.5dB");
                // The display pads the reading to five characters with en spaces (U+2002), so
                // "72.5" gets one; it is above the default alarm level of 60 and turns red.
                App.WaitFor(() => app.Text("labelData", ch1) == "\u200272.5");
                Assert.Equal("L=72.5dB", LastLine(app, panel1));
                Assert.Equal(Color.Red, app.Ui(() => app.Find<Label>("labelData", ch1).ForeColor));

                app.Send(panel1, "T=105.25C 2.5");
                // Only the first number on the line is shown, kept to five characters: 105.25
                // appears as "105.2".
                App.WaitFor(() => app.Text("labelData", ch1) == "105.2");

                app.Send(panel1, "L=60.0dB");
                App.WaitFor(() => app.Text("labelData", ch1) == "\u200260.0");
                // 60.0 equals the default alarm level and stays black, so only readings above the
                // level turn red.
                Assert.Equal(Color.Black.ToArgb(), app.Ui(() => app.Find<Label>("labelData", ch1).ForeColor.ToArgb()));

                app.Send(panel1, "L=2.5");
                // A reading without a unit still counts; "2.5" has three characters, so two en
                // spaces pad it to five.
                App.WaitFor(() => app.Text("labelData", ch1) == "\u2002\u20022.5");

                app.Send(panel1, "no reading");
                App.WaitFor(() => LastLine(app, panel1) == "no reading");
                // A line with no number is logged but leaves the last reading on the display.
                Assert.Equal("\u2002\u20022.5", app.Text("labelData", ch1));
            }
        }

        [Fact]
        public void CommandsAreWrittenToTheMeterAndEmptyTextWritesNothing()
        {
            using (var app = new App())
            {
                var panel1 = app.Find<PanelSet>("panelSet1");
                app.Linked(panel1);
                // The empty send goes first, so if it wrote anything, a blank line would sit
                // before START in the log.
                app.Send(panel1, "");
                app.Send(panel1, "START");
                App.WaitFor(() => LastLine(app, panel1) == "START");
                Assert.DoesNotContain(Environment.NewLine + Environment.NewLine, app.Text("textBoxLog", panel1));
            }
        }

        [Fact]
        public void AFailedWriteIsReportedInThePanel()
        {
            using (var app = new App())
            {
                var panel1 = app.Find<PanelSet>("panelSet1");
                app.Linked(panel1);
                // An unbound display refuses to send, as during a reconnect.
                app.Find<BleDevice>("bleDevice1").IsBind = false;
                app.Send(panel1, "START");
                // The failure line ends with the text that could not be sent.
                App.WaitFor(() => LastLine(app, panel1) == "送信に失敗しました： START");
            }
        }

        [Fact]
        public void CloseEndsTheLinkAndFreesTheChannel()
        {
            using (var app = new App())
            {
                var ch2 = app.Find<BleDevice>("bleDevice2");
                var panel2 = app.Find<PanelSet>("panelSet2");
                // Channel 1 is taken first, so panel 2 is linked to the second channel.
                app.Linked(app.Find<PanelSet>("panelSet1"));
                string address = app.Linked(panel2);
                app.Send(panel2, "L=70.0");
                App.WaitFor(() => app.Text("labelData", ch2) == "\u200270.0");

                app.Click("buttonClose", panel2);
                // Closing hides the display, resets it to "---.-", hides its link icon, disables
                // sending and returns the meter to the unconnected state in the device list.
                App.WaitFor(() => !app.Ui(() => ch2.Visible));
                Assert.Equal("設備２の通信が切断されました。", app.Text("labelInfo", panel2));
                Assert.Equal("---.-", app.Text("labelData", ch2));
                Assert.False(app.Ui(() => app.Find<PictureBox>("pictureBoxBLE", ch2).Visible));
                Assert.False(app.Ui(() => app.Find<Button>("buttonSend", panel2).Enabled));
                App.WaitFor(() => app.ListLine(address).EndsWith("未接続"));

                // Connecting the same meter again must land on the freed channel 2 and show its
                // display again.
                app.Connect(address);
                App.WaitFor(() => app.Ui(() => app.Find<Button>("buttonSend", panel2).Enabled));
                Assert.True(app.Ui(() => ch2.Visible));
            }
        }

        [Fact]
        public void ADroppedMeterThatComesBackIsLinkedAgain()
        {
            using (var app = new App())
            {
                var ch1 = app.Find<BleDevice>("bleDevice1");
                var panel1 = app.Find<PanelSet>("panelSet1");
                string address = app.Linked(panel1, "Back");
                // Captured before the drop, so its event handlers can still be checked after the
                // reconnect has replaced it.
                BluetoothLEDevice dropped = app.User(1).bluetoothDevice;

                App.Gone(address);
                // While reconnecting, the panel shows the reconnect message and sending is
                // disabled.
                App.WaitFor(() => app.Text("labelInfo", panel1) == "設備１を再接続中。。。");
                App.WaitFor(() => !app.Ui(() => app.Find<Button>("buttonSend", panel1).Enabled));
                App.Meter(address, "Back");
                App.WaitFor(() => app.Ui(() => app.Find<Button>("buttonSend", panel1).Enabled));
                // The dropped device is let go: no late event of it can start another reconnect.
                Assert.Null(typeof(BluetoothLEDevice).GetField("ConnectionStatusChanged", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dropped));

                app.Send(panel1, "L=61.5");
                App.WaitFor(() => app.Text("labelData", ch1) == "\u200261.5");
                // A reconnect that succeeds shows no dialog.
                Assert.Null(app.Dialog());
            }
        }

        [Fact]
        public void ADroppedMeterThatStaysAwayGivesOneDialogAndClosesTheChannel()
        {
            using (var app = new App())
            {
                var ch2 = app.Find<BleDevice>("bleDevice2");
                var panel2 = app.Find<PanelSet>("panelSet2");
                app.Linked(app.Find<PanelSet>("panelSet1"));
                string address = app.Linked(panel2);

                App.Gone(address);
                // When the meter does not come back, one failure dialog appears and the channel
                // ends up closed, with the same message as the close button.
                App.WaitFor(() => app.Dialog() == "設備２接続に失敗しました。");
                app.CloseDialog();
                App.WaitFor(() => app.Text("labelInfo", panel2) == "設備２の通信が切断されました。");
                App.WaitFor(() => !app.Ui(() => ch2.Visible));
                // The pause gives any further retry time to raise a second dialog; none may
                // appear, and the channel must have let go of its device.
                Thread.Sleep(1500);
                Assert.Null(app.Dialog());
                Assert.Null(app.User(2).DeviceBluetooth);
            }
        }

        [Fact]
        public void SendCmdHexAndReLinkoutConnectWorkWhenCalled()
        {
            using (var app = new App())
            {
                var ch1 = app.Find<BleDevice>("bleDevice1");
                var panel1 = app.Find<PanelSet>("panelSet1");
                string address = app.Linked(panel1);

                // Raw bytes written through sendCMDHex come back as a reading, just like text sent
                // from the panel.
                app.User(1).sendCMDHex(Encoding.UTF8.GetBytes("L=66.6"));
                App.WaitFor(() => app.Text("labelData", ch1) == "\u200266.6");

                App.Gone(address);
                App.WaitFor(() => app.Text("labelInfo", panel1) == "設備１を再接続中。。。");
                // The reconnect handler is called by hand while a reconnect is already running;
                // after the link returns, the 4.5 second wait gives any late failure time to show
                // a dialog.
                app.User(1).ReLinkoutConnect(null, null);
                App.Meter(address, "Meter");
                App.WaitFor(() => app.Ui(() => app.Find<Button>("buttonSend", panel1).Enabled));
                Thread.Sleep(4500);
                Assert.Null(app.Dialog());
                app.Send(panel1, "L=64.0");
                App.WaitFor(() => app.Text("labelData", ch1) == "\u200264.0");
            }
        }
    }
}
