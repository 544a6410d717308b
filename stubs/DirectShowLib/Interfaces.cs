// Stand-in for DirectShowLib, which no package registry here serves: the DirectShow interfaces
// that the viewer calls, with DirectShowLib's names, and only the members that are called.
using System;
using System.Runtime.InteropServices;

namespace DirectShowLib
{
    /// <summary>
    /// Empty here, whereas DirectShowLib's IBaseFilter carries the filter methods such as Stop,
    /// Run, EnumPins and JoinFilterGraph; code can only hold this type, pass it on or cast it to
    /// another interface.
    /// </summary>
    [Guid("56a86895-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IBaseFilter
    {
    }

    [Guid("a2104830-7c70-11cf-8bce-00aa00a3f1a6"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFileSinkFilter
    {
    }

    [Guid("56a868a9-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGraphBuilder
    {
        [PreserveSig]
        int AddFilter([In] IBaseFilter pFilter, [In, MarshalAs(UnmanagedType.LPWStr)] string pName);

        [PreserveSig]
        int RemoveFilter([In] IBaseFilter pFilter);
    }

    [Guid("36b73882-c2c8-11cf-8b46-00805f6cef60"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IFilterGraph2 : IGraphBuilder
    {
        [PreserveSig]
        int AddSourceFilterForMoniker([In] object pMoniker, [In] object pCtx,
            [In, MarshalAs(UnmanagedType.LPWStr)] string lpcwstrFilterName, [Out] out IBaseFilter ppFilter);
    }

    [Guid("93E5A4E0-2D50-11d2-ABFA-00A0C9C6E38D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICaptureGraphBuilder2
    {
        [PreserveSig]
        int SetFiltergraph([In] IGraphBuilder pfg);

        [PreserveSig]
        int SetOutputFileName([In] Guid pType, [In, MarshalAs(UnmanagedType.LPWStr)] string lpstrFile,
            [Out] out IBaseFilter ppbf, [Out] out IFileSinkFilter ppSink);

        [PreserveSig]
        int FindInterface([In] DsGuid pCategory, [In] DsGuid pType, [In] IBaseFilter pbf, [In] Guid riid,
            [Out, MarshalAs(UnmanagedType.IUnknown)] out object ppint);

        [PreserveSig]
        int RenderStream([In] DsGuid PinCategory, [In] DsGuid MediaType, [In, MarshalAs(UnmanagedType.IUnknown)] object pSource,
            [In] IBaseFilter pfCompressor, [In] IBaseFilter pfRenderer);
    }

    [Guid("56a868b1-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMediaControl
    {
        [PreserveSig]
        int Run();

        [PreserveSig]
        int Stop();
    }

    [Guid("56a868c0-0ad4-11ce-b03a-0020af0ba770"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface IMediaEventEx
    {
        [PreserveSig]
        int GetEvent([Out] out EventCode lEventCode, [Out] out IntPtr lParam1, [Out] out IntPtr lParam2, [In] int msTimeout);

        [PreserveSig]
        int FreeEventParams([In] EventCode lEventCode, [In] IntPtr lParam1, [In] IntPtr lParam2);

        [PreserveSig]
        int SetNotifyWindow([In] IntPtr hwnd, [In] int lMsg, [In] IntPtr lInstanceData);
    }

    [Guid("C6E13340-30AC-11d0-A18C-00A0C9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMStreamConfig
    {
        [PreserveSig]
        int SetFormat([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);

        [PreserveSig]
        int GetFormat([Out] out AMMediaType pmt);

        [PreserveSig]
        int GetNumberOfCapabilities(out int piCount, out int piSize);

        [PreserveSig]
        int GetStreamCaps([In] int iIndex, [Out] out AMMediaType ppmt, [In] IntPtr pSCC);
    }

    [Guid("C6E13370-30AC-11d0-A18C-00A0C9118956"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMCameraControl
    {
        [PreserveSig]
        int GetRange([In] CameraControlProperty Property, [Out] out int pMin, [Out] out int pMax, [Out] out int pSteppingDelta,
            [Out] out int pDefault, [Out] out CameraControlFlags pCapsFlags);

        [PreserveSig]
        int Set([In] CameraControlProperty Property, [In] int lValue, [In] CameraControlFlags Flags);

        [PreserveSig]
        int Get([In] CameraControlProperty Property, [Out] out int lValue, [Out] out CameraControlFlags Flags);
    }

    [Guid("31EFAC30-515C-11d0-A9AA-00AA0061BE93"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IKsPropertySet
    {
        [PreserveSig]
        int Set([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidPropSet, [In] int dwPropID, [In] IntPtr pInstanceData,
            [In] int cbInstanceData, [In] IntPtr pPropData, [In] int cbPropData);

        [PreserveSig]
        int Get([In, MarshalAs(UnmanagedType.LPStruct)] Guid guidPropSet, [In] int dwPropID, [In] IntPtr pInstanceData,
            [In] int cbInstanceData, [In] IntPtr pPropData, [In] int cbPropData, [Out] out int pcbReturned);
    }

    /// <summary>
    /// DirectShowLib declares SetOneShot before SetMediaType and GetConnectedMediaType between
    /// SetMediaType and SetBufferSamples; here they are absent, so the methods' order differs from
    /// the system interface.
    /// </summary>
    [Guid("6B652FFF-11FE-4fce-92AD-0266B5D7C78F"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISampleGrabber
    {
        [PreserveSig]
        int SetMediaType([In, MarshalAs(UnmanagedType.LPStruct)] AMMediaType pmt);

        [PreserveSig]
        int SetBufferSamples([In, MarshalAs(UnmanagedType.Bool)] bool BufferThem);

        [PreserveSig]
        int GetCurrentBuffer(ref int pBufferSize, IntPtr pBuffer);
    }

    [Guid("5a804648-4f66-4867-9c43-4f5c822cf1b8"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVMRFilterConfig9
    {
        [PreserveSig]
        int SetRenderingMode([In] VMR9Mode Mode);
    }

    [Guid("8f537d09-f85e-4414-b23b-502e54c79927"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IVMRWindowlessControl9
    {
        [PreserveSig]
        int SetVideoPosition([In] DsRect lpSRCRect, [In] DsRect lpDSTRect);

        [PreserveSig]
        int SetVideoClippingWindow([In] IntPtr hwnd);

        [PreserveSig]
        int RepaintVideo([In] IntPtr hwnd, [In] IntPtr hdc);
    }

    [Guid("1bd0ecb0-f8e2-11ce-aac6-0020af0b99a3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IQualProp
    {
        [PreserveSig]
        int get_AvgFrameRate([Out] out int piAvgFrameRate);
    }

    [Guid("B196B28B-BAB4-101A-B69C-00AA00341D07"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISpecifyPropertyPages
    {
        [PreserveSig]
        int GetPages(out DsCAUUID pPages);
    }
}
