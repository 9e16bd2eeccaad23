// Stand-in for the bootstrapper UX framework's models: only what TorsaZo uses.
using System;
using CommonUtils.OsCommandLine;
using CommonUtils.OsDebugLog;
using CommonUtils.OsSystem;

namespace BootstrapperUX.Models
{
    public enum ReturnCode
    {
        Success = 0,
        TorritixFailure = 1603,
        BundleInValidHardware = 1625
    }

    public enum InstallBundleResult
    {
        Unknown,
        Fail
    }

    public class BundleSettings
    {
        public string PreInstallHookDLL { get; set; }
    }

    public class BundlePaths
    {
        public string StartupPath { get; set; }
    }

    public class UWDInstallBundleContext
    {
        public object InteractionService { get; set; }
        public Engine EngineWrapper { get; set; }
        public object CommandWrapper { get; set; }
        public OsDebugLogger Logger { get; set; }
        public ICommandLineParser CmdParser { get; set; }
        public object FileSystem { get; set; }
        public object XmlDocumentWrapperProvider { get; set; }
        public object RegistryKeyWrapperProvider { get; set; }
        public OsSystemWrapper OsSystem { get; set; }
    }

    public class UWDInstallBundle
    {
        public UWDInstallBundle(UWDInstallBundleContext context)
        {
            EngineWrapper = context.EngineWrapper;
            Logger = context.Logger;
            BundleSettings = new BundleSettings { PreInstallHookDLL = context.CmdParser.GetValue("hook") };
            // The bootstrapper starts from the host's own folder.
            BundlePaths = new BundlePaths { StartupPath = AppDomain.CurrentDomain.BaseDirectory };
            IsInstalled = context.CmdParser.HasSwitch("installed");
            FCode = context.CmdParser.HasSwitch("fcode");
        }

        protected Engine EngineWrapper { get; }
        protected OsDebugLogger Logger { get; }
        public BundleSettings BundleSettings { get; }
        public BundlePaths BundlePaths { get; }
        public bool IsInstalled { get; }
        public bool FCode { get; }
        public ReturnCode ReturnCode { get; set; }
        public string ResultMessage { get; set; }
        public InstallBundleResult Result { get; set; }

        /// <summary>
        /// The stand-in has no string tables: the id is the string.
        /// </summary>
        protected string GetLocalizedString(string id)
        {
            return id;
        }

        /// <summary>
        /// The framework's own launch conditions: the stand-in has none.
        /// </summary>
        public virtual bool EvaluateLaunchConditions()
        {
            return true;
        }
    }
}
