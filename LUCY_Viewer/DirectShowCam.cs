/*
 * Builds a DirectShow capture graph for one camera, shows its live picture in a picture box, and
 * offers the form snapshots, AVI recording, frame modes, zoom, focus and the camera's own keys and
 * language. The graph runs from the camera through an MJPEG decoder and a sample grabber into a
 * windowless VMR9. The constructor builds the graph but does not start it, so RenderGraph must be
 * called afterwards. The owner window receives WM_GRAPHNOTIFY and should then call
 * HandleGraphEvent. A new frame mode, and starting or stopping a recording, each go through
 * Rebuild, which stops the graph, tears it down completely, builds it again and runs it. The
 * filters list, the COM interface fields and the current-format fields are shared by all members,
 * and ReleaseGraph sets the interfaces to null between builds.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DirectShowLib;
using DirectShowExtensions;

namespace DirectShowCamera
{
  /// <summary>
  /// The camera: builds and runs the DirectShow graph (camera, MJPEG decoder, sample grabber and a
  /// windowless VMR9 drawing into the picture control) and talks to the camera's controls.
  /// </summary>
  public class DirectShowCam : IDisposable
  {
    // The menu of MainForm lists the decoders in this order; Auto lets the graph builder choose.
    public enum PreferredMJPEGDec { Normal, Morgan, PIC, FFdshow, MainConcept, Auto };
    /// <summary>
    /// The numbers, English 0 and German 1, are written unchanged to the camera's language property
    /// by setLanguage.
    /// </summary>
    public enum Language { English, German };
    public enum ColorSpaceConvMode { BGR24 };
    // Key codes of the camera's own property set
    public enum SendKeyMsg { KEY_MENU = 1, KEY_UP, KEY_DOWN, KEY_LEFT, KEY_RIGHT, KEY_STOREIMAGE };

    #region Exceptions
    /// <summary>
    /// Each of these exceptions takes its message from LUCY_Viewer.Exceptions.
    /// </summary>
    public class NoCaptureDevicesException : Exception
    {
      public NoCaptureDevicesException() : base(LUCY_Viewer.Exceptions.NoCaptureDevicesException) { }
    }

    public class NoPhx2Attached : Exception
    {
      public NoPhx2Attached() : base(LUCY_Viewer.Exceptions.NoPhx2Attached) { }
    }

    public class NoEMagAttached : Exception
    {
      public NoEMagAttached() : base(LUCY_Viewer.Exceptions.NoEMagAttached) { }
    }

    /// <summary>
    /// Thrown by RenderGraph when Run returns E_DEVICE_IN_USE.
    /// </summary>
    public class DeviceInUseException : Exception
    {
      public DeviceInUseException() : base(LUCY_Viewer.Exceptions.DeviceInUseException) { }
    }

    /// <summary>
    /// Thrown by HandleGraphEvent when the graph reports DeviceLost.
    /// </summary>
    public class CameraRemovedException : Exception
    {
      public CameraRemovedException() : base(LUCY_Viewer.Exceptions.CameraRemovedException) { }
    }
    #endregion

    // The filter names of the decoders, in the order of PreferredMJPEGDec
    private static readonly string[] MJPEGDecoderNames = { "MJPEG Decompressor", "Morgan MJPEG Decompressor",
      "PICVideo MJPEG Decompressor", "ffdshow Video Decoder", "MainConcept MJPEG Decoder" };

    /// <summary>
    /// Message in the application range that the graph posts to the owner window while events are
    /// queued, and HandleGraphEvent then drains them.
    /// </summary>
    public const int WM_GRAPHNOTIFY = 0x8001;
    // Run fails with ERROR_NO_SYSTEM_RESOURCES while another program holds the camera.
    private const int E_DEVICE_IN_USE = unchecked((int)0x800705AA);
    /// <summary>
    /// Buffer count suggested to the camera's capture pin, while size, alignment and prefix are
    /// left to the pin.
    /// </summary>
    private const int NUM_BUFFERS = 3;

    // Relative zoom and focus of the camera-control property set (KSPROPERTY_CAMERACONTROL_*_RELATIVE)
    private const CameraControlProperty ZoomRelative = (CameraControlProperty)13;
    private const CameraControlProperty FocusRelative = (CameraControlProperty)16;

    // The camera's own property set: keys, on-screen language and firmware version
    private static readonly Guid PROPSETID_CAMERA = new Guid("1A5B0001-4C55-4359-8000-00A0C9118956");
    private const int PROP_KEY = 1, PROP_LANGUAGE = 2, PROP_FIRMWARE = 3;
    // Recording works from this firmware on.
    private const int RECORD_BUG_FIXED_FIRMWARE = 0x0200;

    private readonly DsDevice device;
    private readonly Control owner;
    private readonly PictureBox image;
    private readonly PreferredMJPEGDec decoder;
    private IFilterGraph2 graphBuilder;
    private ICaptureGraphBuilder2 captureGraphBuilder;
    private IMediaControl mediaControl;
    private IMediaEventEx mediaEvent;
    private IBaseFilter capFilter;
    private IAMStreamConfig streamConfig;
    private IAMCameraControl cameraControl;
    private ISampleGrabber sampleGrabber;
    private IQualProp qualProp;
    /// <summary>
    /// Every filter added to the current graph, so that RemoveAllFilter can remove and release each
    /// one before the graph itself is released.
    /// </summary>
    private ArrayList filters = new ArrayList();
    /// <summary>
    /// Refilled by SetFormat on every build, with one entry per frame size, as AddFrameMode
    /// describes.
    /// </summary>
    private ArrayList frameModes = new ArrayList();
    /// <summary>
    /// Null between ReleaseGraph and the next BuildGraph, and ResizeVideoWindow checks for that.
    /// </summary>
    public IVMRWindowlessControl9 windowlctl = null;

    /// <summary>
    /// The format the camera was actually set to, read back after SetFormat; it is updated only
    /// when the camera has stream config. Cap sizes its bitmap from it, and recording rebuilds with
    /// it.
    /// </summary>
    private int currWidth, currHeight;
    private long currAvgTimePerFrame;

    /// <summary>
    /// Builds the graph for the camera in the asked format, else in the camera's first one.
    /// </summary>
    /// <param name="pref">The preferred MJPEG decoder; set to Normal where it is not installed.</param>
    /// <param name="mode">BGR24: the grabber takes DirectShow's RGB24, whose bytes run blue, green, red.</param>
    public DirectShowCam(DsDevice dev, Control owner, PictureBox image, int width, int height, long avgTimePerFrame,
                         ref PreferredMJPEGDec pref, ColorSpaceConvMode mode, Language language)
    {
      this.device = dev;
      this.owner = owner;
      this.image = image;
      // pref is passed by ref so the caller sees the fallback: a named decoder that is not
      // installed becomes Normal, while Auto is kept and leaves the choice to RenderStream.
      if ((pref != PreferredMJPEGDec.Auto) && (FindDecoder(pref) == null))
      {
        pref = PreferredMJPEGDec.Normal;
      }
      this.decoder = pref;
      // A null file gives preview only.
      BuildGraph(width, height, avgTimePerFrame, null);
      // This needs capFilter from BuildGraph; a camera without the property set makes
      // SetCameraProperty return E_NOINTERFACE, and the constructor then throws.
      setLanguage(language);
    }

    #region Graph
    private static DsDevice FindDecoder(PreferredMJPEGDec pref)
    {
      foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.LegacyAmFilterCategory))
      {
        // Only an exact filter-name match counts.
        if (dev.Name == MJPEGDecoderNames[(int)pref]) { return dev; }
      }
      return null;
    }

    /// <summary>
    /// Throws before recording the filter if the graph refuses it, so filters holds only filters
    /// that are in the graph.
    /// </summary>
    private IBaseFilter AddFilter(IBaseFilter filter, string name)
    {
      DsError.ThrowExceptionForHR(graphBuilder.AddFilter(filter, name));
      filters.Add(filter);
      return filter;
    }

    /// <summary>
    /// Camera -> MJPEG decoder -> sample grabber -> VMR9; with a file name the camera's capture
    /// stream goes into an AVI file as well, and the preview is kept.
    /// </summary>
    private void BuildGraph(int width, int height, long avgTimePerFrame, string aviFile)
    {
      int hr;
      object o;
      graphBuilder = (IFilterGraph2)new FilterGraph();
      captureGraphBuilder = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
      // mediaControl and mediaEvent are the graph object seen through other interfaces, so only
      // graphBuilder is released for them.
      mediaControl = (IMediaControl)graphBuilder;
      mediaEvent = (IMediaEventEx)graphBuilder;
      DsError.ThrowExceptionForHR(captureGraphBuilder.SetFiltergraph(graphBuilder));

      // Camera
      hr = graphBuilder.AddSourceFilterForMoniker(device.Mon, null, device.Name, out capFilter);
      DsError.ThrowExceptionForHR(hr);
      filters.Add(capFilter);
      // Null when the camera has no camera control; the zoom and focus queries then report no
      // support.
      cameraControl = capFilter as IAMCameraControl;

      // The camera's buffers are negotiated before its capture pin is connected.
      hr = captureGraphBuilder.FindInterface(PinCategory.Capture, MediaType.Video, capFilter, typeof(IAMBufferNegotiation).GUID, out o);
      IAMBufferNegotiation bufferNegotiation = o as IAMBufferNegotiation;
      if (hr >= 0 && bufferNegotiation != null)
      {
        AllocatorProperties props = new AllocatorProperties();
        props.cBuffers = NUM_BUFFERS;
        props.cbBuffer = props.cbAlign = props.cbPrefix = -1;
        bufferNegotiation.SuggestAllocatorProperties(props);
      }

      // Stream format
      hr = captureGraphBuilder.FindInterface(PinCategory.Capture, MediaType.Video, capFilter, typeof(IAMStreamConfig).GUID, out o);
      // Without stream config the camera keeps its default format, and the current size and rate
      // are not read back.
      streamConfig = (hr >= 0) ? o as IAMStreamConfig : null;
      if (streamConfig != null)
      {
        // SetFormat falls back to the first capability when the asked mode is missing, so the real
        // format is read back here.
        SetFormat(width, height, avgTimePerFrame);
        AMMediaType mt;
        DsError.ThrowExceptionForHR(streamConfig.GetFormat(out mt));
        VideoInfoHeader vih = (VideoInfoHeader)Marshal.PtrToStructure(mt.formatPtr, typeof(VideoInfoHeader));
        DsUtils.FreeAMMediaType(mt);
        currWidth = vih.BmiHeader.Width;
        currHeight = vih.BmiHeader.Height;
        currAvgTimePerFrame = vih.AvgTimePerFrame;
      }

      // MJPEG decoder
      IBaseFilter decoderFilter = null;
      // With Auto no decoder is added here, and RenderStream inserts one below.
      if (decoder != PreferredMJPEGDec.Auto)
      {
        hr = graphBuilder.AddSourceFilterForMoniker(FindDecoder(decoder).Mon, null, MJPEGDecoderNames[(int)decoder], out decoderFilter);
        DsError.ThrowExceptionForHR(hr);
        filters.Add(decoderFilter);
      }

      // Sample grabber for Cap()
      sampleGrabber = (ISampleGrabber)new SampleGrabber();
      AMMediaType media = new AMMediaType();
      media.majorType = MediaType.Video;
      // RGB24 lets Cap copy three bytes per pixel straight into a 24bpp bitmap.
      media.subType = MediaSubType.RGB24;
      media.formatType = FormatType.VideoInfo;
      DsError.ThrowExceptionForHR(sampleGrabber.SetMediaType(media));
      DsUtils.FreeAMMediaType(media);
      // Without buffering, GetCurrentBuffer in Cap would have no frame to return.
      DsError.ThrowExceptionForHR(sampleGrabber.SetBufferSamples(true));
      IBaseFilter grabberFilter = AddFilter((IBaseFilter)sampleGrabber, "Sample Grabber");

      // Windowless renderer drawing into the picture control
      IBaseFilter renderer = AddFilter((IBaseFilter)new VideoMixingRenderer9(), "Video Mixing Renderer 9");
      // The mode is set before RenderStream connects the renderer, because VMR9 accepts it only
      // while unconnected.
      DsError.ThrowExceptionForHR(((IVMRFilterConfig9)renderer).SetRenderingMode(VMR9Mode.Windowless));
      windowlctl = (IVMRWindowlessControl9)renderer;
      DsError.ThrowExceptionForHR(windowlctl.SetVideoClippingWindow(image.Handle));
      qualProp = renderer as IQualProp;

      // With a file, the capture stream goes to the AVI mux and the picture comes from the preview.
      Guid previewCategory = PinCategory.Capture;
      if (aviFile != null)
      {
        IBaseFilter mux;
        IFileSinkFilter sink;
        DsError.ThrowExceptionForHR(captureGraphBuilder.SetOutputFileName(MediaSubType.Avi, aviFile, out mux, out sink));
        filters.Add(mux);
        // The capture pin goes straight to the mux, without passing the chosen decoder or the
        // grabber.
        DsError.ThrowExceptionForHR(captureGraphBuilder.RenderStream(PinCategory.Capture, MediaType.Video, capFilter, null, mux));
        previewCategory = PinCategory.Preview;
      }
      if (decoderFilter != null)
      {
        // Connecting in two steps, camera through the chosen decoder into the grabber and then
        // grabber to renderer, makes the graph use that decoder.
        hr = captureGraphBuilder.RenderStream(previewCategory, MediaType.Video, capFilter, decoderFilter, grabberFilter);
        DsError.ThrowExceptionForHR(hr);
        hr = captureGraphBuilder.RenderStream(null, MediaType.Video, grabberFilter, null, renderer);
      }
      else
      {
        // Auto: RenderStream puts in the decoder it finds.
        hr = captureGraphBuilder.RenderStream(previewCategory, MediaType.Video, capFilter, grabberFilter, renderer);
      }
      // Checks the last RenderStream of either branch.
      DsError.ThrowExceptionForHR(hr);

      // Graph events are reported to the form.
      DsError.ThrowExceptionForHR(mediaEvent.SetNotifyWindow(owner.Handle, WM_GRAPHNOTIFY, IntPtr.Zero));
      // Fits the video to the picture box at once, before the first resize event.
      ResizeVideoWindow();
    }

    /// <summary>
    /// Lists the camera's formats grouped by size, and sets the asked one, else the camera's first.
    /// </summary>
    private void SetFormat(int width, int height, long avgTimePerFrame)
    {
      // chosen stays 0 when nothing matches, so the camera's first capability is used.
      int count, size, chosen = 0;
      bool found = false;
      AMMediaType mt;
      DsError.ThrowExceptionForHR(streamConfig.GetNumberOfCapabilities(out count, out size));
      // One buffer of the size the pin reports serves every GetStreamCaps call.
      IntPtr caps = Marshal.AllocCoTaskMem(size);
      try
      {
        frameModes = new ArrayList();
        for (int i = 0; i < count; i++)
        {
          DsError.ThrowExceptionForHR(streamConfig.GetStreamCaps(i, out mt, caps));
          VideoInfoHeader vih = (VideoInfoHeader)Marshal.PtrToStructure(mt.formatPtr, typeof(VideoInfoHeader));
          DsUtils.FreeAMMediaType(mt);
          AddFrameMode(new Size(vih.BmiHeader.Width, vih.BmiHeader.Height), vih.AvgTimePerFrame);
          // A duration of 0 takes the size's first rate.
          if (!found && (vih.BmiHeader.Width == width) && (vih.BmiHeader.Height == height) &&
              ((vih.AvgTimePerFrame == avgTimePerFrame) || (avgTimePerFrame == 0)))
          {
            chosen = i;
            found = true;
          }
        }
        // Fetched again because each media type from the loop was freed right after it was read.
        DsError.ThrowExceptionForHR(streamConfig.GetStreamCaps(chosen, out mt, caps));
        // hr is kept until mt is freed, so the media type is released even when SetFormat fails.
        int hr = streamConfig.SetFormat(mt);
        DsUtils.FreeAMMediaType(mt);
        DsError.ThrowExceptionForHR(hr);
      }
      finally
      {
        Marshal.FreeCoTaskMem(caps);
      }
    }

    /// <summary>
    /// Each frame mode is an ArrayList { long[] frame durations, Size }.
    /// </summary>
    private void AddFrameMode(Size s, long avgTimePerFrame)
    {
      // Example: capabilities 640x480 at 333333, 640x480 at 666666 and 320x240 at 333333 give two
      // entries, {[333333, 666666], 640x480} and {[333333], 320x240}.
      foreach (ArrayList field in frameModes)
      {
        if ((Size)field[1] == s)
        {
          long[] old = (long[])field[0];
          // The array grows by copying, which keeps the durations in capability order.
          long[] durations = new long[old.Length + 1];
          old.CopyTo(durations, 0);
          durations[old.Length] = avgTimePerFrame;
          field[0] = durations;
          return;
        }
      }
      ArrayList mode = new ArrayList();
      mode.Add(new long[] { avgTimePerFrame });
      mode.Add(s);
      frameModes.Add(mode);
    }

    private void Rebuild(int width, int height, long avgTimePerFrame, string aviFile)
    {
      // Order matters: the graph is stopped before its filters are removed, and the filters are
      // removed while graphBuilder still exists.
      StopRenderGraph();
      RemoveAllFilter();
      ReleaseGraph();
      BuildGraph(width, height, avgTimePerFrame, aviFile);
      RenderGraph();
    }

    private static void Release(object o)
    {
      // Only real COM objects are released.
      if ((o != null) && Marshal.IsComObject(o)) { Marshal.ReleaseComObject(o); }
    }

    /// <summary>
    /// Only the two builders are released here; the other fields are only cleared.
    /// </summary>
    private void ReleaseGraph()
    {
      Release(captureGraphBuilder);
      Release(graphBuilder);
      captureGraphBuilder = null;
      graphBuilder = null;
      mediaControl = null;
      mediaEvent = null;
      capFilter = null;
      streamConfig = null;
      cameraControl = null;
      sampleGrabber = null;
      qualProp = null;
      windowlctl = null;
    }

    public void RenderGraph()
    {
      int hr = mediaControl.Run();
      // Checked before the generic throw, so callers get the specific exception for a camera held
      // by another program.
      if (hr == E_DEVICE_IN_USE) { throw new DeviceInUseException(); }
      DsError.ThrowExceptionForHR(hr);
    }

    public void StopRenderGraph()
    {
      // Does nothing before a build or after ReleaseGraph.
      if (mediaControl != null) { mediaControl.Stop(); }
    }

    public void RemoveAllFilter()
    {
      // Nothing can be removed once ReleaseGraph has cleared the graph.
      if (graphBuilder == null) { return; }
      foreach (IBaseFilter filter in filters)
      {
        graphBuilder.RemoveFilter(filter);
        Release(filter);
      }
      filters.Clear();
    }

    public void Dispose()
    {
      StopRenderGraph();
      RemoveAllFilter();
      // Detaches the owner window before release; a message still queued then finds mediaEvent
      // null in HandleGraphEvent.
      if (mediaEvent != null) { mediaEvent.SetNotifyWindow(IntPtr.Zero, 0, IntPtr.Zero); }
      ReleaseGraph();
    }

    /// <summary>
    /// Reports graph events; the camera's removal is thrown as CameraRemovedException.
    /// </summary>
    public void HandleGraphEvent()
    {
      EventCode code;
      IntPtr param1, param2;
      if (mediaEvent == null) { return; }
      // With timeout 0 GetEvent returns at once, and a nonzero result means the queue is empty.
      while (mediaEvent.GetEvent(out code, out param1, out param2, 0) == 0)
      {
        // Parameters are freed before the check, so throwing on DeviceLost leaks nothing; every
        // other event is dropped.
        mediaEvent.FreeEventParams(code, param1, param2);
        if (code == EventCode.DeviceLost) { throw new CameraRemovedException(); }
      }
    }
    #endregion

    #region Video window, format and frame rate
    public void ResizeVideoWindow()
    {
      // A null source rectangle shows the whole frame, scaled to the picture box's client area;
      // call this again after every resize.
      if (windowlctl != null) { windowlctl.SetVideoPosition(null, new DsRect(image.ClientRectangle)); }
    }

    public int CurrWidth
    {
      get { return currWidth; }
    }

    public int CurrHeight
    {
      get { return currHeight; }
    }

    public long CurrAvgTimePerFrame
    {
      get { return currAvgTimePerFrame; }
    }

    public bool StreamConfigSupported
    {
      get { return streamConfig != null; }
    }

    public ArrayList SupportedFrameModes
    {
      // The returned list is replaced rather than updated when the graph is rebuilt.
      get { return frameModes; }
    }

    /// <param name="avgTimePerFrame">0 takes the size's only rate.</param>
    public void ChangeFrameMode(int width, int height, int avgTimePerFrame)
    {
      // Rebuilds without a file, so a running recording ends; the int duration widens to long.
      Rebuild(width, height, avgTimePerFrame, null);
    }

    /// <summary>
    /// The renderer's frames per second
    /// </summary>
    public double getAvgFramerate()
    {
      int rate = 0;
      // Without the renderer's quality interface, rate stays 0 and 0.0 is returned.
      if (qualProp != null) { qualProp.get_AvgFrameRate(out rate); }
      // The renderer counts in hundredths.
      return Math.Round(rate / 100.0, 1);
    }
    #endregion

    #region Snapshot and recording
    /// <summary>
    /// The grabber's current frame, its rows in buffer order (bottom-up).
    /// </summary>
    public Bitmap Cap()
    {
      int size = 0;
      // The first call passes no buffer and only reports the frame size in bytes.
      DsError.ThrowExceptionForHR(sampleGrabber.GetCurrentBuffer(ref size, IntPtr.Zero));
      IntPtr buffer = Marshal.AllocCoTaskMem(size);
      try
      {
        DsError.ThrowExceptionForHR(sampleGrabber.GetCurrentBuffer(ref size, buffer));
        byte[] data = new byte[size];
        Marshal.Copy(buffer, data, 0, size);
        // RGB24 rows are padded to four bytes.
        int stride = (currWidth * 3 + 3) & ~3;
        Bitmap bm = new Bitmap(currWidth, currHeight, PixelFormat.Format24bppRgb);
        BitmapData bd = bm.LockBits(new Rectangle(0, 0, currWidth, currHeight), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
        // Rows are copied one at a time and only the pixel bytes are taken, so the source padding
        // is dropped: width 641 copies 1923 of every 1924 bytes.
        for (int y = 0; y < currHeight; y++)
        {
          Marshal.Copy(data, y * stride, bd.Scan0 + y * bd.Stride, currWidth * 3);
        }
        bm.UnlockBits(bd);
        // The caller owns the bitmap, which is still bottom-up.
        return bm;
      }
      finally
      {
        Marshal.FreeCoTaskMem(buffer);
      }
    }

    public void StartRecording(string file)
    {
      // Rebuilds with the current mode and the file; the graph stops during the rebuild, then the
      // picture comes from the preview pin.
      Rebuild(currWidth, currHeight, currAvgTimePerFrame, file);
    }

    public void StopRecording()
    {
      // The mux is removed with the other filters and the graph is built again for preview only.
      Rebuild(currWidth, currHeight, currAvgTimePerFrame, null);
    }
    #endregion

    #region Camera control: zoom and focus
    private bool GetRange(CameraControlProperty property, out int max)
    {
      int min, step, def;
      CameraControlFlags flags;
      // max starts at 0, so the _Max getters return 0 when there is no camera control.
      max = 0;
      return (cameraControl != null) && (cameraControl.GetRange(property, out min, out max, out step, out def, out flags) == 0);
    }

    public bool ZoomSupported
    {
      // Support only means that GetRange succeeds for the property; the range itself is discarded.
      get { int max; return GetRange(CameraControlProperty.Zoom, out max); }
    }

    public bool ZoomRelativeSupported
    {
      get { int max; return GetRange(ZoomRelative, out max); }
    }

    public bool FocusSupported
    {
      get { int max; return GetRange(CameraControlProperty.Focus, out max); }
    }

    public bool FocusRelativeSupported
    {
      get { int max; return GetRange(FocusRelative, out max); }
    }

    public int getZoomRelative_Max()
    {
      int max;
      GetRange(ZoomRelative, out max);
      return max;
    }

    public int getFocusRelative_Max()
    {
      int max;
      GetRange(FocusRelative, out max);
      return max;
    }

    /// <summary>
    /// The zoom keeps moving at this speed until it is set to 0.
    /// </summary>
    public void setZoomRelative_Value(int value)
    {
      // Needs a camera control on the capture filter, which ZoomRelativeSupported reports.
      DsError.ThrowExceptionForHR(cameraControl.Set(ZoomRelative, value, CameraControlFlags.Manual));
    }

    public void setFocusRelative_Value(int value)
    {
      // Needs a camera control on the capture filter, which FocusRelativeSupported reports.
      DsError.ThrowExceptionForHR(cameraControl.Set(FocusRelative, value, CameraControlFlags.Manual));
    }

    public bool getFocus_Auto()
    {
      int value;
      CameraControlFlags flags;
      // Returns false both for manual focus and when focus cannot be read.
      if ((cameraControl == null) || (cameraControl.Get(CameraControlProperty.Focus, out value, out flags) != 0)) { return false; }
      return (flags & CameraControlFlags.Auto) != 0;
    }

    public void setFocus_Auto(bool auto)
    {
      int value;
      CameraControlFlags flags;
      // The current value is passed back unchanged, so only the auto/manual flag changes.
      DsError.ThrowExceptionForHR(cameraControl.Get(CameraControlProperty.Focus, out value, out flags));
      DsError.ThrowExceptionForHR(cameraControl.Set(CameraControlProperty.Focus, value, auto ? CameraControlFlags.Auto : CameraControlFlags.Manual));
    }
    #endregion

    #region Camera's own property set
    private int SetCameraProperty(int id, int value)
    {
      IKsPropertySet ks = capFilter as IKsPropertySet;
      // Returning an HRESULT lets callers throw through DsError as for any other failure.
      if (ks == null) { return unchecked((int)0x80004002); } // E_NOINTERFACE
      // The value goes out as a 4-byte integer in unmanaged memory, which is freed in finally.
      IntPtr data = Marshal.AllocCoTaskMem(4);
      try
      {
        Marshal.WriteInt32(data, value);
        return ks.Set(PROPSETID_CAMERA, id, IntPtr.Zero, 0, data, 4);
      }
      finally
      {
        Marshal.FreeCoTaskMem(data);
      }
    }

    public void sendKey(SendKeyMsg key)
    {
      // Key codes are the SendKeyMsg numbers, from 1 for KEY_MENU to 6 for KEY_STOREIMAGE.
      DsError.ThrowExceptionForHR(SetCameraProperty(PROP_KEY, (int)key));
    }

    public void setLanguage(Language language)
    {
      DsError.ThrowExceptionForHR(SetCameraProperty(PROP_LANGUAGE, (int)language));
    }

    /// <summary>
    /// Recording is offered only from the firmware that fixed it.
    /// </summary>
    public bool RecordBugFixed
    {
      get
      {
        IKsPropertySet ks = capFilter as IKsPropertySet;
        if (ks == null) { return false; }
        IntPtr data = Marshal.AllocCoTaskMem(4);
        try
        {
          int returned;
          // A failed read counts as the old firmware, so recording is not offered.
          if (ks.Get(PROPSETID_CAMERA, PROP_FIRMWARE, IntPtr.Zero, 0, data, 4, out returned) != 0) { return false; }
          // The four bytes read are compared as one integer.
          return Marshal.ReadInt32(data) >= RECORD_BUG_FIXED_FIRMWARE;
        }
        finally
        {
          Marshal.FreeCoTaskMem(data);
        }
      }
    }
    #endregion

    #region Property page
    public bool PropertyPageSupported
    {
      // True only when capFilter is set and exposes the interface.
      get { return capFilter is ISpecifyPropertyPages; }
    }

    /// <summary>
    /// Shows the camera's property pages in the system's property frame.
    /// </summary>
    public void DisplayPropertyPage(IntPtr hwnd)
    {
      ISpecifyPropertyPages pages = capFilter as ISpecifyPropertyPages;
      if (pages == null) { return; }
      DsCAUUID cauuid;
      // pElems is allocated by the filter and must be freed with FreeCoTaskMem, as the finally
      // block does.
      DsError.ThrowExceptionForHR(pages.GetPages(out cauuid));
      object o = capFilter;
      try
      {
        // The camera filter is the single object shown; the frame is modal, so the page list is
        // freed only after it closes.
        OleAut32.OleCreatePropertyFrame(hwnd, 0, 0, device.Name, 1, ref o, cauuid.cElems, cauuid.pElems, 0, 0, IntPtr.Zero);
      }
      finally
      {
        Marshal.FreeCoTaskMem(cauuid.pElems);
      }
    }
    #endregion
  }
}
