/*
 * Adds a pre-install machine check to the install bundle. Unless FCode is set,
 * EvaluateLaunchConditions first runs PreInstallHookValidation. That method finds the hook DLL
 * named in the bundle settings beside the bootstrapper, verifies its embedded signature, loads it,
 * asks ValidateMachine for a verdict and frees it again. ValidateMachine resolves the DLL's
 * export, derives a log path from the bundle log and calls the export through a marshalled
 * delegate. Each failure is turned into ReturnCode, ResultMessage and Result, and it stops the
 * base launch checks from running.
 */
using BootstrapperUX.Models;
using UWDBootstrapper_Common;
using CommonUtils.Win32Api;
using CommonUtils.OsSystem;
using CommonUtils.OsDebugLog;
using System.Runtime.InteropServices;
using System;
using System.IO;

namespace TorsaZo.Models
{
    public class TorritixUWDInstallBundle : UWDInstallBundle
    {
        /// <summary>
        /// The hook's data file, resolved against the bootstrapper's startup folder rather than the
        /// working directory.
        /// </summary>
        public const string IPRODATA = "iProData.ini";

        public TorritixUWDInstallBundle(UWDInstallBundleContext uwdInstallBundleContext) : base(uwdInstallBundleContext) { }

        /// <summary>
        /// Native shape expected of the ValidateMachine export: both paths go as wide strings, and
        /// the verdict comes back through the ref flag.
        /// </summary>
        private delegate UInt32 PreInstallHook([In, MarshalAs(UnmanagedType.LPWStr)] string iProDataPath,
                                               [In, MarshalAs(UnmanagedType.LPWStr)] string logFilePath,
                                               ref bool isMachineValidated);

        /// <summary>
        /// Returns true when no hook is configured, when the bundle is already installed, or when
        /// the hook accepts the machine; otherwise it sets failure state and returns false.
        /// </summary>
        private bool PreInstallHookValidation()
        {
            try
            {
                Logger.Log(LogLevel.INFO, "PreInstallHookValidation()");

                string phookdll = BundleSettings.PreInstallHookDLL;
                string iProData = IPRODATA;

                // The hook runs only for a fresh install with a non-empty DLL setting; a null or
                // empty setting, or an installed bundle, falls through to return true.
                if (phookdll != null && phookdll.Length > 0 && !this.IsInstalled)
                {
                    phookdll = phookdll.Trim();
                    iProData = iProData.Trim();

                    // Both files are expected in the startup location of the bootstrapper
                    phookdll = Path.Combine(this.BundlePaths.StartupPath, phookdll);
                    iProData = Path.Combine(this.BundlePaths.StartupPath, iProData);

                    Logger.Log(LogLevel.INFO, "phookdll = " + phookdll);
                    Logger.Log(LogLevel.INFO, "iProData = " + iProData);

                    if (!File.Exists(phookdll))
                    {
                        throw new Exception("DLL \"" + phookdll + "\" doesn't exist");
                    }

                    Logger.Log(LogLevel.INFO, "Verifying PreInstallHook signature");
                    // Any WinVerifyTrust result other than Success stops the DLL from being loaded
                    // and is reported through the catch block below.
                    var result = WinTrust.VerifyEmbeddedSignature(phookdll);
                    if (WinVerifyTrustResult.Success != result)
                    {
                        throw new Exception(string.Format("Couldn't verify the signature of \"{0}\", WinVerifyTrustResult = {1}", phookdll, result));
                    }

                    Logger.Log(LogLevel.INFO, "Loading DLL \"" + phookdll + "\"");

                    IntPtr pHookLib = Win32NativeApi.LoadLibrary(phookdll);

                    if (pHookLib == IntPtr.Zero)
                    {
                        throw new Exception("Failed to load DLL");
                    }
                    else
                    {
                        Logger.Log(LogLevel.INFO, "DLL was loaded");
                    }

                    // The library is freed even when ValidateMachine throws, and the exception is
                    // reported as a general failure below.
                    bool machineIsValid;
                    try
                    {
                        machineIsValid = ValidateMachine(pHookLib, iProData);
                    }
                    finally
                    {
                        Win32NativeApi.FreeLibrary(pHookLib);
                    }

                    // A hook that runs cleanly but rejects the machine gets its own return code
                    // and message, separate from the general failure in the catch block.
                    if (!machineIsValid)
                    {
                        ReturnCode = ReturnCode.BundleInValidHardware;
                        ResultMessage = GetLocalizedString("Error_1625");
                        Logger.Log(LogLevel.ERROR, string.Format("Forcing ReturnCode to {0} due to OEM DLL block.", ReturnCode));
                        Result = InstallBundleResult.Fail;
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every exception lands here, including a missing file, a failed signature check,
                // a failed load or a missing export.
                ReturnCode = ReturnCode.TorritixFailure;
                ResultMessage = GetLocalizedString("Error_1603");
                Logger.Log(LogLevel.ERROR, ex);
                Result = InstallBundleResult.Fail;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the export returns 0 and also sets the flag; a missing export
        /// throws instead of returning false.
        /// </summary>
        private bool ValidateMachine(IntPtr pHookLib, string iProData)
        {
            bool rc = false;
            Logger.Log(LogLevel.INFO, string.Format("ValidateMachine({0}, {1})", pHookLib, iProData));
            IntPtr pValidateMachine = Win32NativeApi.GetProcAddress(pHookLib, "ValidateMachine");
            if (pValidateMachine != IntPtr.Zero)
            {
                Logger.Log(LogLevel.INFO, "Validating machine...");
                // Starts false so the machine counts as rejected unless the hook sets it.
                bool isMachineValidated = false;
                string hookLogFile = EngineWrapper.GetStringVariable("WixBundleLog");
                // The hook log sits beside the bundle log with the last dot and everything after
                // it replaced, e.g. Setup.log becomes Setup_PreInstallHook.log; with no dot the
                // suffix is simply appended.
                int marker = hookLogFile.LastIndexOf(".");
                if (marker != -1)
                {
                    hookLogFile = hookLogFile.Substring(0, marker) + "_PreInstallHook.log";
                }
                else
                {
                    hookLogFile += "_PreInstallHook.log";
                }
                // Call ValidateMachine function to validate this machine
                var validateMachine = (PreInstallHook)Marshal.GetDelegateForFunctionPointer(pValidateMachine, typeof(PreInstallHook));
                UInt32 brv = validateMachine(iProData, hookLogFile, ref isMachineValidated);
                Logger.Log(LogLevel.INFO, string.Format("brv = {0}", brv));
                Logger.Log(LogLevel.INFO, string.Format("isMachineValidated = {0}", isMachineValidated));
                // A nonzero return rejects the machine even if the flag was set.
                if ((brv == 0) && isMachineValidated == true)
                {
                    rc = true;
                }
            }
            else
            {
                throw new Exception(string.Format("Failed to find ValidateMachine function, pValidateMachine = {0}", pValidateMachine));
            }
            return rc;
        }

        /// <summary>
        /// A failed hook check returns false before the base conditions run, leaving its ReturnCode
        /// and Result in place.
        /// </summary>
        public override bool EvaluateLaunchConditions()
        {
            if (!FCode)
            {
                if (!PreInstallHookValidation())
                {
                    return false;
                }
            }
            return base.EvaluateLaunchConditions();
        }

    }
}
