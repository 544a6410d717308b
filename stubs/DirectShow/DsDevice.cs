// Stand-in for the Windows DirectShow system's device enumeration. The video input devices come
// from the file named by the environment variable DIRECTSHOW_DEVICES, one "DevicePath|FriendlyName"
// a line, read at each enumeration; without it, one camera of vendor 1A5B is attached. The only
// installed decoder is Windows' own MJPEG Decompressor.
using System;
using System.Collections.Generic;
using System.IO;

namespace DirectShowLib
{
    public class DsDevice
    {
        private const string DefaultCamera = @"\\?\usb#vid_1a5b&pid_0001&mi_00#6&1a5b0001&0&0000#{65e8773d-8f56-11d0-a3b9-00a0c9223196}\global|USB Camera";
        private readonly Guid category;
        private readonly string name;
        private readonly string devicePath;

        private DsDevice(Guid category, string devicePath, string name)
        {
            this.category = category;
            this.devicePath = devicePath;
            this.name = name;
        }

        public string Name
        {
            get { return name; }
        }

        public string DevicePath
        {
            get { return devicePath; }
        }

        /// <summary>The device's moniker, which AddSourceFilterForMoniker binds to its filter.</summary>
        public object Mon
        {
            get { return this; }
        }

        internal IBaseFilter CreateFilter()
        {
            if (category == FilterCategory.VideoInputDevice) { return new Camera(devicePath); }
            if (name == MjpegDecompressor.FilterName) { return new MjpegDecompressor(); }
            return null;
        }

        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            List<DsDevice> devices = new List<DsDevice>();
            if (FilterCategory == DirectShowLib.FilterCategory.LegacyAmFilterCategory)
            {
                devices.Add(new DsDevice(FilterCategory, "", MjpegDecompressor.FilterName));
            }
            else if (FilterCategory == DirectShowLib.FilterCategory.VideoInputDevice)
            {
                string file = Environment.GetEnvironmentVariable("DIRECTSHOW_DEVICES");
                string[] lines = string.IsNullOrEmpty(file) ? new string[] { DefaultCamera } : ReadLines(file);
                foreach (string line in lines)
                {
                    string[] parts = line.Trim().Split('|');
                    if (parts[0] == "") { continue; }
                    devices.Add(new DsDevice(FilterCategory, parts[0], parts.Length > 1 ? parts[1] : parts[0]));
                }
            }
            return devices.ToArray();
        }

        private static string[] ReadLines(string file)
        {
            try
            {
                return File.ReadAllLines(file);
            }
            catch (IOException)
            {
                // The file is being rewritten: no device is seen this time.
                return new string[0];
            }
        }
    }
}
