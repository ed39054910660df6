/*
 * Wraps one Windows device-enumeration entry so it can be shown as a line in the device list. The
 * constructor reads the name, the upper-cased device address and the connected flag from the
 * entry. An empty name becomes "N/A". ToString joins these values into the text the list displays.
 * The Name and IsConnected setters and RefreshInfo update the stored values, then raise
 * PropertyChanged on the form's UI thread through Invoke, so the form must already have a window
 * handle. Two wrappers are equal through IEquatable when their device Ids match.
 */
using System;

namespace BLEMeasure
{
    /// <summary>
    /// LISTVIEWにバインディングするデータ
    /// </summary>
    class DeviceBluetooth : System.ComponentModel.INotifyPropertyChanged, IEquatable<DeviceBluetooth>
    {
        /// <summary>
        /// Used only to marshal PropertyChanged onto the UI thread.
        /// </summary>
        Form1 form;
        private string name;
        private string macId;
        private bool isConnected;
        private Windows.Devices.Enumeration.DeviceInformation deviceInfo;

        public DeviceBluetooth(Windows.Devices.Enumeration.DeviceInformation deviceInfo, Form1 Form)
        {
            form = Form;
            this.name = deviceInfo.Name == "" ? "N/A" : deviceInfo.Name;
            // The address is upper-cased, so "aa:bb" is stored as "AA:BB".
            this.macId = deviceInfo.Properties["System.Devices.Aep.DeviceAddress"].ToString().ToUpper();
            this.deviceInfo = deviceInfo;
            // The cast needs this property to hold a boolean value.
            this.isConnected =  (bool)DeviceInfo.Properties["System.Devices.Aep.IsConnected"];
        }

        //一覧の表示内容
        public override string ToString()
        {
            // The constructor never stores null, but the Name setter accepts it, so null is
            // checked here too.
            return this.macId + "     " + (this.name == null ? "N/A" : this.name ) + "             " + (this.isConnected ? "接続OK" : "未接続");
        }

        /// <summary>値更新</summary>
        public void RefreshInfo()
        {
            // Rereads the stored DeviceInformation object, so the values change only if that
            // object has been updated.
            this.name = this.deviceInfo.Name == "" ? "N/A" : this.deviceInfo.Name;
            this.isConnected = (bool)this.DeviceInfo.Properties["System.Devices.Aep.IsConnected"];
            form.Invoke((Action)(() =>
            {
                // nameof(this.ToString) is the string "ToString". Invoke blocks the caller until
                // the UI thread has raised the event.
                this.OnPropertyChanged(nameof(this.ToString));
            }));
        }

        /// <summary>デバイス情報</summary>
        public Windows.Devices.Enumeration.DeviceInformation DeviceInfo
        {
            get { return this.deviceInfo; }
        }

        //名前
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.form.Invoke((Action)(() =>
                {
                    this.OnPropertyChanged(nameof(this.ToString));
                }));
            }
        }

        //接続状態
        public bool IsConnected
        {
            get { return this.isConnected; }
            set
            {
                this.isConnected = value;
                form.Invoke((Action)(() =>
                {
                    this.OnPropertyChanged(nameof(this.ToString));
                }));
            }
        }

        /// <summary>値更新</summary>
        /// <param name="propertyName">変更されたプロパティプロパティ名</param>
        protected internal virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers this does nothing.
            this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged メンバー

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        #endregion

        /// <summary>
        /// 同じ値か比較する
        /// </summary>
        /// <param name="other">比較対象</param>
        /// <returns>Trueは同じ内容</returns>
        bool IEquatable<DeviceBluetooth>.Equals(DeviceBluetooth other)
        {
            if (other is null)
                return false;

            //参照型では、ID比較
            if (this.deviceInfo.Id == other.deviceInfo.Id)
                return true;

            return false;
        }
    }
}
