using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SplInter
{
    partial class TriggerPropeties
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        private System.Windows.Forms.OpenFileDialog customImageDialog;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tpageAppearance;
        private System.Windows.Forms.PictureBox iconBmpPicBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nmTransparency;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TextBox tboxTIP;
        private System.Windows.Forms.NumericUpDown nmSpeed;
        private System.Windows.Forms.Label lblDimensions;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TabPage tpageActions;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tboxPATH;
        private System.Windows.Forms.CheckBox chbxRunScript;
        private System.Windows.Forms.CheckBox chbxRunSpliconWithScript;
        private System.Windows.Forms.CheckBox chbxRunSplicon;
        private System.Windows.Forms.CheckBox chbxRunShortcutWithScript;
        private System.Windows.Forms.CheckBox chbxRunShortcut;
        private System.Windows.Forms.CheckBox chbxMovable;
        private TabPage tpageScript;
        private TextBox tbxScript;
        private Button btnApply;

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
            this.customImageDialog = new System.Windows.Forms.OpenFileDialog();
            btnOK = new Button();
            btnCancel = new Button();
            tabControl = new TabControl();
            tpageActions = new TabPage();
            chbxMovable = new CheckBox();
            chbxRunScript = new CheckBox();
            chbxRunSpliconWithScript = new CheckBox();
            chbxRunSplicon = new CheckBox();
            chbxRunShortcutWithScript = new CheckBox();
            chbxRunShortcut = new CheckBox();
            label6 = new Label();
            tboxPATH = new TextBox();
            tpageAppearance = new TabPage();
            iconBmpPicBox = new PictureBox();
            label2 = new Label();
            nmTransparency = new NumericUpDown();
            button3 = new Button();
            tboxTIP = new TextBox();
            nmSpeed = new NumericUpDown();
            lblDimensions = new Label();
            label4 = new Label();
            label5 = new Label();
            tpageScript = new TabPage();
            tbxScript = new TextBox();
            btnApply = new Button();
            tabControl.SuspendLayout();
            tpageActions.SuspendLayout();
            tpageAppearance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconBmpPicBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmTransparency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmSpeed)).BeginInit();
            tpageScript.SuspendLayout();
            this.SuspendLayout();
            // 
            // customImageDialog
            // 
            this.customImageDialog.FileName = "openFileDialog1";
            this.customImageDialog.Filter = "PNG files|*.png";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(171, 249);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(333, 249);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tpageActions);
            this.tabControl.Controls.Add(this.tpageAppearance);
            this.tabControl.Controls.Add(this.tpageScript);
            this.tabControl.Location = new System.Drawing.Point(12, 12);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(400, 231);
            this.tabControl.TabIndex = 9;
            // 
            // tpageActions
            // 
            this.tpageActions.Controls.Add(this.chbxMovable);
            this.tpageActions.Controls.Add(this.chbxRunScript);
            this.tpageActions.Controls.Add(this.chbxRunSpliconWithScript);
            this.tpageActions.Controls.Add(this.chbxRunSplicon);
            this.tpageActions.Controls.Add(this.chbxRunShortcutWithScript);
            this.tpageActions.Controls.Add(this.chbxRunShortcut);
            this.tpageActions.Controls.Add(this.label6);
            this.tpageActions.Controls.Add(this.tboxPATH);
            this.tpageActions.Location = new System.Drawing.Point(4, 22);
            this.tpageActions.Name = "tpageActions";
            this.tpageActions.Padding = new System.Windows.Forms.Padding(3);
            this.tpageActions.Size = new System.Drawing.Size(392, 205);
            this.tpageActions.TabIndex = 1;
            this.tpageActions.Text = "Actions";
            this.tpageActions.UseVisualStyleBackColor = true;
            // 
            // chbxMovable
            // 
            chbxMovable.AutoSize = true;
            chbxMovable.Location = new Point(18, 152);
            chbxMovable.Name = "chbxMovable";
            chbxMovable.Size = new System.Drawing.Size(67, 17);
            chbxMovable.TabIndex = 11;
            chbxMovable.Text = "Movable";
            chbxMovable.UseVisualStyleBackColor = true;
            // 
            // chbxRunScript
            // 
            this.chbxRunScript.AutoSize = true;
            this.chbxRunScript.Location = new System.Drawing.Point(18, 60);
            this.chbxRunScript.Name = "chbxRunScript";
            this.chbxRunScript.Size = new System.Drawing.Size(94, 17);
            this.chbxRunScript.TabIndex = 10;
            this.chbxRunScript.Text = "Run the Script";
            this.chbxRunScript.UseVisualStyleBackColor = true;
            // 
            // chbxRunSpliconWithScript
            // 
            this.chbxRunSpliconWithScript.AutoSize = true;
            this.chbxRunSpliconWithScript.Location = new System.Drawing.Point(166, 37);
            this.chbxRunSpliconWithScript.Name = "chbxRunSpliconWithScript";
            this.chbxRunSpliconWithScript.Size = new System.Drawing.Size(195, 17);
            this.chbxRunSpliconWithScript.TabIndex = 9;
            this.chbxRunSpliconWithScript.Text = "Run the splicon with CLI commands";
            this.chbxRunSpliconWithScript.UseVisualStyleBackColor = true;
            // 
            // chbxRunSplicon
            // 
            this.chbxRunSplicon.AutoSize = true;
            this.chbxRunSplicon.Location = new System.Drawing.Point(18, 37);
            this.chbxRunSplicon.Name = "chbxRunSplicon";
            this.chbxRunSplicon.Size = new System.Drawing.Size(100, 17);
            this.chbxRunSplicon.TabIndex = 8;
            this.chbxRunSplicon.Text = "Run the splicon";
            this.chbxRunSplicon.UseVisualStyleBackColor = true;
            // 
            // chbxRunShortcutWithScript
            // 
            this.chbxRunShortcutWithScript.AutoSize = true;
            this.chbxRunShortcutWithScript.Location = new System.Drawing.Point(166, 14);
            this.chbxRunShortcutWithScript.Name = "chbxRunShortcutWithScript";
            this.chbxRunShortcutWithScript.Size = new System.Drawing.Size(200, 17);
            this.chbxRunShortcutWithScript.TabIndex = 7;
            this.chbxRunShortcutWithScript.Text = "Run the shortcut with CLI commands";
            this.chbxRunShortcutWithScript.UseVisualStyleBackColor = true;
            // 
            // chbxRunShortcut
            // 
            this.chbxRunShortcut.AutoSize = true;
            this.chbxRunShortcut.Location = new System.Drawing.Point(18, 14);
            this.chbxRunShortcut.Name = "chbxRunShortcut";
            this.chbxRunShortcut.Size = new System.Drawing.Size(105, 17);
            this.chbxRunShortcut.TabIndex = 6;
            this.chbxRunShortcut.Text = "Run the shortcut";
            this.chbxRunShortcut.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(15, 96);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Shortcut";
            // 
            // tboxPATH
            // 
            this.tboxPATH.Location = new System.Drawing.Point(18, 112);
            this.tboxPATH.Name = "tboxPATH";
            this.tboxPATH.Size = new System.Drawing.Size(357, 20);
            this.tboxPATH.TabIndex = 3;
            // 
            // tpageAppearance
            // 
            this.tpageAppearance.Controls.Add(this.iconBmpPicBox);
            this.tpageAppearance.Controls.Add(this.label2);
            this.tpageAppearance.Controls.Add(this.nmTransparency);
            this.tpageAppearance.Controls.Add(this.button3);
            this.tpageAppearance.Controls.Add(this.tboxTIP);
            this.tpageAppearance.Controls.Add(this.nmSpeed);
            this.tpageAppearance.Controls.Add(this.lblDimensions);
            this.tpageAppearance.Controls.Add(this.label4);
            this.tpageAppearance.Controls.Add(this.label5);
            this.tpageAppearance.Location = new System.Drawing.Point(4, 22);
            this.tpageAppearance.Name = "tpageAppearance";
            this.tpageAppearance.Padding = new System.Windows.Forms.Padding(3);
            this.tpageAppearance.Size = new System.Drawing.Size(392, 205);
            this.tpageAppearance.TabIndex = 0;
            this.tpageAppearance.Text = "Appearance";
            this.tpageAppearance.UseVisualStyleBackColor = true;
            // 
            // iconBmpPicBox
            // 
            this.iconBmpPicBox.Location = new System.Drawing.Point(22, 23);
            this.iconBmpPicBox.Name = "iconBmpPicBox";
            this.iconBmpPicBox.Size = new System.Drawing.Size(110, 110);
            this.iconBmpPicBox.TabIndex = 2;
            this.iconBmpPicBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(155, 23);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "Trigger Tip";
            // 
            // nmTransparency
            // 
            this.nmTransparency.Location = new System.Drawing.Point(259, 143);
            this.nmTransparency.Name = "nmTransparency";
            this.nmTransparency.Size = new System.Drawing.Size(52, 20);
            this.nmTransparency.TabIndex = 8;
            this.nmTransparency.ValueChanged += new System.EventHandler(this.nmTransparency_ValueChanged);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(16, 155);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(122, 28);
            this.button3.TabIndex = 4;
            this.button3.Text = "Customize the Image";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.btnCustomImage_Click);
            // 
            // tboxTIP
            // 
            this.tboxTIP.Location = new System.Drawing.Point(158, 39);
            this.tboxTIP.Multiline = true;
            this.tboxTIP.Name = "tboxTIP";
            this.tboxTIP.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tboxTIP.Size = new System.Drawing.Size(219, 59);
            this.tboxTIP.TabIndex = 3;
            // 
            // nmSpeed
            // 
            this.nmSpeed.Location = new System.Drawing.Point(259, 115);
            this.nmSpeed.Maximum = new decimal(new int[] {
            24,
            0,
            0,
            0});
            this.nmSpeed.Name = "nmSpeed";
            this.nmSpeed.Size = new System.Drawing.Size(52, 20);
            this.nmSpeed.TabIndex = 7;
            this.nmSpeed.ValueChanged += new System.EventHandler(this.nmSpeed_ValueChanged);
            // 
            // lblDimensions
            // 
            this.lblDimensions.AutoSize = true;
            this.lblDimensions.Location = new System.Drawing.Point(22, 139);
            this.lblDimensions.Name = "lblDimensions";
            this.lblDimensions.Size = new System.Drawing.Size(111, 13);
            this.lblDimensions.TabIndex = 6;
            this.lblDimensions.Text = "Dimensions 000 x 000";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(155, 146);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Transparency";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(155, 120);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(97, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Frames per second";
            // 
            // tpageScript
            // 
            this.tpageScript.Controls.Add(this.tbxScript);
            this.tpageScript.Location = new System.Drawing.Point(4, 22);
            this.tpageScript.Name = "tpageScript";
            this.tpageScript.Size = new System.Drawing.Size(392, 205);
            this.tpageScript.TabIndex = 2;
            this.tpageScript.Text = "Script";
            this.tpageScript.UseVisualStyleBackColor = true;
            // 
            // tbxScript
            // 
            this.tbxScript.Location = new System.Drawing.Point(14, 14);
            this.tbxScript.Multiline = true;
            this.tbxScript.Name = "tbxScript";
            this.tbxScript.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbxScript.Size = new System.Drawing.Size(365, 176);
            this.tbxScript.TabIndex = 0;
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(252, 249);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 10;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // TriggerPropeties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(424, 284);
            this.ControlBox = false;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TriggerPropeties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Trigger Propeties";
            this.tabControl.ResumeLayout(false);
            this.tpageActions.ResumeLayout(false);
            this.tpageActions.PerformLayout();
            this.tpageAppearance.ResumeLayout(false);
            this.tpageAppearance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.iconBmpPicBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmTransparency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmSpeed)).EndInit();
            this.tpageScript.ResumeLayout(false);
            this.tpageScript.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
