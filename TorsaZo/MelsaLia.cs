/*
 * Registers MelsaLia with MEF as the IUWDBootstrapper export. When the base bootstrapper asks for
 * its model, it gathers this object, the inherited engine, command, logging, file-system, XML,
 * registry and OS helpers, and the parsed command line into one context, which it hands to a
 * TorritixUWDInstallBundle.
 */
using BootstrapperUX;
using BootstrapperUX.Models;
using CommonUtils.OsCommandLine;
using TorsaZo.Models;
using System.ComponentModel.Composition;
using UWDBootstrapper_Common;

namespace TorsaZo
{
    [Export(typeof(IUWDBootstrapper))]
    public class MelsaLia : UWDBootstrapper
    {
        protected override void InitializeModel(ICommandLineParser cmdParser)
        {
            var uwdInstallBundleContext = new UWDInstallBundleContext
            {
                InteractionService = this,
                EngineWrapper = this.EngineWrapper,
                CommandWrapper = this.CommandWrapper,
                Logger = m_logger,
                CmdParser = cmdParser,
                FileSystem = m_fileSystem,
                XmlDocumentWrapperProvider = m_xmlDocumentWrapperProvider,
                RegistryKeyWrapperProvider = m_registryKeyWrapperProvider,
                OsSystem = m_osSystem
            };
            // The new bundle becomes the Model and gets its services only through this context, so
            // anything not set in the initializer above stays unset for it.
            this.Model = new TorritixUWDInstallBundle(uwdInstallBundleContext);
        }
    }
}
