namespace GarteBex.Player
{
    partial class FormTool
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTool));
            this.tabPageCommon = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtOriginText = new System.Windows.Forms.TextBox();
            this.txtOriginClsName = new System.Windows.Forms.TextBox();
            this.gpPixel = new System.Windows.Forms.GroupBox();
            this.labPreviewColor = new System.Windows.Forms.Label();
            this.picPixelCapRB = new System.Windows.Forms.PictureBox();
            this.txtPixelHeight = new System.Windows.Forms.TextBox();
            this.txtPixelWidth = new System.Windows.Forms.TextBox();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.btnSelColor = new System.Windows.Forms.Button();
            this.txtPixelColors = new System.Windows.Forms.TextBox();
            this.ctlOriginPixel = new System.Windows.Forms.ComboBox();
            this.picPixelCapLT = new System.Windows.Forms.PictureBox();
            this.txtPixelY = new System.Windows.Forms.TextBox();
            this.txtPixelX = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.tabPageRecord = new System.Windows.Forms.TabPage();
            this.gpRecordMouse = new System.Windows.Forms.GroupBox();
            this.chkRecordDelay = new System.Windows.Forms.CheckBox();
            this.txtHKStopRecord = new System.Windows.Forms.TextBox();
            this.label38 = new System.Windows.Forms.Label();
            this.chkStopByActive = new System.Windows.Forms.CheckBox();
            this.chkStopByHotKey = new System.Windows.Forms.CheckBox();
            this.label37 = new System.Windows.Forms.Label();
            this.btnRecord = new System.Windows.Forms.Button();
            this.labIntervalUnit = new System.Windows.Forms.Label();
            this.txtIntervalForMove = new System.Windows.Forms.TextBox();
            this.chkCatchMouseMove = new System.Windows.Forms.CheckBox();
            this.labInterval = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.dlgSelColor = new System.Windows.Forms.ColorDialog();
            this.tabPageCommon.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.gpPixel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPixelCapRB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPixelCapLT)).BeginInit();
            this.tabPageRecord.SuspendLayout();
            this.gpRecordMouse.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPageCommon
            // 
            this.tabPageCommon.Controls.Add(this.groupBox1);
            this.tabPageCommon.Controls.Add(this.gpPixel);
            resources.ApplyResources(this.tabPageCommon, "tabPageCommon");
            this.tabPageCommon.Name = "tabPageCommon";
            this.tabPageCommon.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtOriginText);
            this.groupBox1.Controls.Add(this.txtOriginClsName);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtOriginText
            // 
            resources.ApplyResources(this.txtOriginText, "txtOriginText");
            this.txtOriginText.Name = "txtOriginText";
            // 
            // txtOriginClsName
            // 
            resources.ApplyResources(this.txtOriginClsName, "txtOriginClsName");
            this.txtOriginClsName.Name = "txtOriginClsName";
            // 
            // gpPixel
            // 
            resources.ApplyResources(this.gpPixel, "gpPixel");
            this.gpPixel.Controls.Add(this.labPreviewColor);
            this.gpPixel.Controls.Add(this.picPixelCapRB);
            this.gpPixel.Controls.Add(this.txtPixelHeight);
            this.gpPixel.Controls.Add(this.txtPixelWidth);
            this.gpPixel.Controls.Add(this.label32);
            this.gpPixel.Controls.Add(this.label33);
            this.gpPixel.Controls.Add(this.btnSelColor);
            this.gpPixel.Controls.Add(this.txtPixelColors);
            this.gpPixel.Controls.Add(this.ctlOriginPixel);
            this.gpPixel.Controls.Add(this.picPixelCapLT);
            this.gpPixel.Controls.Add(this.txtPixelY);
            this.gpPixel.Controls.Add(this.txtPixelX);
            this.gpPixel.Controls.Add(this.label27);
            this.gpPixel.Controls.Add(this.label29);
            this.gpPixel.Controls.Add(this.label28);
            this.gpPixel.Controls.Add(this.label30);
            this.gpPixel.Name = "gpPixel";
            this.gpPixel.TabStop = false;
            // 
            // labPreviewColor
            // 
            this.labPreviewColor.BackColor = System.Drawing.Color.Black;
            this.labPreviewColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labPreviewColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.labPreviewColor, "labPreviewColor");
            this.labPreviewColor.Name = "labPreviewColor";
            // 
            // picPixelCapRB
            // 
            this.picPixelCapRB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPixelCapRB.Image = global::GarteBex.Properties.Resources.magnifier;
            resources.ApplyResources(this.picPixelCapRB, "picPixelCapRB");
            this.picPixelCapRB.Name = "picPixelCapRB";
            this.picPixelCapRB.TabStop = false;
            this.picPixelCapRB.Tag = "PixelRB";
            this.picPixelCapRB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPixelCapture_MouseDown);
            this.picPixelCapRB.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picPixelCapture_MouseMove);
            this.picPixelCapRB.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPixelCapture_MouseUp);
            // 
            // txtPixelHeight
            // 
            resources.ApplyResources(this.txtPixelHeight, "txtPixelHeight");
            this.txtPixelHeight.Name = "txtPixelHeight";
            // 
            // txtPixelWidth
            // 
            resources.ApplyResources(this.txtPixelWidth, "txtPixelWidth");
            this.txtPixelWidth.Name = "txtPixelWidth";
            // 
            // label32
            // 
            resources.ApplyResources(this.label32, "label32");
            this.label32.Name = "label32";
            // 
            // label33
            // 
            resources.ApplyResources(this.label33, "label33");
            this.label33.Name = "label33";
            // 
            // btnSelColor
            // 
            this.btnSelColor.Image = global::GarteBex.Properties.Resources.color_wheel;
            resources.ApplyResources(this.btnSelColor, "btnSelColor");
            this.btnSelColor.Name = "btnSelColor";
            this.btnSelColor.UseVisualStyleBackColor = true;
            this.btnSelColor.Click += new System.EventHandler(this.btnSelColor_Click);
            // 
            // txtPixelColors
            // 
            resources.ApplyResources(this.txtPixelColors, "txtPixelColors");
            this.txtPixelColors.Name = "txtPixelColors";
            this.txtPixelColors.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtPixelColors_MouseClick);
            // 
            // ctlOriginPixel
            // 
            this.ctlOriginPixel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ctlOriginPixel.FormattingEnabled = true;
            this.ctlOriginPixel.Items.AddRange(new object[] {
            resources.GetString("ctlOriginPixel.Items")});
            resources.ApplyResources(this.ctlOriginPixel, "ctlOriginPixel");
            this.ctlOriginPixel.Name = "ctlOriginPixel";
            // 
            // picPixelCapLT
            // 
            this.picPixelCapLT.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPixelCapLT.Image = global::GarteBex.Properties.Resources.magnifier;
            resources.ApplyResources(this.picPixelCapLT, "picPixelCapLT");
            this.picPixelCapLT.Name = "picPixelCapLT";
            this.picPixelCapLT.TabStop = false;
            this.picPixelCapLT.Tag = "PixelLT";
            this.picPixelCapLT.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picPixelCapture_MouseDown);
            this.picPixelCapLT.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picPixelCapture_MouseMove);
            this.picPixelCapLT.MouseUp += new System.Windows.Forms.MouseEventHandler(this.picPixelCapture_MouseUp);
            // 
            // txtPixelY
            // 
            resources.ApplyResources(this.txtPixelY, "txtPixelY");
            this.txtPixelY.Name = "txtPixelY";
            // 
            // txtPixelX
            // 
            resources.ApplyResources(this.txtPixelX, "txtPixelX");
            this.txtPixelX.Name = "txtPixelX";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label29
            // 
            resources.ApplyResources(this.label29, "label29");
            this.label29.Name = "label29";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // label30
            // 
            resources.ApplyResources(this.label30, "label30");
            this.label30.Name = "label30";
            // 
            // tabPageRecord
            // 
            this.tabPageRecord.Controls.Add(this.gpRecordMouse);
            resources.ApplyResources(this.tabPageRecord, "tabPageRecord");
            this.tabPageRecord.Name = "tabPageRecord";
            this.tabPageRecord.UseVisualStyleBackColor = true;
            // 
            // gpRecordMouse
            // 
            resources.ApplyResources(this.gpRecordMouse, "gpRecordMouse");
            this.gpRecordMouse.Controls.Add(this.chkRecordDelay);
            this.gpRecordMouse.Controls.Add(this.txtHKStopRecord);
            this.gpRecordMouse.Controls.Add(this.label38);
            this.gpRecordMouse.Controls.Add(this.chkStopByActive);
            this.gpRecordMouse.Controls.Add(this.chkStopByHotKey);
            this.gpRecordMouse.Controls.Add(this.label37);
            this.gpRecordMouse.Controls.Add(this.btnRecord);
            this.gpRecordMouse.Controls.Add(this.labIntervalUnit);
            this.gpRecordMouse.Controls.Add(this.txtIntervalForMove);
            this.gpRecordMouse.Controls.Add(this.chkCatchMouseMove);
            this.gpRecordMouse.Controls.Add(this.labInterval);
            this.gpRecordMouse.Name = "gpRecordMouse";
            this.gpRecordMouse.TabStop = false;
            // 
            // chkRecordDelay
            // 
            resources.ApplyResources(this.chkRecordDelay, "chkRecordDelay");
            this.chkRecordDelay.Checked = true;
            this.chkRecordDelay.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRecordDelay.Name = "chkRecordDelay";
            this.chkRecordDelay.UseVisualStyleBackColor = true;
            // 
            // txtHKStopRecord
            // 
            this.txtHKStopRecord.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txtHKStopRecord, "txtHKStopRecord");
            this.txtHKStopRecord.Name = "txtHKStopRecord";
            this.txtHKStopRecord.ReadOnly = true;
            this.txtHKStopRecord.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHKStopRecord_KeyDown);
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // chkStopByActive
            // 
            resources.ApplyResources(this.chkStopByActive, "chkStopByActive");
            this.chkStopByActive.Checked = true;
            this.chkStopByActive.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkStopByActive.Name = "chkStopByActive";
            this.chkStopByActive.UseVisualStyleBackColor = true;
            // 
            // chkStopByHotKey
            // 
            resources.ApplyResources(this.chkStopByHotKey, "chkStopByHotKey");
            this.chkStopByHotKey.Checked = true;
            this.chkStopByHotKey.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkStopByHotKey.Name = "chkStopByHotKey";
            this.chkStopByHotKey.UseVisualStyleBackColor = true;
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // btnRecord
            // 
            resources.ApplyResources(this.btnRecord, "btnRecord");
            this.btnRecord.Name = "btnRecord";
            this.btnRecord.UseVisualStyleBackColor = true;
            this.btnRecord.Click += new System.EventHandler(this.btnRecord_Click);
            // 
            // labIntervalUnit
            // 
            resources.ApplyResources(this.labIntervalUnit, "labIntervalUnit");
            this.labIntervalUnit.Name = "labIntervalUnit";
            // 
            // txtIntervalForMove
            // 
            resources.ApplyResources(this.txtIntervalForMove, "txtIntervalForMove");
            this.txtIntervalForMove.Name = "txtIntervalForMove";
            // 
            // chkCatchMouseMove
            // 
            resources.ApplyResources(this.chkCatchMouseMove, "chkCatchMouseMove");
            this.chkCatchMouseMove.Name = "chkCatchMouseMove";
            this.chkCatchMouseMove.UseVisualStyleBackColor = true;
            // 
            // labInterval
            // 
            resources.ApplyResources(this.labInterval, "labInterval");
            this.labInterval.Name = "labInterval";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tabPageCommon);
            this.tabMain.Controls.Add(this.tabPageRecord);
            resources.ApplyResources(this.tabMain, "tabMain");
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            // 
            // FormTool
            // 
            this.AllowDrop = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "FormTool";
            this.Activated += new System.EventHandler(this.FormTool_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormTool_FormClosed);
            this.Load += new System.EventHandler(this.FormTool_Load);
            this.tabPageCommon.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.gpPixel.ResumeLayout(false);
            this.gpPixel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picPixelCapRB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picPixelCapLT)).EndInit();
            this.tabPageRecord.ResumeLayout(false);
            this.gpRecordMouse.ResumeLayout(false);
            this.gpRecordMouse.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TabPage tabPageCommon;
        private System.Windows.Forms.GroupBox gpPixel;
        private System.Windows.Forms.Label labPreviewColor;
        private System.Windows.Forms.PictureBox picPixelCapRB;
        private System.Windows.Forms.TextBox txtPixelHeight;
        private System.Windows.Forms.TextBox txtPixelWidth;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Button btnSelColor;
        private System.Windows.Forms.TextBox txtPixelColors;
        private System.Windows.Forms.ComboBox ctlOriginPixel;
        private System.Windows.Forms.PictureBox picPixelCapLT;
        private System.Windows.Forms.TextBox txtPixelY;
        private System.Windows.Forms.TextBox txtPixelX;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TabPage tabPageRecord;
        private System.Windows.Forms.GroupBox gpRecordMouse;
        private System.Windows.Forms.CheckBox chkRecordDelay;
        private System.Windows.Forms.TextBox txtHKStopRecord;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.CheckBox chkStopByActive;
        private System.Windows.Forms.CheckBox chkStopByHotKey;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Button btnRecord;
        private System.Windows.Forms.Label labIntervalUnit;
        private System.Windows.Forms.TextBox txtIntervalForMove;
        private System.Windows.Forms.CheckBox chkCatchMouseMove;
        private System.Windows.Forms.Label labInterval;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.ColorDialog dlgSelColor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtOriginClsName;
        private System.Windows.Forms.TextBox txtOriginText;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
