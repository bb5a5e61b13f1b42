namespace AppLaunchServer
{
    partial class FrmServer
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
            this.label1 = new System.Windows.Forms.Label();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.bttnStart = new System.Windows.Forms.Button();
            this.bttnStop = new System.Windows.Forms.Button();
            this.bttnConfiguration = new System.Windows.Forms.Button();
            this.lstLog = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(40, 15);
            this.label1.Text = "Port:";
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(58, 12);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(70, 20);
            this.txtPort.TabIndex = 0;
            this.txtPort.Text = "8080";
            // 
            // bttnStart
            // 
            this.bttnStart.Location = new System.Drawing.Point(138, 10);
            this.bttnStart.Name = "bttnStart";
            this.bttnStart.Size = new System.Drawing.Size(80, 25);
            this.bttnStart.TabIndex = 1;
            this.bttnStart.Text = "Start";
            this.bttnStart.UseVisualStyleBackColor = true;
            this.bttnStart.Click += new System.EventHandler(this.bttnStart_Click);
            // 
            // bttnStop
            // 
            this.bttnStop.Enabled = false;
            this.bttnStop.Location = new System.Drawing.Point(224, 10);
            this.bttnStop.Name = "bttnStop";
            this.bttnStop.Size = new System.Drawing.Size(80, 25);
            this.bttnStop.TabIndex = 2;
            this.bttnStop.Text = "Stop";
            this.bttnStop.UseVisualStyleBackColor = true;
            this.bttnStop.Click += new System.EventHandler(this.bttnStop_Click);
            // 
            // bttnConfiguration
            // 
            this.bttnConfiguration.Location = new System.Drawing.Point(342, 10);
            this.bttnConfiguration.Name = "bttnConfiguration";
            this.bttnConfiguration.Size = new System.Drawing.Size(100, 25);
            this.bttnConfiguration.TabIndex = 3;
            this.bttnConfiguration.Text = "Configuration";
            this.bttnConfiguration.UseVisualStyleBackColor = true;
            this.bttnConfiguration.Click += new System.EventHandler(this.bttnConfiguration_Click);
            // 
            // lstLog
            // 
            this.lstLog.Location = new System.Drawing.Point(12, 45);
            this.lstLog.Name = "lstLog";
            this.lstLog.Size = new System.Drawing.Size(430, 210);
            this.lstLog.TabIndex = 4;
            // 
            // FrmServer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 267);
            this.Controls.Add(this.lstLog);
            this.Controls.Add(this.bttnConfiguration);
            this.Controls.Add(this.bttnStop);
            this.Controls.Add(this.bttnStart);
            this.Controls.Add(this.txtPort);
            this.Controls.Add(this.label1);
            this.Name = "FrmServer";
            this.Text = "AppLaunchServer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmServer_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPort;
        private System.Windows.Forms.Button bttnStart;
        private System.Windows.Forms.Button bttnStop;
        private System.Windows.Forms.Button bttnConfiguration;
        private System.Windows.Forms.ListBox lstLog;
    }
}
