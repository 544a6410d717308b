// Stand-in for the Windows DirectShow system's filters: the MJPEG Decompressor, the Sample
// Grabber, the Video Mixing Renderer 9 (windowless) and the AVI Mux with its file writer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace DirectShowLib
{
    /// <summary>Turns JPEG frames into bottom-up RGB24 frames.</summary>
    public class MjpegDecompressor : Filter
    {
        public const string FilterName = "MJPEG Decompressor";

        internal override bool Accepts(Guid subType)
        {
            return subType == MediaSubType.MJPG;
        }

        internal override Guid OutputFor(Guid input)
        {
            return MediaSubType.RGB24;
        }

        internal override void Receive(Sample sample)
        {
            Sample rgb = new Sample();
            rgb.SubType = MediaSubType.RGB24;
            rgb.Width = sample.Width;
            rgb.Height = sample.Height;
            rgb.AvgTimePerFrame = sample.AvgTimePerFrame;
            int stride = (sample.Width * 3 + 3) & ~3;
            rgb.Data = new byte[stride * sample.Height];
            using (MemoryStream ms = new MemoryStream(sample.Data))
            using (Bitmap bm = new Bitmap(ms))
            {
                BitmapData bd = bm.LockBits(new Rectangle(0, 0, rgb.Width, rgb.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < rgb.Height; y++)
                {
                    Marshal.Copy(bd.Scan0 + y * bd.Stride, rgb.Data, (rgb.Height - 1 - y) * stride, rgb.Width * 3);
                }
                bm.UnlockBits(bd);
            }
            Deliver(rgb);
        }
    }

    /// <summary>Passes frames on and keeps the last one.</summary>
    public class SampleGrabber : Filter, ISampleGrabber
    {
        private const int VFW_E_WRONG_STATE = unchecked((int)0x80040227);
        private Guid wanted = Guid.Empty;
        private bool buffering;
        private byte[] buffer;

        internal override bool Accepts(Guid subType)
        {
            return wanted == Guid.Empty || subType == wanted;
        }

        public int SetMediaType(AMMediaType pmt)
        {
            // Only the sub type is kept and the major and format types are ignored, whereas the
            // DirectShow Sample Grabber matches on each of the three that is not GUID_NULL.
            wanted = pmt.subType;
            return 0;
        }

        public int SetBufferSamples(bool BufferThem)
        {
            buffering = BufferThem;
            return 0;
        }

        internal override void Receive(Sample sample)
        {
            if (buffering)
            {
                lock (this) { buffer = sample.Data; }
            }
            Deliver(sample);
        }

        public int GetCurrentBuffer(ref int pBufferSize, IntPtr pBuffer)
        {
            lock (this)
            {
                // A grabber that was never set to buffer gets VFW_E_WRONG_STATE here, where the
                // DirectShow Sample Grabber returns E_INVALIDARG for samples not being buffered.
                if (buffer == null) { return VFW_E_WRONG_STATE; }
                if (pBuffer != IntPtr.Zero)
                {
                    // A buffer smaller than the frame gets a cut copy and success here, where the
                    // DirectShow Sample Grabber fails with E_OUTOFMEMORY.
                    Marshal.Copy(buffer, 0, pBuffer, Math.Min(pBufferSize, buffer.Length));
                }
                pBufferSize = buffer.Length;
            }
            return 0;
        }
    }

    /// <summary>Draws bottom-up RGB24 frames upright into the clipping window and counts the frame rate.</summary>
    public class VideoMixingRenderer9 : Filter, IVMRFilterConfig9, IVMRWindowlessControl9, IQualProp
    {
        private IntPtr clippingWindow;
        private Rectangle destination;
        private Bitmap last;
        private bool paintPending;
        private readonly Queue<DateTime> frameTimes = new Queue<DateTime>();
        private DateTime lastFrame;

        internal override bool Accepts(Guid subType)
        {
            return subType == MediaSubType.RGB24;
        }

        public int SetRenderingMode(VMR9Mode Mode)
        {
            // The mode is ignored and this renderer always works as windowless, while VMR-9 starts
            // in windowed mode and only draws into a clipping window once windowless mode is set.
            return 0;
        }

        public int SetVideoPosition(DsRect lpSRCRect, DsRect lpDSTRect)
        {
            // The source rectangle is ignored, so the whole frame is scaled into the destination,
            // whereas VMR-9 first crops the frame to the source rectangle.
            lock (this) { destination = lpDSTRect.ToRectangle(); }
            return 0;
        }

        public int SetVideoClippingWindow(IntPtr hwnd)
        {
            clippingWindow = hwnd;
            return 0;
        }

        public int RepaintVideo(IntPtr hwnd, IntPtr hdc)
        {
            // Both arguments are ignored: the last frame is drawn into the clipping window through
            // a new Graphics, not into the given window and device context.
            Paint(Control.FromHandle(clippingWindow));
            return 0;
        }

        public int get_AvgFrameRate(out int piAvgFrameRate)
        {
            lock (frameTimes)
            {
                Forget();
                piAvgFrameRate = frameTimes.Count < 2 ? 0 :
                    (int)((frameTimes.Count - 1) * 100 / (lastFrame - frameTimes.Peek()).TotalSeconds);
            }
            return 0;
        }

        private void Forget()
        {
            while (frameTimes.Count > 0 && (DateTime.UtcNow - frameTimes.Peek()).TotalSeconds > 1)
            {
                frameTimes.Dequeue();
            }
        }

        internal override void Receive(Sample sample)
        {
            int stride = (sample.Width * 3 + 3) & ~3;
            Bitmap bm = new Bitmap(sample.Width, sample.Height, PixelFormat.Format24bppRgb);
            BitmapData bd = bm.LockBits(new Rectangle(0, 0, sample.Width, sample.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
            for (int y = 0; y < sample.Height; y++)
            {
                Marshal.Copy(sample.Data, (sample.Height - 1 - y) * stride, bd.Scan0 + y * bd.Stride, sample.Width * 3);
            }
            bm.UnlockBits(bd);
            lock (frameTimes)
            {
                lastFrame = DateTime.UtcNow;
                frameTimes.Enqueue(lastFrame);
                Forget();
            }
            lock (this)
            {
                if (last != null) { last.Dispose(); }
                last = bm;
                if (paintPending) { return; }
                paintPending = true;
            }
            Control window = Control.FromHandle(clippingWindow);
            try
            {
                window.BeginInvoke((MethodInvoker)delegate
                {
                    lock (this) { paintPending = false; }
                    Paint(window);
                });
            }
            catch (Exception)
            {
                // The window is gone: nothing to draw into.
            }
        }

        private void Paint(Control window)
        {
            if (window == null || window.IsDisposed) { return; }
            lock (this)
            {
                if (last == null) { return; }
                using (Graphics g = window.CreateGraphics())
                {
                    g.DrawImage(last, destination.IsEmpty ? window.ClientRectangle : destination);
                }
            }
        }
    }

    /// <summary>Writes the MJPEG frames it receives into an AVI file, finished on Stop.</summary>
    public class AviMux : Filter, IFileSinkFilter
    {
        private const int HeaderSize = 224; // RIFF, hdrl with avih, strh and strf, and the movi list header
        private readonly string fileName;
        private BinaryWriter file;
        private readonly List<int> sizes = new List<int>();
        private Sample format;

        internal AviMux(string fileName)
        {
            this.fileName = fileName;
        }

        internal override bool Accepts(Guid subType)
        {
            return subType == MediaSubType.MJPG;
        }

        internal override int Run()
        {
            file = new BinaryWriter(new FileStream(fileName, FileMode.Create, FileAccess.Write));
            file.Write(new byte[HeaderSize]);
            sizes.Clear();
            return 0;
        }

        internal override void Receive(Sample sample)
        {
            lock (this)
            {
                if (file == null) { return; }
                format = sample;
                Chunk("00dc", sample.Data.Length);
                file.Write(sample.Data);
                if (sample.Data.Length % 2 == 1) { file.Write((byte)0); }
                sizes.Add(sample.Data.Length);
            }
        }

        internal override void Stop()
        {
            lock (this)
            {
                if (file == null) { return; }
                int moviSize = (int)file.BaseStream.Position - HeaderSize + 4;
                Chunk("idx1", 16 * sizes.Count);
                int offset = 4;
                foreach (int size in sizes)
                {
                    Chunk("00dc", 0x10); // AVIIF_KEYFRAME
                    file.Write(offset);
                    file.Write(size);
                    offset += 8 + size + size % 2;
                }
                int riffSize = (int)file.BaseStream.Position - 8;
                int width = format == null ? 0 : format.Width, height = format == null ? 0 : format.Height;
                long duration = format == null ? 333333 : format.AvgTimePerFrame;
                file.Seek(0, SeekOrigin.Begin);
                List("RIFF", riffSize, "AVI ");
                List("LIST", 4 + 64 + 12 + 64 + 48, "hdrl");
                Chunk("avih", 56);
                Ints((int)(duration / 10), 0, 0, 0x10, sizes.Count, 0, 1, width * height * 3, width, height, 0, 0, 0, 0);
                List("LIST", 4 + 64 + 48, "strl");
                Chunk("strh", 56);
                FourCC("vids");
                FourCC("MJPG");
                Ints(0, 0, 0, (int)duration, 10000000, 0, sizes.Count, width * height * 3, -1, 0);
                file.Write((short)0); file.Write((short)0); file.Write((short)width); file.Write((short)height);
                Chunk("strf", 40);
                Ints(40, width, height);
                file.Write((short)1); file.Write((short)24);
                FourCC("MJPG");
                Ints(width * height * 3, 0, 0, 0, 0);
                List("LIST", moviSize, "movi");
                file.Close();
                file = null;
            }
        }

        private void FourCC(string code)
        {
            file.Write(Encoding.ASCII.GetBytes(code));
        }

        private void Chunk(string code, int size)
        {
            FourCC(code);
            file.Write(size);
        }

        private void List(string code, int size, string type)
        {
            Chunk(code, size);
            FourCC(type);
        }

        private void Ints(params int[] values)
        {
            foreach (int v in values) { file.Write(v); }
        }
    }
}
