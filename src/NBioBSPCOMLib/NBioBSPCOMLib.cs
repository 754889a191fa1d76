/*
 * COM interop declarations for a biometric library: two event delegates and three dispatch
 * interfaces covering device control, capture and matching. Each type carries TypeIdentifier, so
 * it is matched to the COM type by GUID and name rather than by assembly. Calls are routed by the
 * DispId numbers, so changing one calls a different COM member, while reordering members changes
 * nothing.
 */
namespace NBioBSPCOMLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Capture event delegate; the COM source passes a single Quality integer.
    /// </summary>
    [TypeIdentifier("a4b390f0-7679-46bd-80ed-82366fcf023d", "NBioBSPCOMLib._INBioBSPEvents_OnCaptureEventEventHandler")]
    public delegate void _INBioBSPEvents_OnCaptureEventEventHandler([In] int Quality);

    [TypeIdentifier("a4b390f0-7679-46bd-80ed-82366fcf023d", "NBioBSPCOMLib._INBioBSPEvents_OnEnrollEventEventHandler")]
    public delegate void _INBioBSPEvents_OnEnrollEventEventHandler([In] int EventID);

    /// <summary>
    /// Open and Close take a device id; ErrorCode and ErrorDescription are read-only properties,
    /// separate from the void calls.
    /// </summary>
    [ComImport, Guid("5CE7E823-C269-415A-9F05-7593540AB065"), TypeIdentifier]
    public interface IDevice
    {
        [DispId(1)]
        int ErrorCode { get; }

        [DispId(2)]
        string ErrorDescription { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x17)]
        void Open(int nDeviceID);
        [DispId(0x18)]
        void Close(int nDeviceID);
    }
    
    [ComImport, TypeIdentifier, Guid("FB907640-E03F-4B58-AA0C-2699F3F64445")]
    public interface IExtraction
    {
        [DispId(3)]
        string TextEncodeFIR { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(8)]
        int DefaultTimeout { get; [param: In] set; }

        [DispId(13)]
        int WindowStyle { get; [param: In] set; }

        [DispId(0x10)]
        int FingerWnd { get; [param: In] set; }

        /// <summary>
        /// Foreground and background colours cross the COM boundary as BSTR strings, not as colour
        /// values.
        /// </summary>
        [DispId(0x13)]
        string FPForeColor { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr), In] set; }

        [DispId(20)]
        string FPBackColor { [return: MarshalAs(UnmanagedType.BStr)] get; [param: MarshalAs(UnmanagedType.BStr), In] set; }

        /// <summary>
        /// nPurpose is Optional, so callers may omit it.
        /// </summary>
        [DispId(22)]
        void Capture([Optional, In] int nPurpose);
    }

    [ComImport, TypeIdentifier, Guid("51C9F6C0-FE11-42E2-B0FD-32287D33FDAC")]
    public interface IMatching
    {
        [DispId(1)]
        int ErrorCode { get; }

        [DispId(2)]
        string ErrorDescription { [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(3)]
        int MatchingResult { get; }

        /// <summary>
        /// Both FIR arguments are marshalled as VARIANTs; the method returns nothing, and the
        /// outcome is exposed through MatchingResult.
        /// </summary>
        [DispId(0x19)]
        void VerifyMatch([MarshalAs(UnmanagedType.Struct)] object processedFIR, [MarshalAs(UnmanagedType.Struct)] object storedFIR);
    }
}
