namespace Shp2MDB
{
    partial class ProcessBarForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessBarForm));
            this.lblInforTime = new System.Windows.Forms.Label();
            this.labInfo = new System.Windows.Forms.Label();
            this.prgressBar = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // lblInforTime
            // 
            this.lblInforTime.AutoSize = true;
            this.lblInforTime.BackColor = System.Drawing.Color.Transparent;
            this.lblInforTime.ForeColor = System.Drawing.SystemColors.Desktop;
            this.lblInforTime.Location = new System.Drawing.Point(3, 49);
            this.lblInforTime.Name = "lblInforTime";
            this.lblInforTime.Size = new System.Drawing.Size(65, 12);
            this.lblInforTime.TabIndex = 12;
            this.lblInforTime.Text = "当前进度：";
            // 
            // labInfo
            // 
            this.labInfo.AutoSize = true;
            this.labInfo.BackColor = System.Drawing.Color.Transparent;
            this.labInfo.ForeColor = System.Drawing.SystemColors.Desktop;
            this.labInfo.Location = new System.Drawing.Point(3, 4);
            this.labInfo.Name = "labInfo";
            this.labInfo.Size = new System.Drawing.Size(65, 12);
            this.labInfo.TabIndex = 11;
            this.labInfo.Text = "正在进行：";
            // 
            // prgressBar
            // 
            this.prgressBar.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.prgressBar.Location = new System.Drawing.Point(2, 25);
            this.prgressBar.Name = "prgressBar";
            this.prgressBar.Size = new System.Drawing.Size(273, 17);
            this.prgressBar.TabIndex = 10;
            // 
            // ProcessBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(277, 65);
            this.Controls.Add(this.lblInforTime);
            this.Controls.Add(this.labInfo);
            this.Controls.Add(this.prgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProcessBarForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProcessBarForm_FormClosing);
            this.Load += new System.EventHandler(this.ProcessBarForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label lblInforTime;
        private System.Windows.Forms.Label labInfo;
        private System.Windows.Forms.ProgressBar prgressBar;
    }
}
