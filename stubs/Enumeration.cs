// Stand-in for the Windows Runtime Bluetooth LE API (Windows.Devices.Enumeration): only the
// members that BLEMeasure calls. A watcher tells of the meters in range (see Radio) as they come,
// go, are renamed or change connection; its events come on the radio's thread.
using System;
using System.Collections.Generic;
using System.Linq;
using Windows.Foundation;

namespace Windows.Devices.Enumeration
{
    public enum DeviceInformationKind
    {
        AssociationEndpoint,
    }

    public sealed class DeviceInformationUpdate
    {
        internal DeviceInformationUpdate(string id, IReadOnlyDictionary<string, object> properties)
        {
            Id = id;
            Properties = properties;
        }

        public string Id { get; }

        public IReadOnlyDictionary<string, object> Properties { get; }
    }

    public sealed class DeviceInformation
    {
        internal const string NameKey = "System.ItemNameDisplay";
        readonly Dictionary<string, object> properties;

        internal DeviceInformation(string id, Dictionary<string, object> properties)
        {
            Id = id;
            this.properties = properties;
        }

        public string Id { get; }

        public string Name
        {
            get { return (string)properties[NameKey]; }
        }

        public IReadOnlyDictionary<string, object> Properties
        {
            get { return properties; }
        }

        /// <summary>
        /// Watches the Bluetooth LE meters; the filter and kind are those of Bluetooth LE, the only
        /// kind of device here.
        /// </summary>
        public static DeviceWatcher CreateWatcher(string aqsFilter, IEnumerable<string> additionalProperties, DeviceInformationKind kind)
        {
            return new DeviceWatcher();
        }

        public void Update(DeviceInformationUpdate updateInfo)
        {
            foreach (var property in updateInfo.Properties)
            {
                properties[property.Key] = property.Value;
            }
        }

        internal static Dictionary<string, object> Describe(string address, string name, bool connected)
        {
            return new Dictionary<string, object>
            {
                { NameKey, name },
                { "System.Devices.Aep.DeviceAddress", address },
                { "System.Devices.Aep.IsConnected", connected },
            };
        }
    }

    public sealed class DeviceWatcher
    {
        // What the last check told, by address: name and connection.
        Dictionary<string, Tuple<string, bool>> told = new Dictionary<string, Tuple<string, bool>>();

        internal DeviceWatcher()
        {
        }

        public event TypedEventHandler<DeviceWatcher, DeviceInformation> Added;

        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Updated;

        public event TypedEventHandler<DeviceWatcher, DeviceInformationUpdate> Removed;

        /// <summary>Added is raised for each meter in range at the radio's next scan.</summary>
        public void Start()
        {
            told.Clear();
            Radio.Watch(this, true);
        }

        public void Stop()
        {
            Radio.Watch(this, false);
        }

        /// <summary>Called by the radio after each scan.</summary>
        internal void Check()
        {
            var now = Radio.Meters().ToDictionary(m => m.Item1, m => Tuple.Create(m.Item2, m.Item3));
            foreach (var meter in now)
            {
                Tuple<string, bool> before;
                var properties = DeviceInformation.Describe(meter.Key, meter.Value.Item1, meter.Value.Item2);
                if (!told.TryGetValue(meter.Key, out before))
                {
                    Added?.Invoke(this, new DeviceInformation(meter.Key, properties));
                }
                else if (!before.Equals(meter.Value))
                {
                    Updated?.Invoke(this, new DeviceInformationUpdate(meter.Key, properties));
                }
            }
            foreach (string gone in told.Keys.Except(now.Keys))
            {
                Removed?.Invoke(this, new DeviceInformationUpdate(gone, new Dictionary<string, object>()));
            }
            told = now;
        }
    }
}
