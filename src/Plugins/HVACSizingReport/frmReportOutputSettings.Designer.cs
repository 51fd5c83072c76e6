namespace QuariRen.Plugins.HVACSizingReport
{
    partial class frmReportOutputSettings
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
            this.grpZTSortOrder = new System.Windows.Forms.GroupBox();
            this.rbZTSort_CS = new System.Windows.Forms.RadioButton();
            this.rbZTSort_Alpha = new System.Windows.Forms.RadioButton();
            this.rbZTSort_DB = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowOutsideAirSettings = new System.Windows.Forms.CheckBox();
            this.chkShowZoneGains = new System.Windows.Forms.CheckBox();
            this.grpZTSortOrder.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpZTSortOrder
            // 
            this.grpZTSortOrder.Controls.Add(this.rbZTSort_CS);
            this.grpZTSortOrder.Controls.Add(this.rbZTSort_Alpha);
            this.grpZTSortOrder.Controls.Add(this.rbZTSort_DB);
            this.grpZTSortOrder.Location = new System.Drawing.Point(15, 54);
            this.grpZTSortOrder.Name = "grpZTSortOrder";
            this.grpZTSortOrder.Size = new System.Drawing.Size(781, 191);
            this.grpZTSortOrder.TabIndex = 0;
            this.grpZTSortOrder.TabStop = false;
            this.grpZTSortOrder.Text = "Zone Loads Table Sort Order";
            // 
            // rbZTSort_CS
            // 
            this.rbZTSort_CS.AutoSize = true;
            this.rbZTSort_CS.Location = new System.Drawing.Point(32, 124);
            this.rbZTSort_CS.Name = "rbZTSort_CS";
            this.rbZTSort_CS.Size = new System.Drawing.Size(280, 29);
            this.rbZTSort_CS.TabIndex = 2;
            this.rbZTSort_CS.TabStop = true;
            this.rbZTSort_CS.Text = "Group by cooling system";
            this.rbZTSort_CS.UseVisualStyleBackColor = true;
            this.rbZTSort_CS.CheckedChanged += new System.EventHandler(this.rbZTSort_CheckedChanged);
            // 
            // rbZTSort_Alpha
            // 
            this.rbZTSort_Alpha.AutoSize = true;
            this.rbZTSort_Alpha.Location = new System.Drawing.Point(32, 89);
            this.rbZTSort_Alpha.Name = "rbZTSort_Alpha";
            this.rbZTSort_Alpha.Size = new System.Drawing.Size(361, 29);
            this.rbZTSort_Alpha.TabIndex = 1;
            this.rbZTSort_Alpha.TabStop = true;
            this.rbZTSort_Alpha.Text = "Sort alphabetically by zone name";
            this.rbZTSort_Alpha.UseVisualStyleBackColor = true;
            this.rbZTSort_Alpha.CheckedChanged += new System.EventHandler(this.rbZTSort_CheckedChanged);
            // 
            // rbZTSort_DB
            // 
            this.rbZTSort_DB.AutoSize = true;
            this.rbZTSort_DB.Location = new System.Drawing.Point(32, 54);
            this.rbZTSort_DB.Name = "rbZTSort_DB";
            this.rbZTSort_DB.Size = new System.Drawing.Size(372, 29);
            this.rbZTSort_DB.TabIndex = 0;
            this.rbZTSort_DB.TabStop = true;
            this.rbZTSort_DB.Text = "Sort as displayed in DesignBuilder";
            this.rbZTSort_DB.UseVisualStyleBackColor = true;
            this.rbZTSort_DB.CheckedChanged += new System.EventHandler(this.rbZTSort_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(773, 404);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(135, 82);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkShowOutsideAirSettings
            // 
            this.chkShowOutsideAirSettings.AutoSize = true;
            this.chkShowOutsideAirSettings.Location = new System.Drawing.Point(15, 270);
            this.chkShowOutsideAirSettings.Name = "chkShowOutsideAirSettings";
            this.chkShowOutsideAirSettings.Size = new System.Drawing.Size(427, 29);
            this.chkShowOutsideAirSettings.TabIndex = 2;
            this.chkShowOutsideAirSettings.Text = "Show Outside Air settings for each zone";
            this.chkShowOutsideAirSettings.UseVisualStyleBackColor = true;
            // 
            // chkShowZoneGains
            // 
            this.chkShowZoneGains.AutoSize = true;
            this.chkShowZoneGains.Location = new System.Drawing.Point(16, 317);
            this.chkShowZoneGains.Name = "chkShowZoneGains";
            this.chkShowZoneGains.Size = new System.Drawing.Size(351, 29);
            this.chkShowZoneGains.TabIndex = 3;
            this.chkShowZoneGains.Text = "Show Zone Gains for each zone";
            this.chkShowZoneGains.UseVisualStyleBackColor = true;
            // 
            // frmReportOutputSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(913, 490);
            this.Controls.Add(this.chkShowZoneGains);
            this.Controls.Add(this.chkShowOutsideAirSettings);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpZTSortOrder);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReportOutputSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report Output Settings";
            this.grpZTSortOrder.ResumeLayout(false);
            this.grpZTSortOrder.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox grpZTSortOrder;
        private System.Windows.Forms.RadioButton rbZTSort_CS;
        private System.Windows.Forms.RadioButton rbZTSort_Alpha;
        private System.Windows.Forms.RadioButton rbZTSort_DB;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.CheckBox chkShowOutsideAirSettings;
        private System.Windows.Forms.CheckBox chkShowZoneGains;
    }
}
