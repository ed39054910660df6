// Stand-in for the Windows Runtime Bluetooth LE API: the radio behind it.
// The meters in range are the files of the folder named by BLE_DEVICES_DIR (none when it is
// unset): a file's name is the meter's address, its first line the meter's name. The folder is
// read again about every half second; what changed is then told to the open devices and watchers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Windows.Devices.Bluetooth;
using Windows.Devices.Enumeration;

namespace Windows.Devices
{
    internal static class Radio
    {
        static readonly object gate = new object();
        static Dictionary<string, string> inRange = Read();
        static readonly Dictionary<string, string> known = new Dictionary<string, string>(inRange);
        static readonly List<BluetoothLEDevice> openDevices = new List<BluetoothLEDevice>();
        static readonly List<DeviceWatcher> watchers = new List<DeviceWatcher>();

        static Radio()
        {
            new Thread(() =>
            {
                while (true)
                {
                    Thread.Sleep(500);
                    Scan();
                }
            }) { IsBackground = true, Name = "Radio" }.Start();
        }

        static Dictionary<string, string> Read()
        {
            var meters = new Dictionary<string, string>();
            string dir = Environment.GetEnvironmentVariable("BLE_DEVICES_DIR");
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return meters;
            }
            foreach (string file in Directory.GetFiles(dir))
            {
                try
                {
                    meters[Path.GetFileName(file)] = File.ReadLines(file).FirstOrDefault() ?? "";
                }
                catch (IOException)
                {
                    // A file being written is read at the next scan.
                }
            }
            return meters;
        }

        static void Scan()
        {
            Dictionary<string, string> now = Read();
            lock (gate)
            {
                inRange = now;
                foreach (var meter in now)
                {
                    known[meter.Key] = meter.Value;
                }
            }
            foreach (BluetoothLEDevice device in Copy(openDevices))
            {
                device.Check();
            }
            foreach (DeviceWatcher watcher in Copy(watchers))
            {
                watcher.Check();
            }
        }

        static List<T> Copy<T>(List<T> list)
        {
            lock (gate)
            {
                return new List<T>(list);
            }
        }

        /// <summary>The name of a meter ever seen, or null for an address never seen.</summary>
        internal static string KnownName(string address)
        {
            lock (gate)
            {
                string name;
                return address != null && known.TryGetValue(address, out name) ? name : null;
            }
        }

        internal static bool InRange(string address)
        {
            lock (gate)
            {
                return inRange.ContainsKey(address);
            }
        }

        /// <summary>The meters in range: address, name and whether an open device links it.</summary>
        internal static List<Tuple<string, string, bool>> Meters()
        {
            lock (gate)
            {
                return inRange.Select(m => Tuple.Create(m.Key, m.Value,
                    openDevices.Any(d => d.Address == m.Key && d.ConnectionStatus == BluetoothConnectionStatus.Connected))).ToList();
            }
        }

        internal static void Open(BluetoothLEDevice device)
        {
            lock (gate) openDevices.Add(device);
        }

        internal static void Close(BluetoothLEDevice device)
        {
            lock (gate) openDevices.Remove(device);
        }

        internal static void Watch(DeviceWatcher watcher, bool on)
        {
            lock (gate)
            {
                watchers.Remove(watcher);
                if (on) watchers.Add(watcher);
            }
        }
    }
}
