/*
 * Builds five labelled number boxes in code, one row every 28 pixels, and exposes their values as
 * int properties. While a preview form exists, any change of a box's value, a Set call or SetImage
 * rebuilds it, so the picture on screen follows the edited values. Visualize creates the preview
 * together with the rotated bitmap it shows, and DisposeVisualization releases both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SplInter;

namespace SplIconGUI
{
    /// <summary>
    /// Edits one end position of a splicon: the top-left corner (x, y) of the rotated picture's
    /// box, the picture's width and height and its angle. Visualize shows the picture at that
    /// place on the screen until DisposeVisualization.
    /// </summary>
    public class SpliconPositionCtrl : UserControl
    {
        private NumericUpDown nmX;
        private NumericUpDown nmY;
        private NumericUpDown nmWidth;
        private NumericUpDown nmHeight;
        private NumericUpDown nmAngle;
        private Bitmap m_image;
        private Form m_preview;

        public SpliconPositionCtrl()
        {
            // X and Y run from -10000 to 10000, so a position may lie left of or above the primary
            // screen; assigning a value outside a box's range through the properties throws, as
            // NumericUpDown rejects it.
            nmX = AddRow("X", 0, -10000, 10000);
            nmY = AddRow("Y", 1, -10000, 10000);
            nmWidth = AddRow("Width", 2, 0, 10000);
            nmHeight = AddRow("Height", 3, 0, 10000);
            // The angle box allows whole degrees 0 to 359, so 360 must be passed as 0.
            nmAngle = AddRow("Angle", 4, 0, 359);
            Size = new Size(99, 147);
        }

        private NumericUpDown AddRow(string text, int row, int min, int max)
        {
            Label label = new Label();
            label.Text = text;
            label.AutoSize = true;
            // Each label sits 4 pixels lower than its box so the text lines up: row 2 puts the
            // label at y 60 and the box at y 56.
            label.Location = new Point(0, 4 + row * 28);
            NumericUpDown box = new NumericUpDown();
            box.Minimum = min;
            box.Maximum = max;
            box.Location = new Point(42, row * 28);
            box.Size = new Size(55, 20);
            // A change only rebuilds a preview that is already shown; editing never opens one.
            box.ValueChanged += delegate(object sender, EventArgs e)
            {
                if (null != m_preview)
                    Visualize();
            };
            Controls.Add(label);
            Controls.Add(box);
            return box;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int x
        {
            get { return (int)nmX.Value; }
            set { nmX.Value = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int y
        {
            get { return (int)nmY.Value; }
            set { nmY.Value = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int width
        {
            get { return (int)nmWidth.Value; }
            set { nmWidth.Value = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int height
        {
            get { return (int)nmHeight.Value; }
            set { nmHeight.Value = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public int angle
        {
            get { return (int)nmAngle.Value; }
            set { nmAngle.Value = value; }
        }

        /// <summary>
        /// Sets the five values; with visualize set, the preview is shown again at the new place.
        /// </summary>
        public void Set(int x, int y, int width, int height, int angle, bool visualize)
        {
            // While a preview is shown, each assignment here that changes a value fires
            // ValueChanged and rebuilds it, so one call can redraw the preview several times
            // before the optional Visualize below.
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.angle = angle;
            if (visualize)
                Visualize();
        }

        public void SetImage(Bitmap image)
        {
            m_image = image;
            if (null != m_preview)
                Visualize();
        }

        /// <summary>
        /// The centre of the rotated box whose top-left corner is x, y.
        /// </summary>
        public Point getImageCenter
        {
            get
            {
                Rectangle rect = Utilities.CalculateRotatedRectangle(width, height, angle);
                // If the rotated box comes back 140 by 100 and x, y is 10, 20, the centre is 80,
                // 70; integer division drops the half pixel of an odd size.
                return new Point(x + rect.Width / 2, y + rect.Height / 2);
            }
        }

        public Size getSize
        {
            get { return new Size(width, height); }
        }

        /// <summary>
        /// Shows the picture, sized and rotated, at its place on the screen.
        /// </summary>
        public void Visualize()
        {
            // Any earlier preview is closed first, so a control has at most one on screen.
            DisposeVisualization();
            // With no picture or a zero size nothing is shown and m_preview stays null, so later
            // box changes don't bring a preview back until Visualize is called again.
            if (null == m_image || width <= 0 || height <= 0)
                return;
            Bitmap resized = Utilities.ResizeImage(m_image, width, height, false);
            Bitmap rotated = Utilities.RotateImage(resized, angle);
            // The resized bitmap is released once rotated; the rotated one is kept as the form's
            // background and released in DisposeVisualization.
            resized.Dispose();
            m_preview = new Form();
            m_preview.FormBorderStyle = FormBorderStyle.None;
            m_preview.ShowInTaskbar = false;
            m_preview.StartPosition = FormStartPosition.Manual;
            m_preview.TopMost = true;
            // The form is sized to the rotated bitmap, so it covers the whole turned picture with
            // its top-left corner at x, y.
            m_preview.Bounds = new Rectangle(x, y, rotated.Width, rotated.Height);
            m_preview.BackgroundImage = rotated;
            m_preview.Show();
        }

        public void DisposeVisualization()
        {
            if (null == m_preview)
                return;
            Form preview = m_preview;
            // The field is cleared first, so a box change during or after closing finds no preview
            // and doesn't rebuild one.
            m_preview = null;
            // The background image is taken before the form goes, so the rotated bitmap from
            // Visualize is released along with it.
            Image image = preview.BackgroundImage;
            preview.Close();
            preview.Dispose();
            image.Dispose();
        }
    }
}
