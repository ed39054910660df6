/*
 * Starts the WinForms application and defines BluetoothDeviceUser, which drives one BLE link. It
 * creates a BluetoothLEDevice from a device id and polls for its GATT services for about three
 * seconds. It then takes the first service that has both a write-without-response and a notify
 * characteristic, and subscribes to notifications. Each notification goes to the panel as raw
 * text, and any "digits.digit" reading goes to BleDevice padded to five characters. Drops and
 * reconnects of the link start BackgroundWorker retries, guarded by islinking and isAlive.
 * StateChanged pushes the link state to PanelSet, BleDevice and the DeviceBluetooth list entry.
 * PanelBinding must run after the first successful connect. ErrMessage sizes a label to the
 * message and shows it as a modal dialog centred on the form.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using System.Windows.Forms;
using Windows.Devices.Bluetooth;

namespace BLEMeasure
{
    static class Program
    {
        /// <summary>
        /// WinForms needs a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // Blocks until the main form closes.
            Application.Run(new Form1());
        }
    }

    internal partial class BluetoothDeviceUser
    {
        /// <summary>
        /// Replaced on every connect or reconnect. ReleaseDevice disposes the previous object
        /// first.
        /// </summary>
        public BluetoothLEDevice bluetoothDevice = null;
        private string deviceID;

        private string name;
        private string mac;
        /// <summary>
        /// StateChanged notifies the form through Equip2Connect only when this is 2.
        /// </summary>
        public int bleCnt = 0;      //1:接続一台目、2:接続二台目

        Windows.Devices.Bluetooth.GenericAttributeProfile.GattDeviceService service;
        /// <summary>
        /// Index 0 holds the write characteristic and index 1 the notify characteristic, both
        /// filled by LinkGatt. ReleaseDevice does not clear them, so they keep the last values
        /// until LinkGatt overwrites them.
        /// </summary>
        Windows.Devices.Bluetooth.GenericAttributeProfile.GattCharacteristic[] arrayGatt = new Windows.Devices.Bluetooth.GenericAttributeProfile.GattCharacteristic[2];

        DeviceBluetooth deviceBluetooth;

        BleDevice bleDevice;
        PanelSet panelSet;

        /// <summary>
        /// Cleared by DisConnect. After that, connect polling loops stop at their next pass and
        /// failure dialogs are no longer shown.
        /// </summary>
        public bool isAlive = true;

        Form1 form;

        /// <summary>
        /// True while a connect attempt runs. ReconnectOnConnected and ReconnectAfterDrop return at
        /// once while it is set, so a link event raised during the attempt starts no second attempt.
        /// </summary>
        bool islinking = false;

        public BluetoothDeviceUser(Form1 Form)
        {
            form = Form;
        }

        public string DeviceID
        {
            get { return deviceID; }
        }

        private void MessageShow(String Message)
        {
            form.MessageShow(Message);
        }

        public DeviceBluetooth DeviceBluetooth
        {
            get { return deviceBluetooth; }
        }

        /// <summary>
        /// 親とバインディング
        /// </summary>
        /// <param name="bleDeviceBinding"></param>
        public void PanelBinding(BleDevice bleDeviceBinding, PanelSet panelSetBinding)
        {
            bleDevice = bleDeviceBinding;
            panelSet = panelSetBinding;
            // DisConnect removes both of these handlers again.
            panelSet.SendCMD += new sendCmd(sendCMD);
            panelSet.EquipClose += new EventHandler(DisConnect);
            panelSet.Clear();

            // Shows the MAC and name on the panel and marks the list entry connected.
            StateChanged(BlueState.isLinked, null);
        }

        /// <summary>
        /// 選択したBLEデバイスとの接続
        /// </summary>
        /// <param name="devBle">デバイス</param>
        /// <returns>接続結果OK：true</returns>
        public async Task<bool> ConnectToSelectedDevice(DeviceBluetooth devBle)
        {
            deviceBluetooth = devBle;
            // Read the same way DeviceBluetooth reads the address, upper-cased.
            mac = devBle.DeviceInfo.Properties["System.Devices.Aep.DeviceAddress"].ToString().ToUpper();
            string DeviceId = devBle.DeviceInfo.Id;

            if (!await BluetoothConnect(DeviceId))
            {
                return false;
            }
            // deviceID is stored only after success. After a failed first attempt DeviceID stays
            // null; ReconnectAfterDrop runs only once a panel is bound, so it never passes that null
            // on.
            deviceID = DeviceId;

            return true;
        }

        async Task<bool> BluetoothConnect(string DeviceId)
        {
            // Set before the first await, so a status event raised during the attempt finds it
            // already set.
            islinking = true;
            // Null means no device could be obtained for this id.
            this.bluetoothDevice = await BluetoothLEDevice.FromIdAsync(DeviceId);

            if (this.bluetoothDevice == null)
            {
                islinking = false;
                return false;
            }

            name = this.bluetoothDevice.Name;

            //通信変更イベント登録
            this.bluetoothDevice.ConnectionStatusChanged += this.BluetoothLEDevice_ConnectionStatusChanged;
            this.bluetoothDevice.NameChanged += this.BluetoothLEDevice_NameChanged;

            //接続を試みる（３秒以内に応答がなければ「一応」タイムアウトかと思う）
            if (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected)
            {
                DateTime start = DateTime.Now;

                // There is no delay between passes, so the pace is set by how long each uncached
                // service request takes. The time limit is checked only at the start of a pass: a
                // request that begins at 2.9 s and succeeds at 4 s still links.
                while (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected && isAlive)
                {
                    if (DateTime.Now - start >= TimeSpan.FromSeconds(3))
                    {
                        break;
                    }
                    try
                    {
                        var result = await this.bluetoothDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached);
                        
                        if (result.Status == Windows.Devices.Bluetooth.GenericAttributeProfile.GattCommunicationStatus.Success) 
                        { 
                            await LinkGatt(result);
                            // At the first connect no panel is bound yet; PanelBinding reports it.
                            if (bleDevice != null)
                            {
                                this.StateChanged(BlueState.isLinked, null);
                            }
                            islinking = false;
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception ends the attempt with false, with no dialog and no
                        // DisConnect.
                        islinking = false;
                        return false;
                    }
                }

                // If the loop ended because the status became Connected without a successful
                // service query, this check fails and false is returned silently.
                if (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected)
                {
                    // The loop may have ended because isAlive was cleared, and then no failure
                    // dialog is shown. With no panel bound yet, the caller reports the failure.
                    if (isAlive && panelSet != null)
                    {
                        MessageShow(panelSet.InfoInit + "接続に失敗しました。");
                        DisConnect(this, null);
                    }
                }
                islinking = false;
                return false;
            }

            // The status of this single query is not examined. True is returned whatever LinkGatt
            // found.
            await LinkGatt(await this.bluetoothDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached));
            islinking = false;
            return true;
        }

        private void Characteristic_ValueChanged(Windows.Devices.Bluetooth.GenericAttributeProfile.GattCharacteristic sender, Windows.Devices.Bluetooth.GenericAttributeProfile.GattValueChangedEventArgs args)
        {
            byte[] b;
            // b is checked for null before it is used below.
            Windows.Security.Cryptography.CryptographicBuffer.CopyToByteArray(args.CharacteristicValue, out b);

            // Finds the first match anywhere in the text, e.g. "T=12.3C" gives "12.3".
            string pattern = "([0-9]{1,3}\\.[0-9])"; //例 12.3
            System.Text.RegularExpressions.Match result = System.Text.RegularExpressions.Regex.Match(System.Text.Encoding.Default.GetString(b ?? new byte[0]), pattern);

            if (panelSet != null && b != null)
            {
                // The panel gets the whole decoded text, even when no reading matches.
                panelSet.DataRecv(System.Text.Encoding.Default.GetString(b));
            }

            if (result.Success)
            {
                string msg = result.Value;

                // Pads the reading to five characters, the width of the "---.-" placeholder: "1.5"
                // becomes "  1.5", "12.3" becomes " 12.3", and "123.4" stays as it is.
                if (msg.Length == 3) 
                { 
                    msg = "  " + msg;
                }
                else if(msg.Length == 4)
                {
                    msg = " " + msg;
                }

                if (bleDevice != null)
                {
                    bleDevice.recvResult(msg);
                }
            }
        }

        /// <summary>
        /// BG処理（接続断・再接続）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public async void ReconnectAfterDrop(object sender, EventArgs e)
        {
            // The worker's DoWork returns at the first await of this async void handler, so the
            // rest continues outside the worker. Nothing runs while an attempt is in progress or
            // before a panel is bound.
            if (islinking || bleDevice == null)
            {
                return;
            }

            if (await BluetoothReConnect(DeviceID))
            {
                this.StateChanged(BlueState.isLinked, null);
            }
        }

        public async void ReLinkoutConnect(object sender, DoWorkEventArgs e)
        {
            if (!isAlive)
            {
                return;
            }

            // The one-second pause comes before the three-second polling window, so a failure is
            // reported after about four seconds at the earliest.
            await Task.Delay(1000);

            DateTime start = DateTime.Now;

            // Polls the existing device object without recreating it or calling LinkGatt again.
            while(bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected && isAlive)
            { 
                if (DateTime.Now - start >= TimeSpan.FromSeconds(3))
                {
                    break;
                }
                try
                {
                    var result = await this.bluetoothDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached);

                    if (result.Status == Windows.Devices.Bluetooth.GenericAttributeProfile.GattCommunicationStatus.Success)
                    {
                        this.StateChanged(BlueState.isLinked, null);
                        return;
                    }
                }
                catch (Exception)
                {
                    // Unlike BluetoothConnect, an exception leads on to the status check, so the
                    // failure dialog can follow.
                    break;
                }
            }

            if (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected)
            {
                if(isAlive)
                {
                    MessageShow(panelSet.InfoInit + "接続に失敗しました。");
                    DisConnect(this, null);
                }
            }
        }

        public async void ReconnectOnConnected(object sender, DoWorkEventArgs e)
        {
            if (islinking)
            { 
                return;
            }

            // Even when the link has come back, BluetoothReConnect replaces the device object and
            // links GATT again on the new one.
            if (await BluetoothReConnect(DeviceID))
            {
                this.StateChanged(BlueState.isLinked, null);
            }
        }

        /// <summary>
        /// Lets go of the dropped BluetoothLEDevice, creates a fresh one from the id and subscribes
        /// the handlers on that new object. Success and failure report the same way as in
        /// BluetoothConnect.
        /// </summary>
        public async Task<bool> BluetoothReConnect(string DeviceId)
        {
            islinking = true;
            // The old object's handlers are removed before it is replaced, so its events no longer
            // reach this instance.
            ReleaseDevice();
            this.bluetoothDevice = await BluetoothLEDevice.FromIdAsync(DeviceId);

            if (this.bluetoothDevice == null)
            {
                islinking = false;
                return false;
            }

            name = this.bluetoothDevice.Name; 

            //通信変更イベント登録
            this.bluetoothDevice.ConnectionStatusChanged += this.BluetoothLEDevice_ConnectionStatusChanged;
            this.bluetoothDevice.NameChanged += this.BluetoothLEDevice_NameChanged;

            //接続を試みる（３秒以内に応答がなければ「一応」タイムアウトかと思う）
            if (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected)
            {
                DateTime start = DateTime.Now;

                // Unlike the loop in BluetoothConnect, this one does not check isAlive. It ends
                // only on the connected status or after the time limit.
                while (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected)
                {
                    if (DateTime.Now - start >= TimeSpan.FromSeconds(3))
                    {
                        break;
                    }
                    try
                    {
                        var result = await this.bluetoothDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached);

                        if (result.Status == Windows.Devices.Bluetooth.GenericAttributeProfile.GattCommunicationStatus.Success)
                        {
                            await LinkGatt(result);
                            this.StateChanged(BlueState.isLinked, null);
                            islinking = false;
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                        // An exception leads on to the status check, so a dialog and DisConnect
                        // can follow.
                        break;
                    }
                }

                if (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected)
                {
                    if (isAlive)
                    {
                        MessageShow(panelSet.InfoInit + "接続に失敗しました。");
                        DisConnect(this, null);
                    }
                }
                islinking = false;
                return false;
            }
            await LinkGatt(await this.bluetoothDevice.GetGattServicesAsync(BluetoothCacheMode.Uncached));
            islinking = false;
            return true;
        }

        /// <summary>
        /// 接続したデバイスのGATT（取得済みのサービス一覧から）：書き込みをarrayGatt[0]、通知をarrayGatt[1]へ、通知を受信開始
        /// </summary>
        async Task LinkGatt(Windows.Devices.Bluetooth.GenericAttributeProfile.GattDeviceServicesResult result)
        {
            // Services are checked in the order they are returned, and the first one with both
            // kinds of characteristic wins. If none has both, arrayGatt and service keep their
            // earlier values.
            foreach (var gattService in result.Services)
            {
                var characteristics = (await gattService.GetCharacteristicsAsync()).Characteristics;
                // If one characteristic has both flags, it can end up as both write and notify.
                var write = characteristics.FirstOrDefault(c => c.CharacteristicProperties.HasFlag(Windows.Devices.Bluetooth.GenericAttributeProfile.GattCharacteristicProperties.WriteWithoutResponse));
                var notify = characteristics.FirstOrDefault(c => c.CharacteristicProperties.HasFlag(Windows.Devices.Bluetooth.GenericAttributeProfile.GattCharacteristicProperties.Notify));
                if (write != null && notify != null)
                {
                    service = gattService;
                    arrayGatt[0] = write;
                    arrayGatt[1] = notify;
                    // The handler is attached before the descriptor write, so notifications sent
                    // right after the device starts are already handled.
                    notify.ValueChanged += Characteristic_ValueChanged;
                    // Writing Notify into the client characteristic configuration descriptor asks
                    // the device to start sending notifications.
                    await notify.WriteClientCharacteristicConfigurationDescriptorAsync(Windows.Devices.Bluetooth.GenericAttributeProfile.GattClientCharacteristicConfigurationDescriptorValue.Notify);
                    return;
                }
            }
        }

        /// <summary>
        /// 切断：接続ループを止め、イベントを外してリンクを閉じる
        /// </summary>
        public void DisConnect(object sender, EventArgs e)
        {
            // Cleared first, so any polling loop that checks isAlive stops at its next pass.
            isAlive = false;
            panelSet.SendCMD -= sendCMD;
            panelSet.EquipClose -= DisConnect;
            ReleaseDevice();

            // Must run before deviceBluetooth is used again: the isClose case sets it to null.
            StateChanged(BlueState.isClose, null);
        }

        /// <summary>
        /// デバイスのイベントと通知を外し、サービスとデバイスを閉じる
        /// </summary>
        void ReleaseDevice()
        {
            // The field still refers to the disposed device until the next FromIdAsync replaces
            // it.
            this.bluetoothDevice.ConnectionStatusChanged -= this.BluetoothLEDevice_ConnectionStatusChanged;
            this.bluetoothDevice.NameChanged -= this.BluetoothLEDevice_NameChanged;
            if (arrayGatt[1] != null)
            {
                arrayGatt[1].ValueChanged -= Characteristic_ValueChanged;
            }
            // service is set only by LinkGatt, hence the null-conditional.
            service?.Dispose();
            this.bluetoothDevice.Dispose();
        }

        /// <summary>
        /// A null or empty cmd writes nothing and returns true. Any status other than Success, or
        /// an exception, returns false.
        /// </summary>
        public async Task<bool> sendCMD(string cmd)
        {
            // IsBind becomes true only in the linked state and false on reconnecting or closing,
            // so writes are refused between those states.
            if (bleDevice == null || !bleDevice.IsBind)
            { 
                return false;
            }

            if (!string.IsNullOrEmpty(cmd))
            {
                // Encoded as UTF-8 with nothing appended; "AB" is sent as two bytes.
                Windows.Storage.Streams.IBuffer buffer = Windows.Security.Cryptography.CryptographicBuffer.ConvertStringToBinary(cmd, Windows.Security.Cryptography.BinaryStringEncoding.Utf8);
                try
                {
                    //書き込み
                    var res = await arrayGatt[0].WriteValueAsync(buffer, Windows.Devices.Bluetooth.GenericAttributeProfile.GattWriteOption.WriteWithoutResponse);
                    if (res != Windows.Devices.Bluetooth.GenericAttributeProfile.GattCommunicationStatus.Success)
                    {
                        return false;
                    }
                }
                catch (Exception)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns nothing to the caller. Exceptions and a non-success write status are both
        /// ignored, and an empty array writes nothing.
        /// </summary>
        public async void sendCMDHex(byte[] data)
        {
            if (bleDevice == null || !bleDevice.IsBind)
            {
                return;
            }

            if (data.Length > 0)
            {
                var bf = data.AsBuffer();

                try
                {
                    //書き込み
                    await arrayGatt[0].WriteValueAsync(bf, Windows.Devices.Bluetooth.GenericAttributeProfile.GattWriteOption.WriteWithoutResponse);
                }
                catch (Exception)
                {
                    return;
                }
            }
        }


        //接続断
        private void BluetoothLEDevice_ConnectionStatusChanged(BluetoothLEDevice sender, object args)
        {
            // Null when the last FromIdAsync found no device.
            if (this.bluetoothDevice == null)
            {
                return;
            }

            // A link that is not Connected switches the panel to reconnecting and retries on a
            // worker (ReconnectAfterDrop), both only once it is bound. A return to Connected runs
            // ReconnectOnConnected only when a panel is bound.
            if (this.bluetoothDevice.ConnectionStatus != BluetoothConnectionStatus.Connected)
            {
                if(bleDevice!=null)
                {
                    this.StateChanged(BlueState.isReconnect, null);
                }

                // Started even before a panel is bound. ReconnectAfterDrop then returns at once
                // because bleDevice is null.
                BackgroundWorker bw = new BackgroundWorker();

                bw.DoWork += new DoWorkEventHandler(ReconnectAfterDrop);

                bw.RunWorkerAsync();
            }
            else
            {
                //再接続
                if (bleDevice != null)
                {
                    BackgroundWorker bw = new BackgroundWorker();

                    bw.DoWork += new DoWorkEventHandler(ReconnectOnConnected);

                    bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Subscribed and removed together with the status handler. It does nothing, so name
        /// changes after connecting are not shown.
        /// </summary>
        private void BluetoothLEDevice_NameChanged(BluetoothLEDevice sender, object args)
        {
        }

        //連携状態
        //親に
        private void StateChanged(BlueState blueState, Object info)
        {
            // Every case dereferences panelSet and bleDevice. The linked and close cases also need
            // deviceBluetooth.
            switch (blueState)
            {
                case BlueState.isReconnect: //再接続開始
                    panelSet.Info = "を再接続中。。。";
                    // The five-character placeholder matches the width of the padded readings.
                    bleDevice.recvResult("---.-");
                    bleDevice.IsBind = false;
                    panelSet.IsLink = false;
                    break;

                case BlueState.isLinked:
                    bleDevice.IsBind = true;
                    bleDevice.recvResult("---.-");
                    panelSet.DataRecv("MAC:" + this.mac + "\tName:" + this.name);
                    panelSet.Info = "接続済： " + this.mac + "  " + this.name;
                    // Only the linked and close cases forward the state to the panel. Reconnecting
                    // only changes its text and link flag.
                    panelSet.StateChanged(blueState, info);
                    deviceBluetooth.IsConnected = true;
                    break;

                case BlueState.isClose:
                    panelSet.Info = "の通信が切断されました。";
                    bleDevice.recvResult("---.-");
                    bleDevice.IsBind = false;
                    panelSet.IsLink = false;
                    panelSet.StateChanged(BlueState.isClose, null);
                    deviceBluetooth.IsConnected = false;
                    // The list entry was just marked not connected. This instance no longer refers
                    // to it.
                    deviceBluetooth = null;
                    if (bleCnt == 2)
                    {
                        // Only the second connected device reports the close to the form.
                        form.Equip2Connect(false);
                    }
                    break;
            }
        }
    }

    public partial class ErrMessage : Form
    {
        /// <summary>
        /// Static, so every ErrMessage shares the form set by SetForm.
        /// </summary>
        public static Form1 form;

        public ErrMessage()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        public static void SetForm(Form1 form1)
        {
            form = form1;
        }

        public void Show(String Message)
        {
            // One step per 30 characters, by integer division: a 75-character message gives 2, so
            // a height of 50. Messages under 30 characters keep the designer height.
            int x = Math.Abs(Message.Length / 30);

            if (x != 0)
            {
                labelMessage.Height = x * 25;
            }

            labelMessage.Text = Message;

            // 50 pixels wider than the label, to leave room for the margins.
            this.Width = labelMessage.Width + 50;

            if (form != null)
            {
                // Centres the dialog on the form by subtracting half of the dialog's size from the
                // form's centre.
                Location = new System.Drawing.Point(form.Location.X + form.Size.Width / 2 - this.Width / 2, form.Location.Y + form.Size.Height / 2 - this.Height / 2);
                StartPosition = FormStartPosition.Manual;
                // Invoke runs ShowDialog on the form's UI thread, and the caller waits until the
                // dialog closes.
                form.Invoke((Action)(() => ShowDialog(form)));
            }
            else
            {
                StartPosition = FormStartPosition.CenterScreen;
                // Shown without an owner and centred on the screen.
                ShowDialog();
            }
        }
    }
}
