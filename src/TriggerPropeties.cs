/*
 * Copies the icon's settings into the controls when the dialog is built, lets the user edit them,
 * and writes them back only through applySettings, which both OK and Apply call. Three flags
 * decide whether frames, speed and transparency are pushed to the icon. The numeric controls'
 * change events set them, and so does a successful image load. Tip, path, launch options and
 * script are written on every apply. Frames from a chosen PNG are held in a list until they are
 * applied.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SplInter.Properties;

namespace SplInter
{
    public partial class TriggerPropeties : Form
    {
        /// <summary>
        /// The icon being edited; every apply writes straight into it.
        /// </summary>
        private readonly SplIcon m_trigger;
        private bool m_bmpModified;
        private bool m_speedModified;
        private bool m_transparencyModified;
        /// <summary>
        /// Frames from the last chosen file: index 0 is the file read as a plain bitmap, and later
        /// entries are the embedded frames from index 1 on.
        /// </summary>
        private readonly List<Bitmap> m_apngFrames;

        public TriggerPropeties(SplIcon parent)
        {
            InitializeComponent();
            if (parent == null)
            {
                throw new ApplicationException("NULL Icon in Icon Proreties");
            }
            m_trigger = parent;
            m_bmpModified = false;

            tboxPATH.Text = m_trigger.ShortcutPath;
            tboxTIP.Text = m_trigger.IconTip;

            m_apngFrames = new List<Bitmap>();
            SetDialogImage(m_trigger.FirstImage);

            nmSpeed.Value = m_trigger.Speed;
            // A still image (FramesCount 1) gets a disabled speed box.
            nmSpeed.Enabled = 1 < m_trigger.FramesCount;
            nmTransparency.Value = m_trigger.Transparency;
            // Set after the two values above, whose change events would set them.
            m_speedModified = false;
            m_transparencyModified = false;
            // Prefixes the designer title with the icon's ID, e.g. ID 7 gives "ID:7; Trigger
            // Propeties".
            Text = string.Format("ID:{0}; {1}", parent.UniqueID, Text);

            this.chbxRunScript.Checked = m_trigger.RunScript;
            this.chbxRunShortcut.Checked = m_trigger.RunShortcut;
            this.chbxRunShortcutWithScript.Checked = m_trigger.RunShortcutFromScript;
            this.chbxRunSplicon.Checked = m_trigger.RunSplicon;
            this.chbxRunSpliconWithScript.Checked = m_trigger.RunSpliconFromScript;
            this.chbxMovable.Checked = m_trigger.Movable;
            this.tbxScript.Text = m_trigger.Script;
        }

        /// <summary>
        /// Returns false only when a non-empty path fails CheckPath. The tip is set before that
        /// check, so it is applied even when the path is refused.
        /// </summary>
        private bool applySettings()
        {
            App.Instance.MyDesktop.SetIconTip(tboxTIP.Text, m_trigger);
            string path = Utilities.Unquote(tboxPATH.Text);
            // An empty box skips the check and stores an empty path.
            if (!string.Equals(path, string.Empty))
            {
                if (!Utilities.CheckPath(path))
                {
                    string msg = string.Format(Resources.STR_BAD_PATH, path);
                    MessageBox.Show(msg, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            m_trigger.ShortcutPath = path;

            if (m_bmpModified)
            {
                // Clears the old frames first so the new set replaces them instead of being
                // appended.
                m_trigger.ResetFrames();
                // copy frames into the icon
                for (int i = 0; i < m_apngFrames.Count; ++i)
                {
                    m_trigger.AddBitmap(m_apngFrames[i]);
                }

                // The speed is set before StartAnimation so the restarted animation uses the new
                // rate.
                m_trigger.Speed = (int)nmSpeed.Value;
                m_trigger.StartAnimation();
            }
            if (m_speedModified)
            {
                m_trigger.Speed = (int)nmSpeed.Value;
                m_trigger.StartAnimation();
            }
            if (m_transparencyModified)
            {
                m_trigger.SetTransparency((int)nmTransparency.Value, 2000);
            }

            // set all modified flags to false
            m_bmpModified = false;
            m_speedModified = false;
            m_transparencyModified = false;

            m_trigger.RunScript = chbxRunScript.Checked;
            m_trigger.RunShortcut = chbxRunShortcut.Checked;
            m_trigger.RunShortcutFromScript = chbxRunShortcutWithScript.Checked;
            m_trigger.RunSplicon = chbxRunSplicon.Checked;
            m_trigger.RunSpliconFromScript = chbxRunSpliconWithScript.Checked;
            m_trigger.Movable = chbxMovable.Checked;

            m_trigger.Script = tbxScript.Text;

            return true;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Closes only on success, so a refused path leaves the dialog open for correction.
            if (applySettings())
            {
                Close();
            }
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            applySettings();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written here, but changes already pushed by Apply stay on the icon.
            m_bmpModified = false;
            m_speedModified = false;
            m_transparencyModified = false;

            Close();
        }

        private void btnCustomImage_Click(object sender, EventArgs e)
        {
            if(customImageDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    m_apngFrames.Clear();
                    // Frame 0 comes from the file itself, which is why the loop below starts at 1.
                    m_apngFrames.Add(new Bitmap(customImageDialog.FileName));
                    SetDialogImage(m_apngFrames[0]);

                    var apng = new APNG();
                    apng.Load(customImageDialog.FileName);
                    for (int i = 1; i < apng.NumEmbeddedPNG; ++i)
                    {
                        Bitmap bitmap = apng.ToBitmap(i);
                        m_apngFrames.Add(bitmap);
                    }

                    // Clamps to the box's Maximum of 24, so 30 embedded frames give 24 and 10 give
                    // 10.
                    nmSpeed.Value = apng.NumEmbeddedPNG > nmSpeed.Maximum ? nmSpeed.Maximum : apng.NumEmbeddedPNG;
                    nmSpeed.Enabled = 1 < apng.NumEmbeddedPNG;
                    m_bmpModified = true;
                }
                catch (Exception ex)
                {
                    // A load failure drops what was read, so that the preview and an apply keep the
                    // icon's own image, and shows its message.
                    m_apngFrames.Clear();
                    m_bmpModified = false;
                    SetDialogImage(m_trigger.FirstImage);
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void nmSpeed_ValueChanged(object sender, EventArgs e)
        {
            m_speedModified = true;
        }

        private void nmTransparency_ValueChanged(object sender, EventArgs e)
        {
            m_transparencyModified = true;
        }

        private void SetDialogImage(Bitmap image)
        {
            // The preview is scaled to fit the 110x110 box, while the label reports the image's
            // own size.
            Image oldPreview = iconBmpPicBox.Image;
            iconBmpPicBox.Image = Utilities.ResizeImageProportionally(image, iconBmpPicBox.Width, iconBmpPicBox.Height);
            if (null != oldPreview)
                oldPreview.Dispose();
            lblDimensions.Text = string.Format("Dimensions {0} x {1}", image.Width, image.Height);
        }
    }
}
