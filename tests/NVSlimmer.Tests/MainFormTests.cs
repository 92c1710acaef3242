/*
 * Checks the main form end to end against temporary packages written by TestPackage: listing and
 * order, the check rules, removal with setup.cfg patching, load errors and repackaging. xUnit
 * builds a new instance for each test, so each test gets a fresh form, and Dispose releases it.
 * DriverManager is static, and the assembly turns off test parallelization, so tests never share
 * its state at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace NVSlimmer.Tests
{
    public class MainFormTests : IDisposable
    {
        readonly MainForm form = new MainForm();

        public void Dispose()
        {
            form.Dispose();
        }

        ComponentTreeNode[] Nodes()
        {
            return form.tree.Nodes.Cast<ComponentTreeNode>().ToArray();
        }

        ComponentTreeNode Node(string folderName)
        {
            return Nodes().Single(n => n.Component.FolderName == folderName);
        }

        [Fact]
        public void LoadFolderListsComponentsInCategoryOrder()
        {
            form.LoadFolder(TestPackage.Create());

            ComponentTreeNode[] nodes = Nodes();
            // Folder names are compared after sorting, because the tree is ordered by category
            // rather than by folder.
            Assert.Equal(TestPackage.Folders.OrderBy(f => f), nodes.Select(n => n.Component.FolderName).OrderBy(f => f));
            // The categories as listed must already be in sorted order.
            Assert.Equal(nodes.Select(n => n.Component.Category).OrderBy(c => c), nodes.Select(n => n.Component.Category));
            // FancyExtras is unrecognised, so its Unknown category sorts last, and its text falls
            // back to the folder name.
            Assert.Equal("FancyExtras", nodes.Last().Text);
            Assert.All(nodes, n => Assert.True(n.Checked));
            Assert.Equal("Core display driver (required)", Node("Display.Driver").Text);
            Assert.True(Node("NVI2").NodeFont.Bold);
            // NodeFont can be null, and the null-coalescing fallback counts that as not bold.
            Assert.False(Node("PhysX").NodeFont?.Bold ?? false);
            // 551.86 is the version attribute written into the test setup.cfg.
            Assert.Equal("Driver version 551.86", form.progressBar.CustomText);
        }

        [Fact]
        public void LoadPackageListsTheExtractedCopy()
        {
            form.LoadPackage(TestPackage.CreateArchive());

            Assert.Equal(TestPackage.Folders.OrderBy(f => f), Nodes().Select(n => n.Component.FolderName).OrderBy(f => f));
            Assert.Equal("FancyExtras", Nodes().Last().Text);
            Assert.Equal("Driver version 551.86", form.progressBar.CustomText);
        }

        [Fact]
        public void CheckRulesFollowImportanceAndDependencies()
        {
            form.LoadFolder(TestPackage.Create());

            // Display.Driver is Mandatory, so tree_BeforeCheck cancels the uncheck.
            Node("Display.Driver").Checked = false;
            Assert.True(Node("Display.Driver").Checked);

            // GFExperience.NvStreamSrv depends on GFExperience, so it is unchecked along with it.
            Node("GFExperience").Checked = false;
            Assert.False(Node("GFExperience.NvStreamSrv").Checked);

            Node("NV3DVision").Checked = false;
            Assert.False(Node("NV3DVisionUSB.Driver").Checked);
            // Checking the dependent re-checks NV3DVision, which it depends on, and leaves the
            // unrelated GFExperience alone.
            Node("NV3DVisionUSB.Driver").Checked = true;
            Assert.True(Node("NV3DVision").Checked);
            Assert.False(Node("GFExperience").Checked);
        }

        [Fact]
        public void LoadErrorsThrowFromDriverManager()
        {
            string notArchive = Path.Combine(TestPackage.Create(), "setup.cfg");
            // Assert.Throws needs the exact type, so the error here is a plain Exception, not a
            // subclass.
            Exception error = Assert.Throws<Exception>(() => DriverManager.LoadPackage(notArchive));
            Assert.Contains("error occurred during decompression", error.Message);

            // The setup.cfg is cut off after its setup tag. Loading the folder still succeeds, but
            // reading DriverVersion throws.
            DriverManager.LoadFolder(TestPackage.Create("<?xml version=\"1.0\"?>\n<setup version=\"551.86\">\n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => DriverManager.DriverVersion);
        }

        [Fact]
        public void RemoveUncheckedDeletesFoldersAndPatchesSetupCfg()
        {
            string path = TestPackage.Create();
            form.LoadFolder(path);
            // The uncheck cascades to GFExperience.NvStreamSrv, so three folders are removed.
            Node("GFExperience").Checked = false;
            Node("FancyExtras").Checked = false;
            // A read-only file makes sure the delete succeeds on folders that hold one.
            File.SetAttributes(Path.Combine(path, "FancyExtras", "file.txt"), FileAttributes.ReadOnly);

            form.RemoveUnchecked();

            string[] kept = TestPackage.Folders.Except(new[] { "GFExperience", "GFExperience.NvStreamSrv", "FancyExtras" }).OrderBy(f => f).ToArray();
            Assert.Equal(kept, Directory.GetDirectories(path).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Equal(kept, Nodes().Select(n => n.Component.FolderName).OrderBy(f => f));
            string setupCfg = File.ReadAllText(Path.Combine(path, "setup.cfg"));
            Assert.DoesNotContain("EulaHtmlFile", setupCfg);
            Assert.DoesNotContain("FunctionsFile", setupCfg);
            Assert.Contains("<file name=\"setup.exe\"/>", setupCfg);
            // The backup holds the setup.cfg exactly as it was before patching.
            Assert.Equal(TestPackage.SetupCfg, File.ReadAllText(Path.Combine(path, "setup.cfg.bak")));
        }

        [Fact]
        public void PatchSetupCfgKeepsLinesBeforeManifest()
        {
            // Without the two placeholder entries inside the manifest, patching must leave the
            // file unchanged, including the placeholder before the manifest, and write no backup.
            string setupCfg = TestPackage.SetupCfg.Replace("    <file name=\"${{EulaHtmlFile}}\"/>\n", "").Replace("    <file name=\"${{FunctionsFile}}\"/>\n", "");
            string path = TestPackage.Create(setupCfg);
            DriverManager.LoadFolder(path);

            DriverManager.PatchSetupCfg();

            Assert.Equal(setupCfg, File.ReadAllText(Path.Combine(path, "setup.cfg")));
            Assert.False(File.Exists(Path.Combine(path, "setup.cfg.bak")));
        }

        [Fact]
        public void RepackageRightAfterLoadPackageWritesTheLoadedFolders()
        {
            form.LoadPackage(TestPackage.CreateArchive());
            string output = Path.Combine(Path.GetTempPath(), "nvslimmer-test-" + Path.GetRandomFileName() + ".exe");

            form.Repackage(output);

            byte[] sfx = File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "7zsd_All_x64.sfx"));
            byte[] written = File.ReadAllBytes(output);
            Assert.True(written.Take(sfx.Length).SequenceEqual(sfx));
            // The bytes after the module start with a configuration text whose Title line carries
            // the loaded version.
            Assert.Contains("Title=\"NVIDIA driver 551.86 x64\"", Encoding.UTF8.GetString(written, sfx.Length, 100));
            string listing = TestPackage.SevenZip("l \"" + output + "\"");
            Assert.All(TestPackage.Folders.Concat(new[] { "setup.cfg" }), name => Assert.Contains(name, listing));
        }
    }
}
