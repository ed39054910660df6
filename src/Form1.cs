using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Windows.Devices.Enumeration;

namespace BLEMeasure
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// デバイス一覧（DeviceBluetoothのPropertyChangedで表示更新）
        /// </summary>
        private BindingList<DeviceBluetooth> deviceList = new BindingList<DeviceBluetooth>();

        /// <summary>
        /// Ch1、Ch2の接続
        /// </summary>
        private BluetoothDeviceUser[] users = new BluetoothDeviceUser[2];

        private DeviceWatcher deviceWatcher;

        public Form1()
        {
            InitializeComponent();
            ErrMessage.SetForm(this);
            listBoxDevice.DataSource = deviceList;
            // 項目の変更で行を描き直す（Monoでは自動で再描画されない）
            deviceList.ListChanged += (sender, e) => listBoxDevice.Invalidate();
            bleDevice1.CH = "Ch1\r\n";
            bleDevice2.CH = "Ch2\r\n";
            panelSet1.InfoInit = "設備１";
            panelSet2.InfoInit = "設備２";

            // 画面に合わせたレイアウト
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            foreach (BleDevice bleDevice in new[] { bleDevice1, bleDevice2 })
            {
                if (screen.Height >= 1200)
                {
                    bleDevice.x1200Set();
                }
                else if (screen.Width * 3 == screen.Height * 4)
                {
                    bleDevice.x43Set();
                }
                else
                {
                    bleDevice.x720Set();
                }
            }
            bleDevice2.Top = bleDevice1.Bottom;
            flowLayoutPanelSetting.Left = bleDevice1.Right;
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            deviceWatcher = DeviceInformation.CreateWatcher(
                "(System.Devices.Aep.ProtocolId:=\"{bb7bb05e-5972-42b5-94fc-76eaa7084d49}\")",
                new string[] { "System.Devices.Aep.DeviceAddress", "System.Devices.Aep.IsConnected" },
                DeviceInformationKind.AssociationEndpoint);
            deviceWatcher.Added += DeviceWatcher_Added;
            deviceWatcher.Updated += DeviceWatcher_Updated;
            deviceWatcher.Removed += DeviceWatcher_Removed;
            deviceWatcher.Start();
        }

        private void DeviceWatcher_Added(DeviceWatcher sender, DeviceInformation args)
        {
            this.Invoke((Action)(() =>
            {
                var device = new DeviceBluetooth(args, this);
                if (!deviceList.Contains(device))
                {
                    deviceList.Add(device);
                }
            }));
        }

        private void DeviceWatcher_Updated(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            this.Invoke((Action)(() =>
            {
                var device = deviceList.FirstOrDefault(d => d.DeviceInfo.Id == args.Id);
                if (device != null)
                {
                    device.DeviceInfo.Update(args);
                    device.RefreshInfo();
                }
            }));
        }

        private void DeviceWatcher_Removed(DeviceWatcher sender, DeviceInformationUpdate args)
        {
            this.Invoke((Action)(() =>
            {
                var device = deviceList.FirstOrDefault(d => d.DeviceInfo.Id == args.Id);
                if (device != null)
                {
                    deviceList.Remove(device);
                }
            }));
        }

        /// <summary>
        /// 選択したデバイスを空いているチャンネルに接続
        /// </summary>
        private async void buttonConnect_Click(object sender, EventArgs e)
        {
            var device = listBoxDevice.SelectedItem as DeviceBluetooth;
            if (device == null)
            {
                MessageShow("デバイスが選択されていません。");
                return;
            }

            int ch = Array.FindIndex(users, user => user == null || user.DeviceBluetooth == null);
            if (ch < 0)
            {
                MessageShow("空いているチャンネルがありません。");
                return;
            }

            BleDevice bleDevice = ch == 0 ? bleDevice1 : bleDevice2;
            PanelSet panelSet = ch == 0 ? panelSet1 : panelSet2;
            var bluetoothDeviceUser = new BluetoothDeviceUser(this) { bleCnt = ch + 1 };
            users[ch] = bluetoothDeviceUser;
            if (bluetoothDeviceUser.bleCnt == 2)
            {
                Equip2Connect(true);
            }

            if (await bluetoothDeviceUser.ConnectToSelectedDevice(device))
            {
                bleDevice.bleName = panelSet.InfoInit;
                bluetoothDeviceUser.PanelBinding(bleDevice, panelSet);
            }
            else
            {
                users[ch] = null;
                MessageShow(panelSet.InfoInit + "接続に失敗しました。");
                if (bluetoothDeviceUser.bleCnt == 2)
                {
                    Equip2Connect(false);
                }
            }
        }

        private void numericUpDownAlarm_ValueChanged(object sender, EventArgs e)
        {
            bleDevice1.setAlarm((float)numericUpDownAlarm.Value);
            bleDevice2.setAlarm((float)numericUpDownAlarm.Value);
        }

        /// <summary>
        /// Ch2の表示切替（ワーカースレッドからも呼ばれる）
        /// </summary>
        public void Equip2Connect(bool isConnect)
        {
            this.Invoke((Action)(() => bleDevice2.Visible = isConnect));
        }

        public void MessageShow(string message)
        {
            new ErrMessage().Show(message);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            deviceWatcher?.Stop();
            foreach (var user in users.Where(user => user != null))
            {
                user.isAlive = false;
            }
        }
    }
}
