/*
 * Checks a file's embedded Authenticode signature by calling WinVerifyTrust with the generic
 * verify action, no UI and no revocation check. The path is marshaled into an unmanaged
 * WINTRUST_FILE_INFO block that WINTRUST_DATA points at, and that block is released after the
 * call. The raw status is returned, so Success is zero and any other value names the reason for
 * failure.
 */
using System;
using System.Runtime.InteropServices;
namespace CommonUtils.Win32Api
{
    /// <summary>
    /// WinVerifyTrust 的返回值
    /// </summary>
    public enum WinVerifyTrustResult : uint
    {
        Success = 0,
        ProviderUnknown = 0x800B0001,
        ActionUnknown = 0x800B0002,
        SubjectFormUnknown = 0x800B0003,
        SubjectNotTrusted = 0x800B0004,
        FileNotSigned = 0x800B0100,
        SubjectCertExpired = 0x800B0101,
        UntrustedRoot = 0x800B0109,
        SubjectCertificateRevoked = 0x800B010C,
        SubjectExplicitlyDistrusted = 0x800B0111,
        SignatureOrFileCorrupt = 0x80096010
    }

    public class WinTrust
    {
        private static readonly Guid WINTRUST_ACTION_GENERIC_VERIFY_V2 = new Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
        private const uint WTD_UI_NONE = 2;
        private const uint WTD_REVOKE_NONE = 0;
        private const uint WTD_CHOICE_FILE = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_FILE_INFO
        {
            public uint cbStruct;
            [MarshalAs(UnmanagedType.LPWStr)] public string pcwszFilePath;
            public IntPtr hFile;
            public IntPtr pgKnownSubject;
        }

        /// <summary>
        /// Fields must stay in native order with these types, and cbStruct tells WinVerifyTrust how
        /// large the passed struct is.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct WINTRUST_DATA
        {
            public uint cbStruct;
            public IntPtr pPolicyCallbackData;
            public IntPtr pSIPClientData;
            public uint dwUIChoice;
            public uint fdwRevocationChecks;
            public uint dwUnionChoice;
            public IntPtr pFile;
            public uint dwStateAction;
            public IntPtr hWVTStateData;
            public IntPtr pwszURLReference;
            public uint dwProvFlags;
            public uint dwUIContext;
        }

        [DllImport("wintrust.dll", ExactSpelling = true)]
        private static extern WinVerifyTrustResult WinVerifyTrust(IntPtr hwnd, ref Guid pgActionID, ref WINTRUST_DATA pWVTData);

        /// <summary>
        /// 校验文件的嵌入签名（无界面，不检查吊销）
        /// </summary>
        public static WinVerifyTrustResult VerifyEmbeddedSignature(string path)
        {
            var fileInfo = new WINTRUST_FILE_INFO { cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_FILE_INFO)), pcwszFilePath = path };
            // The file info has to live in unmanaged memory because WINTRUST_DATA holds it only as
            // a pointer.
            IntPtr pFile = Marshal.AllocHGlobal((int)fileInfo.cbStruct);
            try
            {
                // false because the new block holds nothing to free before the copy.
                Marshal.StructureToPtr(fileInfo, pFile, false);
                var data = new WINTRUST_DATA
                {
                    cbStruct = (uint)Marshal.SizeOf(typeof(WINTRUST_DATA)),
                    dwUIChoice = WTD_UI_NONE,
                    fdwRevocationChecks = WTD_REVOKE_NONE,
                    dwUnionChoice = WTD_CHOICE_FILE,
                    pFile = pFile
                };
                Guid action = WINTRUST_ACTION_GENERIC_VERIFY_V2;
                // A zero hwnd means no parent window; with WTD_UI_NONE no dialog is shown anyway.
                return WinVerifyTrust(IntPtr.Zero, ref action, ref data);
            }
            finally
            {
                // DestroyStructure frees the unmanaged path string that StructureToPtr allocated,
                // and only then is the block itself freed.
                Marshal.DestroyStructure(pFile, typeof(WINTRUST_FILE_INFO));
                Marshal.FreeHGlobal(pFile);
            }
        }
    }
}
