// Stand-in for the bootstrapper UX framework's plug-in base: only what TorsaZo uses.
using BootstrapperUX;
using BootstrapperUX.Models;
using CommonUtils.OsCommandLine;
using CommonUtils.OsDebugLog;
using CommonUtils.OsSystem;

namespace UWDBootstrapper_Common
{
    /// <summary>
    /// The one call the host makes on the plug-in it composed: build the model.
    /// </summary>
    public interface IUWDBootstrapper
    {
        UWDInstallBundle Start(ICommandLineParser cmdParser);
    }

    public abstract class UWDBootstrapper : IUWDBootstrapper
    {
        protected OsDebugLogger m_logger = new OsDebugLogger();
        protected object m_fileSystem;
        protected object m_xmlDocumentWrapperProvider;
        protected object m_registryKeyWrapperProvider;
        protected OsSystemWrapper m_osSystem = new OsSystemWrapper();

        protected Engine EngineWrapper { get; private set; }
        protected object CommandWrapper { get; set; }
        protected UWDInstallBundle Model { get; set; }

        public UWDInstallBundle Start(ICommandLineParser cmdParser)
        {
            EngineWrapper = new Engine();
            EngineWrapper.Variables["WixBundleLog"] = cmdParser.GetValue("log");
            InitializeModel(cmdParser);
            return Model;
        }

        protected abstract void InitializeModel(ICommandLineParser cmdParser);
    }
}
