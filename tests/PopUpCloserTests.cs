/*
 * Tests the pop-up config helper on XML files in a fresh temp folder, and tests
 * WindowTools.FindList on hand-built lists. Parallel runs are turned off for the assembly because
 * these tests share the helper's static lists and files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonUtils.Managers.Pop_UpCloser;
using Win32ApiUtils.Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class PopUpCloserTests
    {
        /// <summary>
        /// A GUID in the folder name keeps each run's files apart.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "PopUpCloserTests-" + Guid.NewGuid())).FullName;

        // The helper loads its lists at type load, so the paths point at this test's own files first.
        static PopUpCloserTests()
        {
            // The first entry has neither name, so loading should keep only "Kept".
            CloseWinFrmConfigPath.WhiteListFrmTxtPath = Write("WhiteList.xml", "<CloseFrmInfo /><CloseFrmInfo><WindowName>Kept</WindowName></CloseFrmInfo>");
            CloseWinFrmConfigPath.BlackListFrmTxtPath = Write("BlackList.xml", "");
            CloseWinFrmConfigPath.BlackListFrm_expandTxtPath = Write("BlackList-expand.xml", "");
        }

        static string Write(string name, string entries)
        {
            string path = Path.Combine(Dir, name);
            // Each write replaces the whole file and wraps the entries in the FrmInfoXml root that
            // Pop_UpCloserXml maps.
            File.WriteAllText(path, "<FrmInfoXml>" + entries + "</FrmInfoXml>");
            return path;
        }

        [Fact]
        public void LoadDropsEntriesWithNeitherName()
        {
            Assert.Equal(new[] { "Kept" }, Pop_UpCloserXmlConfigHelper.WhiteFrmList.Select(a => a.WindowName));
        }

        [Fact]
        public void UpdateConfigInfoReloadsChangedFile()
        {
            // The black list is still empty from the static constructor before the rewrite below.
            Assert.Empty(Pop_UpCloserXmlConfigHelper.BlackFrmList);
            Write("BlackList.xml", "<CloseFrmInfo><ClassName>Cls</ClassName></CloseFrmInfo>");
            Pop_UpCloserXmlConfigHelper.UpdateConfigInfo();
            Assert.Equal("Cls", Pop_UpCloserXmlConfigHelper.BlackFrmList.Single().ClassName);
        }

        [Fact]
        public void SaveAppendsEntryOnlyOnce()
        {
            var info = new CloseFrmInfo { ClassName = "Cls", WindowName = "Saved", WindowFeatureTxt1 = "Feature" };
            Pop_UpCloserXmlConfigHelper.SavaBlackFrm_expandConfig(info);
            // A second save of the same entry must not add a duplicate, so Single finds exactly
            // one entry after the reload.
            Pop_UpCloserXmlConfigHelper.SavaBlackFrm_expandConfig(info);
            Pop_UpCloserXmlConfigHelper.UpdateConfigInfo();
            Assert.Equal("Feature", Pop_UpCloserXmlConfigHelper.BlackFrm_expandList.Single().WindowFeatureTxt1);
        }

        [Fact]
        public void VerificationWindowNeedsTitleAndEveryFeatureText()
        {
            using (var form = new Form { Text = "Pop-up under test" })
            {
                form.Controls.Add(new Label { Text = "Feature one" });
                form.Show();
                // DoEvents handles pending messages so the form and its label are up before the
                // search.
                Application.DoEvents();
                var match = new CloseFrmInfo { ClassName = "", WindowName = form.Text, WindowFeatureTxt1 = "Feature one" };
                // This entry differs from match only by a feature text that no window shows, so
                // one handle is expected: every feature text that is set must be found.
                var lacking = new CloseFrmInfo { ClassName = "", WindowName = form.Text, WindowFeatureTxt1 = "Feature one", WindowFeatureTxt2 = "Absent" };
                Assert.Single(Pop_UpCloserXmlConfigHelper.VerificationWindow(new List<CloseFrmInfo> { match, lacking }));
            }
        }

        [Fact]
        public void FindListMatchesAtDepthWholeOrPart()
        {
            var items = new List<WindowItem>
            {
                new WindowItem { Caption = "Save file", ClassName = "Dialog", Depth = 0 },
                new WindowItem { Caption = "Save", ClassName = "Button", Depth = 1 }
            };
            // Exact matching fails on "Save file" while partial matching finds it; at depth 1 only
            // the Button exists, so class Dialog finds nothing.
            Assert.Empty(WindowTools.FindList(items, "Save", "", true, 0));
            Assert.Single(WindowTools.FindList(items, "Save", "", false, 0));
            Assert.Single(WindowTools.FindList(items, "Save", "Button", true, 1));
            Assert.Empty(WindowTools.FindList(items, "", "Dialog", true, 1));
        }
    }
}
