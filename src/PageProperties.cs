/*
 * Names an icon page of the Desktop and optionally gives it a wallpaper. The doedit flag chooses
 * between renaming the current page and adding a new one. Load fills in the name and wallpaper
 * preview, and the wallpaper button records a chosen path and shows a scaled preview. OK calls
 * RenameCurrent or AddIconPage first, and then SetWallpaper only when a path is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SplInter
{
    public class PageProperties : Form
    {
        private Desktop m_main;
        private bool m_doedit;
        /// <summary>
        /// An empty path means the page's wallpaper is left as it is on OK.
        /// </summary>
        private string filePath = "";

        public PageProperties(Desktop main, bool doedit)
        {
            InitializeComponent();
            m_main = main;
            m_doedit = doedit;
            if (m_doedit == true)
            {
            this.Text = "Rename the current page";
            }
            else
            {
                this.Text = "Add a new page";
            }
        }

        /// <summary>
        /// In edit mode the stored wallpaper path is kept even when its file is missing, but a
        /// preview is made only if the file exists. The full-size bitmap is disposed as soon as the
        /// resized preview exists, so that the file is not held open.
        /// </summary>
        private void PageName_Load(object sender, EventArgs e)
        {
            if (m_doedit == true)
            {
                txtPageNameBox.Text = m_main.currentPageName;
                filePath = m_main.currentPageWallpaper;
                if (string.IsNullOrEmpty(filePath) == false && System.IO.File.Exists(filePath))
                {
                    Bitmap img = new Bitmap(filePath);
                    picBoxWallpaper.Image = Utilities.ResizeImageProportionally(img, picBoxWallpaper.Width, picBoxWallpaper.Height);
                    img.Dispose();
                    img = null;
                }
            }
            else
            {
                txtPageNameBox.Text = m_main.GeneratedPageName;
                filePath = "";
            }
        }

        /// <summary>
        /// The name is applied first, and an empty path skips SetWallpaper rather than clearing the
        /// wallpaper.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_doedit == true)
            {
                m_main.RenameCurrent(txtPageNameBox.Text);
                
            }
            else
            {
                m_main.AddIconPage(txtPageNameBox.Text);
              
            }
            if (string.IsNullOrEmpty(filePath) == false)
            {
                m_main.SetWallpaper(filePath);
            }
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Cancelling the file dialog clears both the path and the preview, so OK then leaves the
        /// wallpaper unchanged.
        /// </summary>
        private void btnWallpaper_Click(object sender, EventArgs e)
        {
            Image oldPreview = picBoxWallpaper.Image;
            if (openImgFileDialog.ShowDialog() == DialogResult.OK)
            {
                filePath = openImgFileDialog.FileName;
                Bitmap bmpWallpaper = new Bitmap(openImgFileDialog.FileName);
                picBoxWallpaper.Image = Utilities.ResizeImageProportionally(bmpWallpaper, picBoxWallpaper.Width, picBoxWallpaper.Height);
                bmpWallpaper.Dispose();
                bmpWallpaper = null;
            }
            else
            {
                filePath = "";
                picBoxWallpaper.Image = null;
            }
            if (null != oldPreview)
                oldPreview.Dispose();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers OK through AcceptButton, and Escape triggers Cancel through CancelButton,
        /// whose DialogResult is also Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.txtPageNameBox = new System.Windows.Forms.TextBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.picBoxWallpaper = new System.Windows.Forms.PictureBox();
            this.btnWallpaper = new System.Windows.Forms.Button();
            this.openImgFileDialog = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxWallpaper)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnOK.Location = new System.Drawing.Point(20, 214);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtPageNameBox
            // 
            this.txtPageNameBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.txtPageNameBox.Location = new System.Drawing.Point(20, 32);
            this.txtPageNameBox.Name = "txtPageNameBox";
            this.txtPageNameBox.Size = new System.Drawing.Size(165, 20);
            this.txtPageNameBox.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(110, 214);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 15);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(63, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Page Name";
            // 
            // picBoxWallpaper
            // 
            this.picBoxWallpaper.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.picBoxWallpaper.Location = new System.Drawing.Point(20, 97);
            this.picBoxWallpaper.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.picBoxWallpaper.Name = "picBoxWallpaper";
            this.picBoxWallpaper.Size = new System.Drawing.Size(164, 98);
            this.picBoxWallpaper.TabIndex = 4;
            this.picBoxWallpaper.TabStop = false;
            // 
            // btnWallpaper
            // 
            this.btnWallpaper.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnWallpaper.Location = new System.Drawing.Point(58, 64);
            this.btnWallpaper.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.btnWallpaper.Name = "btnWallpaper";
            this.btnWallpaper.Size = new System.Drawing.Size(97, 19);
            this.btnWallpaper.TabIndex = 5;
            this.btnWallpaper.Text = "Page Wallpaper";
            this.btnWallpaper.UseVisualStyleBackColor = true;
            this.btnWallpaper.Click += new System.EventHandler(this.btnWallpaper_Click);
            // 
            // openImgFileDialog
            // 
            this.openImgFileDialog.FileName = "openImgFileDialog";
            this.openImgFileDialog.Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG|PNG files (*.png)|*.png|Bitmaps (*.bmp)|*.bmp|JPEG files (*.jpg)|*.jpg|GIF files (*.gif)|*.gif";
            // 
            // PageProperties
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(201, 272);
            this.ControlBox = false;
            this.Controls.Add(this.btnWallpaper);
            this.Controls.Add(this.picBoxWallpaper);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtPageNameBox);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PageProperties";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Page Properties";
            this.Load += new System.EventHandler(this.PageName_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxWallpaper)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtPageNameBox;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox picBoxWallpaper;
        private System.Windows.Forms.Button btnWallpaper;
        private System.Windows.Forms.OpenFileDialog openImgFileDialog;
    }
    //Page Properties
}
