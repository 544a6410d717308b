// Stand-in for the attached USB camera and its driver: a capture filter that draws MJPEG frames
// of the chosen size and rate. The picture shows which way is up, zoom, focus, autofocus, the
// language, the last key received and the stored-image count. The camera can be opened by one
// process at a time (an exclusive lock), and reports DeviceLost when its line leaves the device list.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using DirectShowExtensions;

namespace DirectShowLib
{
    /// <summary>What the camera keeps while it stays attached, across graphs.</summary>
    internal class CameraState
    {
        public int Zoom = Camera.ZoomMin, Focus = 128, ZoomSpeed, FocusSpeed;
        public bool AutoFocus;
        public int Language, LastKey, Stored;

        /// <summary>Moves zoom and focus by these steps, within their ranges.</summary>
        public void Move(int zoomStep, int focusStep)
        {
            Zoom = Math.Max(Camera.ZoomMin, Math.Min(Camera.ZoomMax, Zoom + zoomStep));
            Focus = Math.Max(0, Math.Min(Camera.FocusMax, Focus + focusStep));
        }
    }

    public class Camera : Filter, IAMCameraControl, IKsPropertySet, ISpecifyPropertyPages
    {
        // The camera's own property set: keys, on-screen language and firmware version.
        public static readonly Guid PropertySet = new Guid("1A5B0001-4C55-4359-8000-00A0C9118956");
        public const int PropertyKey = 1, PropertyLanguage = 2, PropertyFirmware = 3;
        public const int FirmwareVersion = 0x0210;
        internal const int ZoomMin = 100, ZoomMax = 400, FocusMax = 255, ZoomSpeedMax = 4, FocusSpeedMax = 32;
        private const int ZoomRelative = 13, FocusRelative = 16;
        private const int E_PROP_ID_UNSUPPORTED = unchecked((int)0x80070490);
        private const int ERROR_NO_SYSTEM_RESOURCES = unchecked((int)0x800705AA);
        private static readonly string[] KeyNames = { "-", "MENU", "UP", "DOWN", "LEFT", "RIGHT", "STORE IMAGE" };
        private static readonly string[] LanguageNames = { "English", "German" };
        internal static readonly Guid CameraControlPage = new Guid("71F96465-78F3-11d0-A18C-00A0C9118956");
        internal static readonly Guid StreamFormatPage = new Guid("71F96467-78F3-11d0-A18C-00A0C9118956");
        private static readonly Dictionary<string, CameraState> attached = new Dictionary<string, CameraState>();

        [DllImport("libc", SetLastError = true)]
        private static extern int open(string path, int flags, int mode);
        [DllImport("libc")]
        private static extern int flock(int fd, int operation);
        [DllImport("libc")]
        private static extern int close(int fd);

        private readonly string devicePath;
        private readonly CameraState state;
        internal readonly CameraPin Pin = new CameraPin();
        private Thread thread;
        private volatile bool running;
        private int lockFd = -1;

        internal Camera(string devicePath)
        {
            this.devicePath = devicePath;
            OutputType = MediaSubType.MJPG;
            lock (attached)
            {
                if (!attached.TryGetValue(devicePath, out state))
                {
                    state = new CameraState();
                    attached[devicePath] = state;
                }
            }
        }

        internal override void Receive(Sample sample)
        {
        }

        internal override int Run()
        {
            // The device is held for as long as it runs; another process holding it makes Run fail.
            string path = Path.Combine(Path.GetTempPath(), "directshow-" + System.Text.RegularExpressions.Regex.Replace(devicePath, "[^0-9A-Za-z]+", "_") + ".lock");
            lockFd = open(path, 0x42, 438); // O_RDWR | O_CREAT, 0666
            if (lockFd < 0 || flock(lockFd, 2 | 4) != 0) // LOCK_EX | LOCK_NB
            {
                if (lockFd >= 0) { close(lockFd); }
                lockFd = -1;
                return ERROR_NO_SYSTEM_RESOURCES;
            }
            running = true;
            thread = new Thread(Stream);
            thread.IsBackground = true;
            thread.Start();
            return 0;
        }

        internal override void Stop()
        {
            running = false;
            if (thread != null && thread != Thread.CurrentThread) { thread.Join(); }
            thread = null;
            if (lockFd >= 0) { close(lockFd); }
            lockFd = -1;
        }

        private void Stream()
        {
            int[] format = Pin.Current;
            long period = format[2];
            DateTime start = DateTime.UtcNow, lastCheck = start;
            for (long n = 0; running; n++)
            {
                if ((DateTime.UtcNow - lastCheck).TotalMilliseconds > 500)
                {
                    lastCheck = DateTime.UtcNow;
                    if (!Attached())
                    {
                        // The event is queued with no parameters, since GetEvent gives zero for
                        // both, whereas DirectShow's EC_DEVICE_LOST passes the filter's IUnknown
                        // and 0 for a removed device.
                        Graph.Notify(EventCode.DeviceLost);
                        return;
                    }
                }
                Sample sample = new Sample();
                sample.SubType = MediaSubType.MJPG;
                sample.Width = format[0];
                sample.Height = format[1];
                sample.AvgTimePerFrame = period;
                sample.Data = DrawFrame(format[0], format[1], n);
                Deliver(sample);

                TimeSpan wait = start.AddTicks(period * (n + 1)) - DateTime.UtcNow;
                if (wait > TimeSpan.Zero) { Thread.Sleep(wait); }
            }
        }

        private bool Attached()
        {
            foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.VideoInputDevice))
            {
                if (dev.DevicePath == devicePath) { return true; }
            }
            return false;
        }

        private byte[] DrawFrame(int width, int height, long n)
        {
            string[] lines;
            lock (state)
            {
                state.Move(state.ZoomSpeed, state.FocusSpeed);
                if (state.AutoFocus && state.Focus != FocusMax / 2) { state.Focus += Math.Sign(FocusMax / 2 - state.Focus); }
                lines = new string[] {
                    "Zoom " + state.Zoom + "   Focus " + state.Focus + (state.AutoFocus ? "   AF" : ""),
                    "Language " + (state.Language < LanguageNames.Length ? LanguageNames[state.Language] : state.Language.ToString()),
                    "Key " + (state.LastKey < KeyNames.Length ? KeyNames[state.LastKey] : state.LastKey.ToString()),
                    "Stored " + state.Stored,
                    width + " x " + height + "   frame " + n };
            }
            using (Bitmap bm = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            using (Graphics g = Graphics.FromImage(bm))
            using (Font font = new Font(FontFamily.GenericSansSerif, Math.Max(8, height / 30)))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.FromArgb(30, 60, 90));
                // A square that grows with the zoom, and a ball that moves with every frame.
                int side = height / 4 * state.Zoom / ZoomMin;
                g.DrawRectangle(Pens.Yellow, (width - side) / 2, (height - side) / 2, side, side);
                int x = (int)(n * 8 % width);
                g.FillEllipse(Brushes.Orange, x, height / 2 - height / 20, height / 10, height / 10);
                // The top of the picture
                g.FillPolygon(Brushes.White, new Point[] { new Point(width / 2, 4), new Point(width / 2 - height / 20, height / 12), new Point(width / 2 + height / 20, height / 12) });
                g.DrawString("UP", font, Brushes.White, width / 2 + height / 15, 4);
                for (int i = 0; i < lines.Length; i++)
                {
                    g.DrawString(lines[i], font, Brushes.White, 8, height - (lines.Length - i) * font.Height - 4);
                }
                bm.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        #region IAMCameraControl
        public int GetRange(CameraControlProperty Property, out int pMin, out int pMax, out int pSteppingDelta, out int pDefault, out CameraControlFlags pCapsFlags)
        {
            pSteppingDelta = 1;
            pCapsFlags = CameraControlFlags.Manual;
            switch ((int)Property)
            {
                case (int)CameraControlProperty.Zoom: pMin = pDefault = ZoomMin; pMax = ZoomMax; return 0;
                case (int)CameraControlProperty.Focus: pMin = 0; pMax = FocusMax; pDefault = FocusMax / 2; pCapsFlags |= CameraControlFlags.Auto; return 0;
                case ZoomRelative: pMin = -ZoomSpeedMax; pMax = ZoomSpeedMax; pDefault = 0; return 0;
                case FocusRelative: pMin = -FocusSpeedMax; pMax = FocusSpeedMax; pDefault = 0; return 0;
            }
            pMin = pMax = pDefault = 0;
            return E_PROP_ID_UNSUPPORTED;
        }

        public int Set(CameraControlProperty Property, int lValue, CameraControlFlags Flags)
        {
            lock (state)
            {
                switch ((int)Property)
                {
                    case (int)CameraControlProperty.Zoom: state.Zoom = lValue; return 0;
                    case (int)CameraControlProperty.Focus:
                        state.AutoFocus = (Flags & CameraControlFlags.Auto) != 0;
                        if (!state.AutoFocus) { state.Focus = lValue; }
                        return 0;
                    // A relative move takes its first step at once, and goes on each frame until set to 0.
                    case ZoomRelative: state.ZoomSpeed = lValue; state.Move(lValue, 0); return 0;
                    case FocusRelative:
                        // A manual focus step ends autofocus.
                        if (lValue != 0) { state.AutoFocus = false; }
                        state.FocusSpeed = lValue;
                        state.Move(0, lValue);
                        return 0;
                }
            }
            return E_PROP_ID_UNSUPPORTED;
        }

        public int Get(CameraControlProperty Property, out int lValue, out CameraControlFlags Flags)
        {
            lock (state)
            {
                Flags = CameraControlFlags.Manual;
                switch ((int)Property)
                {
                    case (int)CameraControlProperty.Zoom: lValue = state.Zoom; return 0;
                    case (int)CameraControlProperty.Focus:
                        lValue = state.Focus;
                        if (state.AutoFocus) { Flags = CameraControlFlags.Auto; }
                        return 0;
                    case ZoomRelative: lValue = state.ZoomSpeed; return 0;
                    case FocusRelative: lValue = state.FocusSpeed; return 0;
                }
            }
            lValue = 0;
            return E_PROP_ID_UNSUPPORTED;
        }
        #endregion

        #region IKsPropertySet
        public int Set(Guid guidPropSet, int dwPropID, IntPtr pInstanceData, int cbInstanceData, IntPtr pPropData, int cbPropData)
        {
            if (guidPropSet != PropertySet || cbPropData < 4) { return E_PROP_ID_UNSUPPORTED; }
            int value = Marshal.ReadInt32(pPropData);
            lock (state)
            {
                switch (dwPropID)
                {
                    case PropertyKey:
                        state.LastKey = value;
                        if (value == KeyNames.Length - 1) { state.Stored++; }
                        return 0;
                    case PropertyLanguage: state.Language = value; return 0;
                }
            }
            return E_PROP_ID_UNSUPPORTED;
        }

        public int Get(Guid guidPropSet, int dwPropID, IntPtr pInstanceData, int cbInstanceData, IntPtr pPropData, int cbPropData, out int pcbReturned)
        {
            pcbReturned = 0;
            if (guidPropSet != PropertySet || cbPropData < 4) { return E_PROP_ID_UNSUPPORTED; }
            int value;
            lock (state)
            {
                switch (dwPropID)
                {
                    case PropertyKey: value = state.LastKey; break;
                    case PropertyLanguage: value = state.Language; break;
                    case PropertyFirmware: value = FirmwareVersion; break;
                    default: return E_PROP_ID_UNSUPPORTED;
                }
            }
            Marshal.WriteInt32(pPropData, value);
            pcbReturned = 4;
            return 0;
        }
        #endregion

        #region ISpecifyPropertyPages
        public int GetPages(out DsCAUUID pPages)
        {
            Guid[] pages = { CameraControlPage, StreamFormatPage };
            pPages.cElems = pages.Length;
            pPages.pElems = Marshal.AllocCoTaskMem(16 * pages.Length);
            for (int i = 0; i < pages.Length; i++)
            {
                Marshal.Copy(pages[i].ToByteArray(), 0, pPages.pElems + 16 * i, 16);
            }
            return 0;
        }

        /// <summary>The current values that a property page shows.</summary>
        internal string DescribePage(Guid page)
        {
            if (page == CameraControlPage)
            {
                lock (state)
                {
                    return "Camera Control: Zoom " + state.Zoom + ", Focus " + state.Focus + (state.AutoFocus ? " (auto)" : " (manual)");
                }
            }
            int[] format = Pin.Current;
            return "Video Format: " + format[0] + " x " + format[1] + ", " + (10000000.0 / format[2]).ToString("F1") + " fps, MJPG";
        }
        #endregion
    }

    /// <summary>The camera's capture pin: its formats and its allocator.</summary>
    internal class CameraPin : IAMStreamConfig, IAMBufferNegotiation
    {
        // Width, height and frame duration (100 ns) of each format; the first is the default.
        private static readonly int[][] Formats = {
            new int[] { 640, 480, 333333 }, new int[] { 640, 480, 666666 }, new int[] { 640, 480, 2000000 },
            new int[] { 320, 240, 333333 }, new int[] { 1280, 960, 1333333 } };
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private int current;
        private AllocatorProperties allocator = new AllocatorProperties();

        internal int[] Current
        {
            get { return Formats[current]; }
        }

        private static AMMediaType MediaTypeOf(int[] format)
        {
            VideoInfoHeader vih = new VideoInfoHeader();
            vih.AvgTimePerFrame = format[2];
            vih.BmiHeader.Size = Marshal.SizeOf(typeof(BitmapInfoHeader));
            vih.BmiHeader.Width = format[0];
            vih.BmiHeader.Height = format[1];
            vih.BmiHeader.Planes = 1;
            vih.BmiHeader.BitCount = 24;
            vih.BmiHeader.Compression = 0x47504A4D; // 'MJPG'
            vih.BmiHeader.ImageSize = format[0] * format[1] * 3;
            AMMediaType mt = new AMMediaType();
            mt.majorType = MediaType.Video;
            mt.subType = MediaSubType.MJPG;
            mt.formatType = FormatType.VideoInfo;
            mt.formatSize = Marshal.SizeOf(typeof(VideoInfoHeader));
            mt.formatPtr = Marshal.AllocCoTaskMem(mt.formatSize);
            Marshal.StructureToPtr(vih, mt.formatPtr, false);
            return mt;
        }

        public int SetFormat(AMMediaType pmt)
        {
            VideoInfoHeader vih = (VideoInfoHeader)Marshal.PtrToStructure(pmt.formatPtr, typeof(VideoInfoHeader));
            for (int i = 0; i < Formats.Length; i++)
            {
                if (Formats[i][0] == vih.BmiHeader.Width && Formats[i][1] == vih.BmiHeader.Height && Formats[i][2] == vih.AvgTimePerFrame)
                {
                    current = i;
                    return 0;
                }
            }
            return E_INVALIDARG;
        }

        public int GetFormat(out AMMediaType pmt)
        {
            pmt = MediaTypeOf(Current);
            return 0;
        }

        public int GetNumberOfCapabilities(out int piCount, out int piSize)
        {
            piCount = Formats.Length;
            piSize = 128; // sizeof(VIDEO_STREAM_CONFIG_CAPS)
            return 0;
        }

        public int GetStreamCaps(int iIndex, out AMMediaType ppmt, IntPtr pSCC)
        {
            // The pSCC argument is ignored and no VIDEO_STREAM_CONFIG_CAPS is written there,
            // unlike DirectShow capture pins, which fill that structure for the capability asked
            // for.
            ppmt = null;
            if (iIndex < 0 || iIndex >= Formats.Length) { return E_INVALIDARG; }
            ppmt = MediaTypeOf(Formats[iIndex]);
            return 0;
        }

        public int SuggestAllocatorProperties(AllocatorProperties pprop)
        {
            // The suggestion is only stored and changes no buffering, and GetAllocatorProperties
            // hands it back as given; in DirectShow it is a request applied when the pin connects,
            // and GetAllocatorProperties reports what the allocator actually uses.
            allocator = pprop;
            return 0;
        }

        public int GetAllocatorProperties(AllocatorProperties pprop)
        {
            pprop.cBuffers = allocator.cBuffers;
            pprop.cbBuffer = allocator.cbBuffer;
            pprop.cbAlign = allocator.cbAlign;
            pprop.cbPrefix = allocator.cbPrefix;
            return 0;
        }
    }
}
