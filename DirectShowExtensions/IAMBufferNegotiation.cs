using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using DirectShowLib;

namespace DirectShowExtensions
{
    /// <summary>
    /// IAMBufferNegotiation
    /// </summary>
    [Guid("56ED71A0-AF5F-11D0-B3F0-00AA003761C5"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IAMBufferNegotiation
    {
        /// <summary>
        /// SuggestAllocatorProperties
        /// </summary>
        /// <param name="pprop">AllocatorProperties: suggested by the downstream filter.The upstream filter may modify the structure to make a counterproposal.</param>
        /// <returns>If successful, returns S_OK; otherwise, returns an HRESULT error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int SuggestAllocatorProperties([In] AllocatorProperties pprop);

        /// <summary>
        /// GetAllocatorProperties
        /// </summary>
        /// <param name="pprop">AllocatorProperties: final allocator properties. </param>
        /// <returns>If successful, returns S_OK; otherwise, returns an HRESULT error code.</returns>
        [MethodImpl(MethodImplOptions.PreserveSig)]
        int GetAllocatorProperties([Out] AllocatorProperties pprop);
    }
}
