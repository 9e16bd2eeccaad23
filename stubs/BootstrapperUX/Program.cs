// Stand-in for the bootstrapper UX framework's host and setup engine: composes the plug-in in its
// own folder, builds its model from the command line and runs the launch conditions.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using BootstrapperUX.Models;
using CommonUtils.OsCommandLine;
using UWDBootstrapper_Common;

namespace BootstrapperUX
{
    /// <summary>
    /// The setup engine: string variables that the host sets.
    /// </summary>
    public class Engine
    {
        public Dictionary<string, string> Variables { get; } = new Dictionary<string, string>();

        public string GetStringVariable(string name)
        {
            string value;
            Variables.TryGetValue(name, out value);
            return value;
        }
    }

    public class Program
    {
        /// <summary>
        /// usage: BootstrapperUX.exe -log Setup.log [-hook PreInstallHook] [-installed] [-fcode]
        /// </summary>
        public static void Main(string[] args)
        {
            var parser = new CommandLineParser(args);
            if (parser.GetValue("log") != null)
            {
                Trace.Listeners.Add(new TextWriterTraceListener(parser.GetValue("log")));
                Trace.AutoFlush = true;
            }
            UWDInstallBundle bundle = Compose(AppDomain.CurrentDomain.BaseDirectory).Start(parser);
            Console.WriteLine("EvaluateLaunchConditions: {0}", bundle.EvaluateLaunchConditions());
            Console.WriteLine("ReturnCode: {0}", bundle.ReturnCode);
            Console.WriteLine("ResultMessage: {0}", bundle.ResultMessage);
            Console.WriteLine("Result: {0}", bundle.Result);
        }

        /// <summary>
        /// The one IUWDBootstrapper that the plug-ins in folder export.
        /// </summary>
        public static IUWDBootstrapper Compose(string folder)
        {
            using (var catalog = new DirectoryCatalog(folder))
            using (var container = new CompositionContainer(catalog))
            {
                return container.GetExportedValue<IUWDBootstrapper>();
            }
        }
    }
}
