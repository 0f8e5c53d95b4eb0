namespace syriVo
{
    partial class LameConversionSettings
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
            this.buttonCancel = new System.Windows.Forms.Button();
            this.trackBarQuality = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.labelDescription = new System.Windows.Forms.Label();
            this.comboBoxMode = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.trackBarVbrAbr = new System.Windows.Forms.TrackBar();
            this.labelQuality = new System.Windows.Forms.Label();
            this.labelMaxBitrate = new System.Windows.Forms.Label();
            this.trackBarMaxBitrate = new System.Windows.Forms.TrackBar();
            this.comboStereoMode = new System.Windows.Forms.ComboBox();
            this.labelStereoMode = new System.Windows.Forms.Label();
            this.buttonOk = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarQuality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVbrAbr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMaxBitrate)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(126, 276);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(70, 31);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // trackBarQuality
            // 
            this.trackBarQuality.Location = new System.Drawing.Point(29, 67);
            this.trackBarQuality.Name = "trackBarQuality";
            this.trackBarQuality.Size = new System.Drawing.Size(254, 45);
            this.trackBarQuality.TabIndex = 2;
            this.toolTip1.SetToolTip(this.trackBarQuality, "Select quality/file size tradeoff");
            this.trackBarQuality.Scroll += new System.EventHandler(this.trackBarQuality_Scroll);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Small file";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(234, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "High quality";
            // 
            // labelDescription
            // 
            this.labelDescription.Location = new System.Drawing.Point(26, 115);
            this.labelDescription.Name = "labelDescription";
            this.labelDescription.Size = new System.Drawing.Size(257, 17);
            this.labelDescription.TabIndex = 5;
            this.labelDescription.Text = "320 kbs, VBR, stereo";
            this.labelDescription.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMode.FormattingEnabled = true;
            this.comboBoxMode.Items.AddRange(new object[] {
            "Preset",
            "Constant Bit Rate (CBR)",
            "Variable Bit Rate (VBR)",
            "Average Bit Rate (ABR)"});
            this.comboBoxMode.Location = new System.Drawing.Point(52, 12);
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(220, 21);
            this.comboBoxMode.TabIndex = 6;
            this.comboBoxMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxMode_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 7;
            this.label4.Text = "Mode";
            // 
            // trackBarVbrAbr
            // 
            this.trackBarVbrAbr.Location = new System.Drawing.Point(29, 150);
            this.trackBarVbrAbr.Name = "trackBarVbrAbr";
            this.trackBarVbrAbr.Size = new System.Drawing.Size(124, 45);
            this.trackBarVbrAbr.TabIndex = 8;
            this.trackBarVbrAbr.Scroll += new System.EventHandler(this.trackBarVbrAbr_Scroll);
            // 
            // labelQuality
            // 
            this.labelQuality.Location = new System.Drawing.Point(15, 198);
            this.labelQuality.Name = "labelQuality";
            this.labelQuality.Size = new System.Drawing.Size(148, 17);
            this.labelQuality.TabIndex = 9;
            this.labelQuality.Text = "Quality/Abr bps";
            this.labelQuality.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // labelMaxBitrate
            // 
            this.labelMaxBitrate.Location = new System.Drawing.Point(145, 198);
            this.labelMaxBitrate.Name = "labelMaxBitrate";
            this.labelMaxBitrate.Size = new System.Drawing.Size(148, 17);
            this.labelMaxBitrate.TabIndex = 11;
            this.labelMaxBitrate.Text = "Max: 320 bps";
            this.labelMaxBitrate.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // trackBarMaxBitrate
            // 
            this.trackBarMaxBitrate.Location = new System.Drawing.Point(159, 150);
            this.trackBarMaxBitrate.Name = "trackBarMaxBitrate";
            this.trackBarMaxBitrate.Size = new System.Drawing.Size(124, 45);
            this.trackBarMaxBitrate.TabIndex = 10;
            this.trackBarMaxBitrate.Scroll += new System.EventHandler(this.trackBarMaxBitrate_Scroll);
            // 
            // comboStereoMode
            // 
            this.comboStereoMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboStereoMode.FormattingEnabled = true;
            this.comboStereoMode.Items.AddRange(new object[] {
            "Stereo",
            "Joint Stereo (lower quality)"});
            this.comboStereoMode.Location = new System.Drawing.Point(116, 231);
            this.comboStereoMode.Name = "comboStereoMode";
            this.comboStereoMode.Size = new System.Drawing.Size(156, 21);
            this.comboStereoMode.TabIndex = 12;
            this.comboStereoMode.SelectedIndexChanged += new System.EventHandler(this.comboStereoMode_SelectedIndexChanged);
            // 
            // labelStereoMode
            // 
            this.labelStereoMode.AutoSize = true;
            this.labelStereoMode.Location = new System.Drawing.Point(39, 234);
            this.labelStereoMode.Name = "labelStereoMode";
            this.labelStereoMode.Size = new System.Drawing.Size(68, 13);
            this.labelStereoMode.TabIndex = 13;
            this.labelStereoMode.Text = "Stereo Mode";
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Image = global::syriVo.Properties.Resources.StartMp3Conversion;
            this.buttonOk.Location = new System.Drawing.Point(202, 276);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(70, 31);
            this.buttonOk.TabIndex = 0;
            this.toolTip1.SetToolTip(this.buttonOk, "Start Mp3 Encoding");
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // LameConversionSettings
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(308, 319);
            this.Controls.Add(this.labelStereoMode);
            this.Controls.Add(this.comboStereoMode);
            this.Controls.Add(this.labelMaxBitrate);
            this.Controls.Add(this.trackBarMaxBitrate);
            this.Controls.Add(this.labelQuality);
            this.Controls.Add(this.trackBarVbrAbr);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxMode);
            this.Controls.Add(this.labelDescription);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBarQuality);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Name = "LameConversionSettings";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Mp3 Conversion Settings";
            this.Load += new System.EventHandler(this.LameConversionSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarQuality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVbrAbr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarMaxBitrate)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TrackBar trackBarQuality;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label labelDescription;
        private System.Windows.Forms.ComboBox comboBoxMode;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TrackBar trackBarVbrAbr;
        private System.Windows.Forms.Label labelQuality;
        private System.Windows.Forms.Label labelMaxBitrate;
        private System.Windows.Forms.TrackBar trackBarMaxBitrate;
        private System.Windows.Forms.ComboBox comboStereoMode;
        private System.Windows.Forms.Label labelStereoMode;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
