// Stand-in for UnityEngine.SystemInfo (Unity engine): facts about this machine; there is no graphics device.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get
            {
                try { return File.ReadAllText("/sys/devices/virtual/dmi/id/product_name").Trim(); }
                catch (Exception) { return RuntimeInformation.OSArchitecture + " PC"; }
            }
        }
        public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
        public static string processorType { get { return RuntimeInformation.ProcessArchitecture + " x" + Environment.ProcessorCount; } }
        /// <summary>
        /// Memory the .NET garbage collector may use, which can be less than the RAM Unity reports.
        /// </summary>
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        // As Unity run without graphics.
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static int graphicsMemorySize { get { return 0; } }
    }
}
