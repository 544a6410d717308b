// Stand-in for the Windows DirectShow system: the filter graph manager and the capture graph
// builder. Filters are connected in a chain, and the source pushes its samples down that chain
// on its own thread while the graph runs.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace DirectShowLib
{
    /// <summary>One media sample: a frame in the sub type, size and duration of its stream.</summary>
    internal class Sample
    {
        public Guid SubType;
        public byte[] Data;
        public int Width;
        public int Height;
        public long AvgTimePerFrame;
    }

    /// <summary>Base of the stand-in's filters.</summary>
    public abstract class Filter : IBaseFilter
    {
        internal FilterGraph Graph;
        internal readonly List<Filter> Outputs = new List<Filter>();
        internal Guid OutputType;

        /// <summary>The sub type this filter delivers for the given input sub type.</summary>
        internal virtual Guid OutputFor(Guid input)
        {
            return input;
        }

        /// <summary>Whether the filter takes samples of this sub type.</summary>
        internal virtual bool Accepts(Guid subType)
        {
            return true;
        }

        internal abstract void Receive(Sample sample);

        internal virtual int Run()
        {
            return 0;
        }

        internal virtual void Stop()
        {
        }

        internal Filter Connect(Filter next)
        {
            Outputs.Add(next);
            next.OutputType = next.OutputFor(OutputType);
            return next;
        }

        internal void Deliver(Sample sample)
        {
            foreach (Filter f in Outputs.ToArray())
            {
                f.Receive(sample);
            }
        }
    }

    public class FilterGraph : IFilterGraph2, IMediaControl, IMediaEventEx
    {
        private const int E_INVALIDARG = unchecked((int)0x80070057);
        private readonly List<Filter> filters = new List<Filter>();
        private readonly Queue<EventCode> events = new Queue<EventCode>();
        private IntPtr notifyWindow;
        private int notifyMessage;

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            Filter f = (Filter)pFilter;
            f.Graph = this;
            filters.Add(f);
            return 0;
        }

        public int RemoveFilter(IBaseFilter pFilter)
        {
            Filter f = (Filter)pFilter;
            f.Stop();
            filters.Remove(f);
            foreach (Filter other in filters)
            {
                other.Outputs.Remove(f);
            }
            f.Outputs.Clear();
            return 0;
        }

        public int AddSourceFilterForMoniker(object pMoniker, object pCtx, string lpcwstrFilterName, out IBaseFilter ppFilter)
        {
            ppFilter = ((DsDevice)pMoniker).CreateFilter();
            if (ppFilter == null) { return E_INVALIDARG; }
            return AddFilter(ppFilter, lpcwstrFilterName);
        }

        public int Run()
        {
            // Downstream filters start first, so that the source finds them ready.
            for (int i = filters.Count - 1; i >= 0; i--)
            {
                int hr = filters[i].Run();
                if (hr < 0)
                {
                    Stop();
                    return hr;
                }
            }
            return 0;
        }

        public int Stop()
        {
            foreach (Filter f in filters)
            {
                f.Stop();
            }
            return 0;
        }

        public int GetEvent(out EventCode lEventCode, out IntPtr lParam1, out IntPtr lParam2, int msTimeout)
        {
            lParam1 = lParam2 = IntPtr.Zero;
            lock (events)
            {
                if (events.Count == 0)
                {
                    lEventCode = 0;
                    return unchecked((int)0x80004004); // E_ABORT: no event within the time-out
                }
                lEventCode = events.Dequeue();
            }
            return 0;
        }

        public int FreeEventParams(EventCode lEventCode, IntPtr lParam1, IntPtr lParam2)
        {
            return 0;
        }

        public int SetNotifyWindow(IntPtr hwnd, int lMsg, IntPtr lInstanceData)
        {
            notifyWindow = hwnd;
            notifyMessage = lMsg;
            return 0;
        }

        /// <summary>
        /// Queues a graph event and posts the notify message to the window, on its own thread,
        /// through the window's message procedure.
        /// </summary>
        internal void Notify(EventCode code)
        {
            lock (events)
            {
                events.Enqueue(code);
            }
            IntPtr hwnd = notifyWindow;
            Control window = Control.FromHandle(hwnd);
            if (window == null) { return; }
            int msg = notifyMessage;
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                window.BeginInvoke((MethodInvoker)delegate
                {
                    wndProc.Invoke(window, new object[] { Message.Create(hwnd, msg, IntPtr.Zero, IntPtr.Zero) });
                });
            }
            catch (InvalidOperationException)
            {
                // The window has no handle any more.
            }
        }
    }

    public class CaptureGraphBuilder2 : ICaptureGraphBuilder2
    {
        private const int E_FAIL = unchecked((int)0x80004005);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private const int VFW_S_NOPREVIEWPIN = 0x0004027E;
        private FilterGraph graph;

        public int SetFiltergraph(IGraphBuilder pfg)
        {
            graph = (FilterGraph)pfg;
            return 0;
        }

        public int SetOutputFileName(Guid pType, string lpstrFile, out IBaseFilter ppbf, out IFileSinkFilter ppSink)
        {
            AviMux mux = new AviMux(lpstrFile);
            ppbf = mux;
            ppSink = mux;
            return graph.AddFilter(mux, "AVI Mux");
        }

        public int FindInterface(DsGuid pCategory, DsGuid pType, IBaseFilter pbf, Guid riid, out object ppint)
        {
            ppint = null;
            Camera camera = pbf as Camera;
            object[] candidates = camera != null ? new object[] { camera.Pin, camera } : new object[] { pbf };
            foreach (object candidate in candidates)
            {
                foreach (Type t in candidate.GetType().GetInterfaces())
                {
                    if (t.GUID == riid)
                    {
                        ppint = candidate;
                        return 0;
                    }
                }
            }
            return E_NOINTERFACE;
        }

        /// <summary>
        /// Connects source, compressor and renderer. Where a filter cannot take what the one before
        /// it delivers, a decompressor from the installed filters is put between them.
        /// </summary>
        public int RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            Filter source = (Filter)pSource;
            foreach (IBaseFilter next in new IBaseFilter[] { pfCompressor, pfRenderer })
            {
                if (next == null) { continue; }
                Filter target = (Filter)next;
                if (!target.Accepts(source.OutputType))
                {
                    Filter decoder = null;
                    foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.LegacyAmFilterCategory))
                    {
                        Filter candidate = (Filter)dev.CreateFilter();
                        if (candidate.Accepts(source.OutputType) && target.Accepts(candidate.OutputFor(source.OutputType)))
                        {
                            decoder = candidate;
                            break;
                        }
                    }
                    if (decoder == null) { return E_FAIL; }
                    graph.AddFilter(decoder, "MJPEG Decompressor");
                    source = source.Connect(decoder);
                }
                source = source.Connect(target);
            }
            if ((Guid)PinCategory == DirectShowLib.PinCategory.Preview) { return VFW_S_NOPREVIEWPIN; }
            return 0;
        }
    }
}
