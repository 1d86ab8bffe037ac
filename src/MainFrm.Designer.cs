namespace Shp2MDB
{
    partial class MainFrm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            this.axLicenseControl1 = new ESRI.ArcGIS.Controls.AxLicenseControl();
            this.label1 = new System.Windows.Forms.Label();
            this.ShpInTxt = new System.Windows.Forms.TextBox();
            this.SelSHpBtn = new System.Windows.Forms.Button();
            this.SelMDBBtn = new System.Windows.Forms.Button();
            this.MDBOutTxt = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.StartBtn = new System.Windows.Forms.Button();
            this.ExitBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.axLicenseControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // axLicenseControl1
            // 
            this.axLicenseControl1.Enabled = true;
            this.axLicenseControl1.Location = new System.Drawing.Point(292, 143);
            this.axLicenseControl1.Name = "axLicenseControl1";
            this.axLicenseControl1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axLicenseControl1.OcxState")));
            this.axLicenseControl1.Size = new System.Drawing.Size(32, 32);
            this.axLicenseControl1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "输入SHP:";
            // 
            // ShpInTxt
            // 
            this.ShpInTxt.Location = new System.Drawing.Point(71, 18);
            this.ShpInTxt.Name = "ShpInTxt";
            this.ShpInTxt.Size = new System.Drawing.Size(213, 21);
            this.ShpInTxt.TabIndex = 2;
            // 
            // SelSHpBtn
            // 
            this.SelSHpBtn.Location = new System.Drawing.Point(290, 16);
            this.SelSHpBtn.Name = "SelSHpBtn";
            this.SelSHpBtn.Size = new System.Drawing.Size(34, 23);
            this.SelSHpBtn.TabIndex = 3;
            this.SelSHpBtn.Text = ">>>";
            this.SelSHpBtn.UseVisualStyleBackColor = true;
            this.SelSHpBtn.Click += new System.EventHandler(this.SelSHpBtn_Click);
            // 
            // SelMDBBtn
            // 
            this.SelMDBBtn.Location = new System.Drawing.Point(289, 65);
            this.SelMDBBtn.Name = "SelMDBBtn";
            this.SelMDBBtn.Size = new System.Drawing.Size(34, 23);
            this.SelMDBBtn.TabIndex = 6;
            this.SelMDBBtn.Text = ">>>";
            this.SelMDBBtn.UseVisualStyleBackColor = true;
            this.SelMDBBtn.Click += new System.EventHandler(this.SelMDBBtn_Click);
            // 
            // MDBOutTxt
            // 
            this.MDBOutTxt.Location = new System.Drawing.Point(70, 66);
            this.MDBOutTxt.Name = "MDBOutTxt";
            this.MDBOutTxt.Size = new System.Drawing.Size(213, 21);
            this.MDBOutTxt.TabIndex = 5;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 69);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 4;
            this.label2.Text = "输出MDB:";
            // 
            // StartBtn
            // 
            this.StartBtn.Location = new System.Drawing.Point(168, 94);
            this.StartBtn.Name = "StartBtn";
            this.StartBtn.Size = new System.Drawing.Size(75, 23);
            this.StartBtn.TabIndex = 7;
            this.StartBtn.Text = "开始转换";
            this.StartBtn.UseVisualStyleBackColor = true;
            this.StartBtn.Click += new System.EventHandler(this.StartBtn_Click);
            // 
            // ExitBtn
            // 
            this.ExitBtn.Location = new System.Drawing.Point(249, 94);
            this.ExitBtn.Name = "ExitBtn";
            this.ExitBtn.Size = new System.Drawing.Size(75, 23);
            this.ExitBtn.TabIndex = 8;
            this.ExitBtn.Text = "退出";
            this.ExitBtn.UseVisualStyleBackColor = true;
            this.ExitBtn.Click += new System.EventHandler(this.ExitBtn_Click);
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(330, 127);
            this.Controls.Add(this.ExitBtn);
            this.Controls.Add(this.StartBtn);
            this.Controls.Add(this.SelMDBBtn);
            this.Controls.Add(this.MDBOutTxt);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.SelSHpBtn);
            this.Controls.Add(this.ShpInTxt);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.axLicenseControl1);
            this.Name = "MainFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SHP2MDB";
            this.Load += new System.EventHandler(this.MainFrm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.axLicenseControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private ESRI.ArcGIS.Controls.AxLicenseControl axLicenseControl1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ShpInTxt;
        private System.Windows.Forms.Button SelSHpBtn;
        private System.Windows.Forms.Button SelMDBBtn;
        private System.Windows.Forms.TextBox MDBOutTxt;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button StartBtn;
        private System.Windows.Forms.Button ExitBtn;
    }
}
