// Stand-in for the Windows Runtime Bluetooth LE API (Windows.Devices.Bluetooth.GenericAttributeProfile):
// only the members that BLEMeasure calls. The meter is a loopback: each value written to its
// input comes back unchanged from its output once notifications are on.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Devices.Bluetooth.GenericAttributeProfile
{
    /// <summary>
    /// The members are kept at their Windows Runtime values, but unlike the Windows Runtime enum
    /// this one has no AccessDenied. Every call in these types completes at once through
    /// Task.FromResult.
    /// </summary>
    public enum GattCommunicationStatus
    {
        Success,
        Unreachable,
        ProtocolError,
    }

    /// <summary>
    /// Only three flags of the Windows Runtime enum are kept. Read, Write, Indicate and the rest
    /// are left out.
    /// </summary>
    [Flags]
    public enum GattCharacteristicProperties
    {
        None = 0,
        WriteWithoutResponse = 4,
        Notify = 16,
    }

    public enum GattWriteOption
    {
        WriteWithResponse,
        WriteWithoutResponse,
    }

    public enum GattClientCharacteristicConfigurationDescriptorValue
    {
        None,
        Notify,
    }

    public sealed class GattDeviceServicesResult
    {
        internal GattDeviceServicesResult(GattCommunicationStatus status, IReadOnlyList<GattDeviceService> services)
        {
            Status = status;
            Services = services;
        }

        public GattCommunicationStatus Status { get; }

        public IReadOnlyList<GattDeviceService> Services { get; }
    }

    public sealed class GattCharacteristicsResult
    {
        internal GattCharacteristicsResult(IReadOnlyList<GattCharacteristic> characteristics)
        {
            Characteristics = characteristics;
        }

        public IReadOnlyList<GattCharacteristic> Characteristics { get; }
    }

    public sealed class GattDeviceService : IDisposable
    {
        readonly GattCharacteristic input;
        readonly GattCharacteristic output;

        internal GattDeviceService(BluetoothLEDevice device)
        {
            output = new GattCharacteristic(this, GattCharacteristicProperties.Notify, null);
            input = new GattCharacteristic(this, GattCharacteristicProperties.WriteWithoutResponse, output);
            Device = device;
        }

        internal BluetoothLEDevice Device { get; }

        internal bool Closed { get; private set; }

        /// <summary>
        /// Returns a Task whose result has no Status. The Windows Runtime returns an
        /// IAsyncOperation whose result carries a Status.
        /// </summary>
        public Task<GattCharacteristicsResult> GetCharacteristicsAsync()
        {
            return Task.FromResult(new GattCharacteristicsResult(new[] { input, output }));
        }

        public void Dispose()
        {
            Closed = true;
        }
    }

    public sealed class GattValueChangedEventArgs
    {
        internal GattValueChangedEventArgs(IBuffer value)
        {
            CharacteristicValue = value;
        }

        public IBuffer CharacteristicValue { get; }
    }

    public sealed class GattCharacteristic
    {
        readonly GattDeviceService service;
        readonly GattCharacteristic loopback;
        bool notifying;

        internal GattCharacteristic(GattDeviceService service, GattCharacteristicProperties properties, GattCharacteristic loopback)
        {
            this.service = service;
            this.loopback = loopback;
            CharacteristicProperties = properties;
        }

        public GattCharacteristicProperties CharacteristicProperties { get; }

        public event TypedEventHandler<GattCharacteristic, GattValueChangedEventArgs> ValueChanged;

        bool Reachable
        {
            get { return !service.Closed && service.Device.IsLinked; }
        }

        public Task<GattCommunicationStatus> WriteClientCharacteristicConfigurationDescriptorAsync(GattClientCharacteristicConfigurationDescriptorValue clientCharacteristicConfigurationDescriptorValue)
        {
            if (!Reachable)
            {
                return Task.FromResult(GattCommunicationStatus.Unreachable);
            }
            notifying = clientCharacteristicConfigurationDescriptorValue == GattClientCharacteristicConfigurationDescriptorValue.Notify;
            return Task.FromResult(GattCommunicationStatus.Success);
        }

        /// <summary>A value written to the input comes back from the output.</summary>
        public Task<GattCommunicationStatus> WriteValueAsync(IBuffer value, GattWriteOption writeOption)
        {
            // writeOption is ignored here. The Windows Runtime sends the write with or without a
            // response according to it.
            if (!Reachable)
            {
                return Task.FromResult(GattCommunicationStatus.Unreachable);
            }
            if (loopback != null && loopback.notifying)
            {
                loopback.ValueChanged?.Invoke(loopback, new GattValueChangedEventArgs(value));
            }
            return Task.FromResult(GattCommunicationStatus.Success);
        }
    }
}
