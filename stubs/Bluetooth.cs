// Stand-in for the Windows Runtime Bluetooth LE API (Windows.Devices.Bluetooth): only the members
// that BLEMeasure calls. A device object links its meter while the meter is in range (see Radio).
using System;
using System.Threading.Tasks;
using Windows.Devices.Bluetooth.GenericAttributeProfile;
using Windows.Foundation;

namespace Windows.Devices.Bluetooth
{
    public enum BluetoothConnectionStatus
    {
        Disconnected,
        Connected,
    }

    public enum BluetoothCacheMode
    {
        Cached,
        Uncached,
    }

    public sealed class BluetoothLEDevice : IDisposable
    {
        readonly object gate = new object();
        readonly GattDeviceService service;
        string name;
        bool disposed;

        BluetoothLEDevice(string address, string name)
        {
            Address = address;
            this.name = name;
            service = new GattDeviceService(this);
        }

        internal string Address { get; }

        public string Name
        {
            get { lock (gate) return name; }
        }

        public BluetoothConnectionStatus ConnectionStatus { get; private set; }

        public event TypedEventHandler<BluetoothLEDevice, object> ConnectionStatusChanged;

        public event TypedEventHandler<BluetoothLEDevice, object> NameChanged;

        /// <summary>
        /// Null for a null id or one never seen; else an open device, linked at once when its
        /// meter is in range.
        /// </summary>
        public static Task<BluetoothLEDevice> FromIdAsync(string deviceId)
        {
            string name = Radio.KnownName(deviceId);
            if (name == null)
            {
                return Task.FromResult<BluetoothLEDevice>(null);
            }
            var device = new BluetoothLEDevice(deviceId, name);
            device.ConnectionStatus = Radio.InRange(deviceId) ? BluetoothConnectionStatus.Connected : BluetoothConnectionStatus.Disconnected;
            Radio.Open(device);
            return Task.FromResult(device);
        }

        /// <summary>
        /// Asks the meter for its services: in range it links and answers with its one service,
        /// else Unreachable.
        /// </summary>
        public async Task<GattDeviceServicesResult> GetGattServicesAsync(BluetoothCacheMode cacheMode)
        {
            await Task.Delay(100);
            if (!Radio.InRange(Address))
            {
                return new GattDeviceServicesResult(GattCommunicationStatus.Unreachable, new GattDeviceService[0]);
            }
            SetStatus(BluetoothConnectionStatus.Connected);
            return new GattDeviceServicesResult(GattCommunicationStatus.Success, new[] { service });
        }

        internal bool IsLinked
        {
            get { return ConnectionStatus == BluetoothConnectionStatus.Connected && Radio.InRange(Address); }
        }

        /// <summary>Called by the radio after each scan: a drop and a new name are raised.</summary>
        internal void Check()
        {
            if (!Radio.InRange(Address))
            {
                SetStatus(BluetoothConnectionStatus.Disconnected);
                return;
            }
            string now = Radio.KnownName(Address);
            bool renamed;
            lock (gate)
            {
                renamed = !disposed && now != name;
                name = now;
            }
            if (renamed)
            {
                NameChanged?.Invoke(this, null);
            }
        }

        void SetStatus(BluetoothConnectionStatus status)
        {
            lock (gate)
            {
                if (disposed || ConnectionStatus == status)
                {
                    return;
                }
                ConnectionStatus = status;
            }
            ConnectionStatusChanged?.Invoke(this, null);
        }

        /// <summary>Closes the link; no events after it.</summary>
        public void Dispose()
        {
            lock (gate)
            {
                disposed = true;
                ConnectionStatus = BluetoothConnectionStatus.Disconnected;
            }
            Radio.Close(this);
        }
    }
}
