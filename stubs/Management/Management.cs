// Stand-in for WMI (System.Management; Mono does not implement it): ManagementClass("Win32_Processor"),
// ("Win32_NetworkAdapter") and ("Win32_NetworkAdapterConfiguration") read this machine's processors (/proc/cpuinfo),
// network adapters and their addresses, with the WMI property names the add-in reads.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string path;

        public ManagementClass(string path)
        {
            this.path = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> instances = new List<ManagementObject>();
            switch (path)
            {
                case "Win32_Processor":
                    foreach (string processorId in ProcessorIds())
                    {
                        instances.Add(new ManagementObject(new Dictionary<string, object> { { "ProcessorId", processorId } }));
                    }
                    break;
                case "Win32_NetworkAdapter":
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        byte[] mac = adapter.GetPhysicalAddress().GetAddressBytes();
                        // Only MacAddress is filled in, so reading any other Win32_NetworkAdapter
                        // property throws here, where WMI would return it.
                        string macAddress = mac.Length == 0 ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
                        instances.Add(new ManagementObject(new Dictionary<string, object> { { "MacAddress", macAddress } }));
                    }
                    break;
                case "Win32_NetworkAdapterConfiguration":
                    foreach (NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces())
                    {
                        // Only IPv4 addresses are kept, while WMI's IPAddress lists the adapter's
                        // IPv6 addresses as well.
                        string[] addresses = adapter.GetIPProperties().UnicastAddresses
                            .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => a.Address.ToString()).ToArray();
                        bool enabled = adapter.OperationalStatus == OperationalStatus.Up && addresses.Length > 0;
                        instances.Add(new ManagementObject(new Dictionary<string, object> { { "IPEnabled", enabled }, { "IPAddress", enabled ? addresses : null } }));
                    }
                    break;
                default:
                    throw new ManagementException("Not found: " + path);
            }
            return new ManagementObjectCollection(instances);
        }

        /// <summary>
        /// One id per physical processor, as WMI builds it from CPUID: feature flags (EDX, leaf 1) then the
        /// signature (family, model, stepping), in hex.
        /// </summary>
        private static IEnumerable<string> ProcessorIds()
        {
            Dictionary<string, string> ids = new Dictionary<string, string>();
            Dictionary<string, string> cpu = new Dictionary<string, string>();
            string[] lines = File.Exists("/proc/cpuinfo") ? File.ReadAllLines("/proc/cpuinfo") : new string[0];
            foreach (string line in lines.Concat(new[] { "" }))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                {
                    cpu[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
                    continue;
                }
                if (cpu.Count > 0)
                {
                    string physical;
                    cpu.TryGetValue("physical id", out physical);
                    ids[physical ?? ids.Count.ToString()] = ProcessorId(cpu);
                    cpu = new Dictionary<string, string>();
                }
            }
            return ids.Values;
        }

        private static string ProcessorId(Dictionary<string, string> cpu)
        {
            // The id is rebuilt from the text of /proc/cpuinfo rather than read by the CPUID
            // instruction, so flags the kernel hides stay zero and the id can differ from WMI's on
            // the same machine.
            int family = Number(cpu, "cpu family");
            int model = Number(cpu, "model");
            int stepping = Number(cpu, "stepping");
            long signature = ((long)(family > 15 ? family - 15 : 0) << 20) | ((long)(model >> 4) << 16)
                | ((long)Math.Min(family, 15) << 8) | ((long)(model & 0xF) << 4) | (long)stepping;
            string[] edxFlags = { "fpu", "vme", "de", "pse", "tsc", "msr", "pae", "mce", "cx8", "apic", "", "sep", "mtrr", "pge", "mca", "cmov",
                "pat", "pse36", "pn", "clflush", "", "dts", "acpi", "mmx", "fxsr", "sse", "sse2", "ss", "ht", "tm", "ia64", "pbe" };
            string flagsText;
            HashSet<string> flags = new HashSet<string>((cpu.TryGetValue("flags", out flagsText) ? flagsText : "").Split(' '));
            long edx = 0;
            for (int bit = 0; bit < edxFlags.Length; bit++)
            {
                if (edxFlags[bit].Length > 0 && flags.Contains(edxFlags[bit]))
                {
                    edx |= 1L << bit;
                }
            }
            return edx.ToString("X8") + signature.ToString("X8");
        }

        private static int Number(Dictionary<string, string> cpu, string key)
        {
            string text;
            int value;
            return cpu.TryGetValue(key, out text) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
    }

    /// <summary>
    /// Unlike the real ManagementObjectCollection, this one is not IDisposable and has no Count.
    /// </summary>
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject : IDisposable
    {
        private readonly PropertyDataCollection properties;

        internal ManagementObject(Dictionary<string, object> values)
        {
            properties = new PropertyDataCollection(values);
        }

        public PropertyDataCollection Properties
        {
            get { return properties; }
        }

        public object this[string propertyName]
        {
            get { return properties[propertyName].Value; }
        }

        /// <summary>
        /// This releases nothing, whereas the real ManagementObject frees its underlying WMI object
        /// here.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class PropertyDataCollection
    {
        private readonly Dictionary<string, object> values;

        internal PropertyDataCollection(Dictionary<string, object> values)
        {
            this.values = values;
        }

        /// <summary>Throws ManagementException for a property the class does not have, as WMI does.</summary>
        public PropertyData this[string propertyName]
        {
            get
            {
                if (!values.ContainsKey(propertyName))
                {
                    throw new ManagementException("Not found: " + propertyName);
                }
                return new PropertyData(values[propertyName]);
            }
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public class ManagementException : SystemException
    {
        public ManagementException(string message)
            : base(message)
        {
        }
    }
}
