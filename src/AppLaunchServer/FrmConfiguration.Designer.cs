namespace AppLaunchServer
{
    partial class FrmConfiguration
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfiguration));
            this.panelWarning = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bttnAddProgram = new System.Windows.Forms.Button();
            this.bttnRemoveProgram = new System.Windows.Forms.Button();
            this.lstApps = new ComponentOwl.BetterListView.BetterListView();
            this.label2 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panelWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstApps)).BeginInit();
            this.SuspendLayout();
            // 
            // panelWarning
            // 
            resources.ApplyResources(this.panelWarning, "panelWarning");
            this.panelWarning.Controls.Add(this.label1);
            this.panelWarning.Controls.Add(this.pictureBox1);
            this.panelWarning.Name = "panelWarning";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::AppLaunchServer.Properties.Resources.warning_icon;
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // bttnAddProgram
            // 
            resources.ApplyResources(this.bttnAddProgram, "bttnAddProgram");
            this.bttnAddProgram.Name = "bttnAddProgram";
            this.toolTip1.SetToolTip(this.bttnAddProgram, resources.GetString("bttnAddProgram.ToolTip"));
            this.bttnAddProgram.UseVisualStyleBackColor = true;
            this.bttnAddProgram.Click += new System.EventHandler(this.bttnAddProgram_Click);
            // 
            // bttnRemoveProgram
            // 
            resources.ApplyResources(this.bttnRemoveProgram, "bttnRemoveProgram");
            this.bttnRemoveProgram.Name = "bttnRemoveProgram";
            this.bttnRemoveProgram.UseVisualStyleBackColor = true;
            this.bttnRemoveProgram.Click += new System.EventHandler(this.bttnRemoveProgram_Click);
            // 
            // lstApps
            // 
            resources.ApplyResources(this.lstApps, "lstApps");
            this.lstApps.CheckBoxes = ComponentOwl.BetterListView.BetterListViewCheckBoxes.TwoState;
            this.lstApps.Name = "lstApps";
            this.lstApps.TileSize = new System.Drawing.Size(250, 57);
            this.lstApps.View = ComponentOwl.BetterListView.BetterListViewView.Tile;
            this.lstApps.ItemChecked += new ComponentOwl.BetterListView.BetterListViewItemCheckedEventHandler(this.lstApps_ItemChecked);
            this.lstApps.SelectedIndexChanged += new System.EventHandler(this.lstApps_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // toolTip1
            // 
            this.toolTip1.ToolTipTitle = "Ajouter des exécutables à partir d\'un dossier";
            // 
            // FrmConfiguration
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lstApps);
            this.Controls.Add(this.bttnRemoveProgram);
            this.Controls.Add(this.bttnAddProgram);
            this.Controls.Add(this.panelWarning);
            this.Name = "FrmConfiguration";
            this.Load += new System.EventHandler(this.FrmConfiguration_Load);
            this.panelWarning.ResumeLayout(false);
            this.panelWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstApps)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelWarning;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button bttnAddProgram;
        private System.Windows.Forms.Button bttnRemoveProgram;
        private ComponentOwl.BetterListView.BetterListView lstApps;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
