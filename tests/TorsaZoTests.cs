using System;
using System.IO;
using BootstrapperUX;
using BootstrapperUX.Models;
using CommonUtils.OsCommandLine;
using TorsaZo;
using TorsaZo.Models;
using Xunit;

namespace Tests
{
    public class TorsaZoTests
    {
        static readonly string HostFolder = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void HostComposesMelsaLiaWhichBuildsTheBundle()
        {
            // Composing from the test folder must yield a TorritixUWDInstallBundle, even from an
            // empty command line.
            var bundle = Program.Compose(HostFolder).Start(new CommandLineParser(new string[0]));
            Assert.IsType<TorritixUWDInstallBundle>(bundle);
        }

        // The bootstrapper starts in a folder of its own that holds the stand-in hook, and its .sig
        // and iProData.ini when asked.
        [Theory]
        [InlineData(true, true, "", true, ReturnCode.Success, null, InstallBundleResult.Unknown)]
        [InlineData(true, false, "", false, ReturnCode.BundleInValidHardware, "Error_1625", InstallBundleResult.Fail)]
        [InlineData(false, true, "", false, ReturnCode.TorritixFailure, "Error_1603", InstallBundleResult.Fail)]
        [InlineData(false, false, "-fcode", true, ReturnCode.Success, null, InstallBundleResult.Unknown)]
        [InlineData(false, false, "-installed", true, ReturnCode.Success, null, InstallBundleResult.Unknown)]
        public void EvaluateLaunchConditionsRunsTheHook(bool signed, bool iProData, string skip, bool verdict, ReturnCode code, string message, InstallBundleResult result)
        {
            string folder = HookFolder(signed, iProData);
            // An empty skip argument is dropped by the parser, because it has no dash and follows
            // the hook value.
            var bundle = new MelsaLia().Start(new CommandLineParser(new[] { "-log", Path.Combine(folder, "Setup.log"), "-hook", "liboemhook.so", skip }));
            // This is set after Start because the model takes the host folder as its start path.
            bundle.BundlePaths.StartupPath = folder;

            // The rows expect code 1625 when IPRODATA is missing and 1603 when the .sig is
            // missing. They expect success when both files are present, or with -fcode or
            // -installed.
            Assert.Equal(verdict, bundle.EvaluateLaunchConditions());
            Assert.Equal(code, bundle.ReturnCode);
            Assert.Equal(message, bundle.ResultMessage);
            Assert.Equal(result, bundle.Result);
            // Only a hook that ran logs, beside the bundle log.
            Assert.Equal(signed && skip == "", File.Exists(Path.Combine(folder, "Setup_PreInstallHook.log")));
        }

        // The hook library is let go even when the check throws after loading it: here the hook
        // log gets no name, as no bundle log is set.
        [Fact]
        public void PreInstallHookFreesItsLibraryOnFailure()
        {
            string folder = HookFolder(true, true);
            // Without -log the engine's WixBundleLog is null, and the test expects this to fail
            // the check after the hook has loaded.
            var bundle = new MelsaLia().Start(new CommandLineParser(new[] { "-hook", "liboemhook.so" }));
            bundle.BundlePaths.StartupPath = folder;

            Assert.False(bundle.EvaluateLaunchConditions());
            Assert.Equal(ReturnCode.TorritixFailure, bundle.ReturnCode);
            // /proc/self/maps lists the files mapped into the process, so this Linux-only check
            // shows that the library from this folder was unloaded.
            Assert.DoesNotContain(folder, File.ReadAllText("/proc/self/maps"));
        }

        static string HookFolder(bool signed, bool iProData)
        {
            string folder = Path.Combine(Path.GetTempPath(), "TorsaZoTests-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(HostFolder, "liboemhook.so"), Path.Combine(folder, "liboemhook.so"));
            if (signed) File.WriteAllText(Path.Combine(folder, "liboemhook.so.sig"), "");
            if (iProData) File.WriteAllText(Path.Combine(folder, TorritixUWDInstallBundle.IPRODATA), "");
            return folder;
        }
    }
}
