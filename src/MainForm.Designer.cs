namespace NVSlimmer
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.btnLoadPackage = new System.Windows.Forms.Button();
            this.btnLoadFolder = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnRunSetup = new System.Windows.Forms.Button();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnRepackage = new System.Windows.Forms.Button();
            this.tree = new System.Windows.Forms.TreeView();
            this.progressBar = new NVSlimmer.CustomProgressBar();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonPanel
            // 
            this.buttonPanel.AutoSize = true;
            this.buttonPanel.Controls.Add(this.btnLoadPackage);
            this.buttonPanel.Controls.Add(this.btnLoadFolder);
            this.buttonPanel.Controls.Add(this.btnStop);
            this.buttonPanel.Controls.Add(this.btnRemove);
            this.buttonPanel.Controls.Add(this.btnRunSetup);
            this.buttonPanel.Controls.Add(this.btnBrowse);
            this.buttonPanel.Controls.Add(this.btnRepackage);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.buttonPanel.Name = "buttonPanel";
            // 
            // btnLoadPackage
            // 
            this.btnLoadPackage.AutoSize = true;
            this.btnLoadPackage.Name = "btnLoadPackage";
            this.btnLoadPackage.Text = "Load package...";
            this.btnLoadPackage.Click += new System.EventHandler(this.btnLoadPackage_Click);
            // 
            // btnLoadFolder
            // 
            this.btnLoadFolder.AutoSize = true;
            this.btnLoadFolder.Name = "btnLoadFolder";
            this.btnLoadFolder.Text = "Load folder...";
            this.btnLoadFolder.Click += new System.EventHandler(this.btnLoadFolder_Click);
            // 
            // btnStop
            // 
            this.btnStop.AutoSize = true;
            this.btnStop.Name = "btnStop";
            this.btnStop.Text = "Stop";
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.AutoSize = true;
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Text = "Remove unchecked";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnRunSetup
            // 
            this.btnRunSetup.AutoSize = true;
            this.btnRunSetup.Name = "btnRunSetup";
            this.btnRunSetup.Text = "Run setup";
            this.btnRunSetup.Click += new System.EventHandler(this.btnRunSetup_Click);
            // 
            // btnBrowse
            // 
            this.btnBrowse.AutoSize = true;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Text = "Browse folder";
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnRepackage
            // 
            this.btnRepackage.AutoSize = true;
            this.btnRepackage.Name = "btnRepackage";
            this.btnRepackage.Text = "Repackage...";
            this.btnRepackage.Click += new System.EventHandler(this.btnRepackage_Click);
            // 
            // tree
            // 
            this.tree.CheckBoxes = true;
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Name = "tree";
            this.tree.BeforeCheck += new System.Windows.Forms.TreeViewCancelEventHandler(this.tree_BeforeCheck);
            this.tree.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterCheck);
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(840, 23);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(840, 480);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.buttonPanel);
            this.Name = "MainForm";
            this.Text = "NVSlimmer";
            this.buttonPanel.ResumeLayout(false);
            this.buttonPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel buttonPanel;
        private System.Windows.Forms.Button btnLoadPackage;
        private System.Windows.Forms.Button btnLoadFolder;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnRunSetup;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnRepackage;
        internal System.Windows.Forms.TreeView tree;
        internal CustomProgressBar progressBar;
    }
}
