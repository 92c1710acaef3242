using System;
using System.IO;
using System.Linq;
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
            Assert.Equal(TestPackage.Folders.OrderBy(f => f), nodes.Select(n => n.Component.FolderName).OrderBy(f => f));
            Assert.Equal(nodes.Select(n => n.Component.Category).OrderBy(c => c), nodes.Select(n => n.Component.Category));
            Assert.Equal("FancyExtras", nodes.Last().Text);
            Assert.All(nodes, n => Assert.True(n.Checked));
            Assert.Equal("Core display driver (required)", Node("Display.Driver").Text);
            Assert.True(Node("NVI2").NodeFont.Bold);
            Assert.False(Node("PhysX").NodeFont?.Bold ?? false);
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

            Node("Display.Driver").Checked = false;
            Assert.True(Node("Display.Driver").Checked);

            Node("GFExperience").Checked = false;
            Assert.False(Node("GFExperience.NvStreamSrv").Checked);

            Node("NV3DVision").Checked = false;
            Assert.False(Node("NV3DVisionUSB.Driver").Checked);
            Node("NV3DVisionUSB.Driver").Checked = true;
            Assert.True(Node("NV3DVision").Checked);
            Assert.False(Node("GFExperience").Checked);
        }

        [Fact]
        public void LoadErrorsThrowFromDriverManager()
        {
            string notArchive = Path.Combine(TestPackage.Create(), "setup.cfg");
            Exception error = Assert.Throws<Exception>(() => DriverManager.LoadPackage(notArchive));
            Assert.Contains("error occurred during decompression", error.Message);

            DriverManager.LoadFolder(TestPackage.Create("<?xml version=\"1.0\"?>\n<setup version=\"551.86\">\n"));
            Assert.Throws<ArgumentOutOfRangeException>(() => DriverManager.DriverVersion);
        }
    }
}
