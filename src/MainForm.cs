/*
 * Loads a driver package (extracted on a worker thread) or an unpacked folder, then lists each
 * component folder as a checkable tree node, sorted by category and starting checked. Check
 * changes are limited by importance and spread along dependencies. The checked state then drives
 * folder removal, setup patching, setup runs and repackaging. The loaded flag, set only after a
 * full listing and cleared by Unload, decides with SetBusy which buttons are enabled.
 * DriverManager is called statically, so its state outlives any one load.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace NVSlimmer
{
    partial class MainForm : Form
    {
        /// <summary>
        /// Shown on the bar whenever nothing is loaded, from the constructor and from Unload.
        /// </summary>
        const string IdleText = "Load a driver package or an unpacked folder";

        // DriverManager's members other than the loaders need its WorkingPath, set by a load.
        bool loaded;

        public MainForm()
        {
            InitializeComponent();
            progressBar.CustomText = IdleText;
            // With loaded still false, only the two load buttons end up enabled.
            SetBusy(false);
        }

        void SetBusy(bool busy)
        {
            btnLoadPackage.Enabled = btnLoadFolder.Enabled = !busy;
            btnStop.Enabled = busy;
            // Action buttons need both an idle form and a finished load, so a failed load leaves
            // them disabled.
            btnRemove.Enabled = btnRunSetup.Enabled = btnBrowse.Enabled = btnRepackage.Enabled = !busy && loaded;
        }

        void ShowError(Exception ex)
        {
            MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Runs the work off the UI thread with a marquee bar, handling the window's messages until
        /// it has ended, so the window repaints and Stop can be clicked. Returns whether it succeeded.
        /// </summary>
        bool RunWork(Action work, string text)
        {
            // Set on the worker thread and read only after Join has returned, so the UI thread
            // sees the stored exception.
            Exception error = null;
            // Restored only on failure. On success the work text stays until the caller replaces
            // it, as LoadPackage does through ListComponents and Repackage does with the written
            // path.
            string previousText = progressBar.CustomText;
            Thread thread = new Thread(() =>
            {
                try { work(); }
                catch (Exception ex) { error = ex; }
            });
            SetBusy(true);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.CustomText = text;
            thread.Start();
            while (!thread.Join(50)) Application.DoEvents();
            progressBar.Style = ProgressBarStyle.Blocks;
            // Buttons are re-enabled before the error box opens, so the form is usable again while
            // the message shows.
            SetBusy(false);
            if (error != null)
            {
                progressBar.CustomText = previousText;
                ShowError(error);
            }
            return error == null;
        }

        void Unload()
        {
            // Cleared first so that a load that fails keeps the action buttons disabled.
            loaded = false;
            tree.Nodes.Clear();
            progressBar.CustomText = IdleText;
        }

        public void LoadPackage(string fileName)
        {
            Unload();
            // Components are listed only after a successful extraction. On failure the bar falls
            // back to IdleText, the text Unload had just set.
            if (RunWork(() => DriverManager.LoadPackage(fileName), "Extracting " + Path.GetFileName(fileName) + "...")) ListComponents();
        }

        public void LoadFolder(string path)
        {
            Unload();
            // Runs on the UI thread without RunWork, so there is no marquee, and any exception it
            // throws reaches the caller.
            DriverManager.LoadFolder(path);
            ListComponents();
        }

        void ListComponents()
        {
            try
            {
                // NVComponent matches bare folder names only. OrderBy keeps GetFolders' order within a category.
                foreach (NVComponent component in DriverManager.GetFolders().Select(folder => new NVComponent(Path.GetFileName(folder))).OrderBy(c => c.Category))
                {
                    // Every node starts checked, so all components are kept until the user
                    // unchecks some.
                    tree.Nodes.Add(new ComponentTreeNode(component, tree) { Checked = true });
                }
                // Reached only if every folder was listed and the version was read. The flag is
                // set last, so a throw leaves it false.
                progressBar.CustomText = "Driver version " + DriverManager.DriverVersion;
                loaded = true;
            }
            catch (Exception ex)
            {
                // Drops any nodes added before the failure.
                tree.Nodes.Clear();
                ShowError(ex);
            }
            // Runs after success and failure alike, so the buttons match the new loaded value.
            SetBusy(false);
        }

        public void RemoveUnchecked()
        {
            // The ToList snapshot lets nodes be removed inside the loop without changing the
            // sequence being walked.
            foreach (ComponentTreeNode node in tree.Nodes.Cast<ComponentTreeNode>().Where(n => !n.Checked).ToList())
            {
                // The folder is deleted before its node is removed, so if the delete throws, the
                // node stays listed.
                DriverManager.DeleteFolder(node.Component.FolderName);
                node.Remove();
            }
            // Runs once after all deletions, even when nothing was unchecked.
            DriverManager.PatchSetupCfg();
        }

        public void RunSetup()
        {
            DriverManager.RunSetup();
        }

        public void BrowseFolder()
        {
            DriverManager.BrowseFolder();
        }

        public void Repackage(string fileName)
        {
            if (RunWork(() => DriverManager.Repackage(fileName), "Compressing...")) progressBar.CustomText = "Written " + fileName;
        }

        private void tree_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Only the checked-to-unchecked move of a Mandatory node is cancelled. Cascaded
            // unchecks from tree_AfterCheck come through here too, so a Mandatory dependent stays
            // checked.
            if (e.Node.Checked && ((ComponentTreeNode)e.Node).Component.Importance == NVComponent.Importances.Mandatory) e.Cancel = true;
        }

        /// <summary>
        /// Unchecking a component unchecks those that depend on it; checking one checks those it depends on.
        /// </summary>
        private void tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            NVComponent changed = ((ComponentTreeNode)e.Node).Component;
            foreach (ComponentTreeNode node in tree.Nodes)
            {
                // Unchecking GFExperience picks every node whose Dependencies hold GFExperience,
                // such as GFExperience.NvStreamSrv. Checking NV3DVisionUSB.Driver picks the nodes
                // named in its own Dependencies, such as NV3DVision.
                bool related = e.Node.Checked ? changed.Dependencies.Contains(node.Component.Type) : node.Component.Dependencies.Contains(changed.Type);
                // Setting Checked raises tree_AfterCheck again for that node, so the rule spreads
                // along dependency chains. The inequality skips nodes that already have the target
                // state.
                if (related && node.Checked != e.Node.Checked) node.Checked = e.Node.Checked;
            }
        }

        private void btnLoadPackage_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Driver packages (*.exe)|*.exe" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) LoadPackage(dialog.FileName);
            }
        }

        private void btnLoadFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) LoadFolder(dialog.SelectedPath);
            }
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            DriverManager.Stop();
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            RemoveUnchecked();
        }

        private void btnRunSetup_Click(object sender, EventArgs e)
        {
            RunSetup();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            BrowseFolder();
        }

        private void btnRepackage_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Driver packages (*.exe)|*.exe" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK) Repackage(dialog.FileName);
            }
        }
    }
}
