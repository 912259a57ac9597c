/*
 * Edits the animated pop-up for an icon in one of two modes, fixed by whichever constructor ran.
 * Trigger mode is opened from the owning SplIcon, and a checkbox decides whether a pop-up exists
 * at all. Pop-up mode works on an existing Popup, which is always treated as enabled. The editors
 * are filled either from the class defaults (SpliconCreate) or from the pop-up's two key positions
 * (ReadSliconVals), and EnableCheck then switches controls on or off to match. On OK,
 * SetSpliconVals writes everything back into a Popup, and both buttons release the position
 * previews before closing.
 */
using SplIconGUI;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SplInter
{
    public class SpliconConfiguration : Form
    {
        /// <summary>
        /// These defaults are used when a pop-up is switched on for an icon that has none. It
        /// starts at (100,100), 20x20 and unrotated, and ends 100 pixels further right and down at
        /// (200,200), with the same size and angle.
        /// </summary>
        private const int START_INITIAL_X = 100;
        private const int START_INITIAL_Y = 100;
        private const int START_INITIAL_WIDTH = 20;
        private const int START_INITIAL_HEIGHT = 20;
        private const int START_INITIAL_ANGLE = 0;
        private const int START_FINAL_X = (START_INITIAL_X + 100);
        private const int START_FINAL_Y = (START_INITIAL_Y + 100);
        private const int START_FINAL_WIDTH = START_INITIAL_WIDTH;
        private const int START_FINAL_HEIGHT = START_INITIAL_HEIGHT;
        private const int START_FINAL_ANGLE = START_INITIAL_ANGLE;
        /// <summary>
        /// The default animation is 10 frames at 100, which the dialog labels as frames per second.
        /// </summary>
        private const int INITIAL_FRAMES_NUMBER = 10;
        private const int INITIAL_FREQUENCY = 100;

        /// <summary>
        /// This is set only by the trigger constructor, and it is the owner that receives the
        /// pop-up through SetPopup on OK.
        /// </summary>
        private SplIcon m_parent = null;
        /// <summary>
        /// In trigger mode this starts as the parent's current pop-up and is replaced on OK by a
        /// fresh Popup, or by null. In pop-up mode it is the live instance that gets edited in
        /// place.
        /// </summary>
        private Popup m_splicon = null;
        /// <summary>
        /// SetImage keeps this field, both position controls and the preview pointing at the same
        /// bitmap.
        /// </summary>
        private Bitmap m_spliconImage = null;
        /// <summary>
        /// Exactly one of these two flags is set, by whichever constructor ran, and every handler
        /// branches on them.
        /// </summary>
        private bool m_opened_by_trigger = false;
        private bool m_opened_by_splicon = false;

        /// <summary>
        /// The read-only path box shows the existing pop-up's target, or stays empty when the
        /// parent has no pop-up.
        /// </summary>
        public SpliconConfiguration(SplIcon parent)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("NULLified SplIcon parent");
            }
            m_opened_by_trigger = true;
            m_parent = parent;
            m_splicon = m_parent.Splicon;
            InitializeComponent();
            if (m_splicon != null)
            {
                tboxPATH.Text = m_splicon.AssociatedFilePath;
            }
        }

        /// <summary>
        /// Here the Popup is edited in place. EnableCheck later disables the enable checkbox,
        /// because this mode cannot switch the pop-up off.
        /// </summary>
        public SpliconConfiguration(Popup splicon)
        {
            if (splicon == null)
            {
                throw new ArgumentNullException("NULLified SplIcon");
            }
            m_opened_by_splicon = true;
            m_splicon = splicon;
            InitializeComponent();
            tboxPATH.Text = m_splicon.AssociatedFilePath;
        }

        /// <summary>
        /// In trigger mode, checking the box here fires chboxEnabled_CheckedChanged, which loads
        /// the values. With no pop-up present the box stays unchecked and the editors keep their
        /// designer values. EnableCheck runs last so that the enabled states match whichever branch
        /// ran.
        /// </summary>
        private void SpliconConfiguration_Load(object sender, EventArgs e)
        {
            if (TriggerOpened)
            {
                if (m_parent == null)
                {
                    throw new ArgumentNullException("NULLified SplIcon parent");
                }
                if (m_parent.SpliconPresent == true)
                {
                    chboxEnabled.CheckState = CheckState.Checked;
                }
            }

            // Pop-up mode has no checkbox event to load the values, so they are read here
            // directly.
            if (SpliconOpened)
            {
                ReadSliconVals();
            }

            EnableCheck();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (TriggerOpened)
            {
                if (m_parent == null)
				{
					throw new ArgumentNullException("NULLified SplIcon parent");
				}
                // This is cleared first so that an unchecked box hands the parent null together
                // with false.
                m_splicon = null;
                if (IsSpliconEnabled)
                {
                    // A new Popup is always built instead of editing the parent's current one, and
                    // SetPopup receives it.
                    m_splicon = new Popup();
                    SetSpliconVals(m_splicon);
                }
                m_parent.SetPopup(IsSpliconEnabled, m_splicon);
            }// if trigger
            else if (SpliconOpened)
            {
                if (m_splicon == null)
                {
                    throw new ArgumentNullException("NULLified SplIcon");
                }
                // The running pop-up is stopped before its values are overwritten, and its window
                // positions are recomputed only after the new values are in.
                System.Windows.Forms.MessageBox.Show(Properties.Resources.STR_SPLICON_WILL_BE_KILLED);
                m_splicon.Kill();
                SetSpliconVals(m_splicon);
                m_splicon.AdjustWindowPositions();
            }// if splicon
            // This runs on every OK path, and only after SetSpliconVals has read the position
            // controls.
            DisposeVisualization();
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DisposeVisualization();
            Close();
        }

        /// <summary>
        /// Unchecking resets the editors, while checking fills them with defaults or with the
        /// parent's current pop-up.
        /// </summary>
        private void chboxEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (IsSpliconEnabled == false)
            {
                NullifyDialogEntries();
            }
            else
            {
                InitPopupVals();
            }
            EnableCheck();
        }

        /// <summary>
        /// In pop-up mode this is always true whatever the checkbox says; in trigger mode it
        /// mirrors the checkbox.
        /// </summary>
        private bool IsSpliconEnabled
        {
            get
            {
                if (SpliconOpened)
                {
                    if (m_splicon == null)
                    {
                        throw new ArgumentNullException("NULLified SplIcon");
                    }
                    return true;
                }
                else
                {
                    return (CheckState.Checked == chboxEnabled.CheckState);
                }
            }
        }

        private bool TriggerOpened { get { return m_opened_by_trigger; } }
        private bool SpliconOpened { get { return m_opened_by_splicon; } }

        private void CloseAfterClick_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After a new image is picked, the start position is set again with its current values,
        /// and the end position takes the image's pixel size. For example, a 48x32 PNG gives an end
        /// size of 48x32. The two SetImage calls below run even when the file dialog is cancelled,
        /// and then they simply re-apply the current image.
        /// </summary>
        private void btnChangeImage_Click(object sender, EventArgs e)
        {
            if (openImageFile.ShowDialog() == DialogResult.OK)
            {
                Bitmap oldImage = m_spliconImage;
                SetImage(new Bitmap(openImageFile.FileName));
                // The pop-up's own image is kept, as the pop-up still shows it.
                if (null != oldImage && (null == m_splicon || oldImage != m_splicon.Image(0)))
                    oldImage.Dispose();
                startPosition.Set(startPosition.x, startPosition.y, startPosition.width, startPosition.height, startPosition.angle, true);
                endPosition.Set(endPosition.x, endPosition.y, m_spliconImage.Width, m_spliconImage.Height, endPosition.angle, true);
            }
            startPosition.SetImage(m_spliconImage);
            endPosition.SetImage(m_spliconImage);
        }

        /// <summary>
        /// In trigger mode every pop-up editor follows the checkbox. In pop-up mode all editors are
        /// on and only the checkbox itself is off.
        /// </summary>
        private void EnableCheck()
        {
            if (TriggerOpened)
            {
                if (m_parent == null)
                {
                    throw new ArgumentNullException("NULLified SplIcon parent");
                }
                chboxEnabled.Enabled = true;
                
                btnOK.Enabled = true;
                btnCancel.Enabled = true;

                imageDisplay.Enabled = IsSpliconEnabled;
                btnChangeImage.Enabled = IsSpliconEnabled;

                startPosition.Enabled = IsSpliconEnabled;
                endPosition.Enabled = IsSpliconEnabled;

                nmFrames.Enabled = IsSpliconEnabled;
                nmFrequency.Enabled = IsSpliconEnabled;

                chboxCloseAfterClick.Enabled = IsSpliconEnabled;
            }
            if (SpliconOpened)
            {
                if (m_splicon == null)
                {
                    throw new ArgumentNullException("NULLified SplIcon");
                }
                chboxEnabled.Enabled = false;

                btnOK.Enabled = true;
                btnCancel.Enabled = true;

                imageDisplay.Enabled = true;
                btnChangeImage.Enabled = true;

                startPosition.Enabled = true;
                endPosition.Enabled = true;

                nmFrames.Enabled = true;
                nmFrequency.Enabled = true;

                chboxCloseAfterClick.Enabled = true;
            }
        }

        /// <summary>
        /// This releases what the two position controls drew as previews, and it runs before
        /// closing and before the entries are reset.
        /// </summary>
        private void DisposeVisualization()
        {
            startPosition.DisposeVisualization();
            endPosition.DisposeVisualization();
        }

        /// <summary>
        /// This resets the dialog for a disabled pop-up: no image, zero positions with the last
        /// flag false, and both counters at their minimum of 1.
        /// </summary>
        private void NullifyDialogEntries()
        {
            DisposeVisualization();
            imageDisplay.Image = null;
            startPosition.Set(0, 0, 0, 0, 0, false);
            endPosition.Set(0, 0, 0, 0, 0, false);
            nmFrames.Value = nmFrames.Minimum;
            nmFrequency.Value = nmFrequency.Minimum;
        }

        /// <summary>
        /// This fills the editors with the class defaults and the image from Expose.GetDefault. It
        /// then draws both position previews, once SetImage has given the controls that image.
        /// </summary>
        private void SpliconCreate()
        {
            // create image
            Bitmap image = Expose.GetDefault;
            // create position vals and SplIconVals
            startPosition.Set(START_INITIAL_X, START_INITIAL_Y, START_INITIAL_WIDTH, START_INITIAL_HEIGHT, START_INITIAL_ANGLE, true);
            endPosition.Set(START_FINAL_X, START_FINAL_Y, START_FINAL_WIDTH, START_FINAL_HEIGHT, START_FINAL_ANGLE, true);
            nmFrames.Value = INITIAL_FRAMES_NUMBER;
            nmFrequency.Value = INITIAL_FREQUENCY;
            SetImage(image);
            // draw image
            startPosition.Visualize();
            endPosition.Visualize();
        }
        /// <summary>
        /// This copies position 0 into the start editor and position 1 into the end editor. It
        /// turns the stored centre into the corner of the rotated bounding box, using integer
        /// halves. For example, a box 40 wide and 20 high centred at (120,110) gives a corner of
        /// (100,100).
        /// </summary>
        private void ReadSliconVals()
        {
            // With no pop-up there is nothing to read, so the editors keep their current values.
            if (m_splicon == null)
            {
                return;
            }
            Rectangle rect = Utilities.CalculateRotatedRectangle(m_splicon.GetPosition(0).Width, m_splicon.GetPosition(0).Height, m_splicon.GetPosition(0).Angle);
            startPosition.Set(
                m_splicon.GetPosition(0).Center.X - rect.Width / 2,
                m_splicon.GetPosition(0).Center.Y - rect.Height / 2,
                m_splicon.GetPosition(0).Width, m_splicon.GetPosition(0).Height,
                m_splicon.GetPosition(0).Angle,
                false);
            rect = Utilities.CalculateRotatedRectangle(m_splicon.GetPosition(1).Width, m_splicon.GetPosition(1).Height, m_splicon.GetPosition(1).Angle);
            endPosition.Set(
                m_splicon.GetPosition(1).Center.X - rect.Width / 2,
                m_splicon.GetPosition(1).Center.Y - rect.Height / 2, 
                m_splicon.GetPosition(1).Width, m_splicon.GetPosition(1).Height,
                m_splicon.GetPosition(1).Angle,
                false);
            // NumericUpDown throws if the frame count or frequency lies outside the designer range
            // of 1 to 1000.
            nmFrames.Value = m_splicon.CurrentFramesCount;
            nmFrequency.Value = m_splicon.CurrentFrequency;
            SetImage(m_splicon.Image(0));
            // draw image
            startPosition.Visualize();
            endPosition.Visualize();

            if (m_splicon.CloseAfterClick == true)
            {
                chboxCloseAfterClick.CheckState = CheckState.Checked;
            }
            else
            {
                chboxCloseAfterClick.CheckState = CheckState.Unchecked;
            }
        }
        /// <summary>
        /// This is reached from checking the box in trigger mode. An icon without a pop-up gets
        /// defaults; otherwise ReadSliconVals reads m_splicon, which the constructor took from this
        /// same parent.
        /// </summary>
        private void InitPopupVals()
        {
            if (m_parent == null)
            {
                throw new ArgumentNullException("NULLified trigger");
            }
            if (m_parent.Splicon == null)
            {
                SpliconCreate();
            }
            else
            {
                ReadSliconVals();
            }
        }

        /// <summary>
        /// All image changes pass through here. The preview gets a proportionally resized version
        /// sized to the 90x90 box.
        /// </summary>
        private void SetImage(Bitmap image)
        {
            m_spliconImage = image;
            startPosition.SetImage(m_spliconImage);
            endPosition.SetImage(m_spliconImage);
            Image oldPreview = imageDisplay.Image;
            imageDisplay.Image = Utilities.ResizeImageProportionally(m_spliconImage, imageDisplay.Width, imageDisplay.Height);
            if (null != oldPreview)
                oldPreview.Dispose();
        }

        /// <summary>
        /// This writes the image and then, for each position (0 from the start control, 1 from the
        /// end control), the angle, image centre and size. The frame count and frequency are
        /// applied to all positions, along with the close-after-click flag.
        /// UpdateAnimationRectangle is called last, after every value is set.
        /// </summary>
        private void SetSpliconVals(Popup splicon)
        {
            splicon.SetImage(m_spliconImage);
            splicon.GetPosition(0).Angle = startPosition.angle;
            splicon.GetPosition(0).Center = startPosition.getImageCenter;
            splicon.GetPosition(0).ImageSize = startPosition.getSize;
            splicon.GetPosition(1).Angle = endPosition.angle;
            splicon.GetPosition(1).Center = endPosition.getImageCenter;
            splicon.GetPosition(1).ImageSize = endPosition.getSize;
            splicon.SetFramesForAll((int)nmFrames.Value);
            splicon.SetFrequencyForAll((int)nmFrequency.Value);
            if (CheckState.Checked == chboxCloseAfterClick.CheckState) {
                splicon.CloseAfterClick = true;
            }
            else {
                splicon.CloseAfterClick = false;
            }
            splicon.UpdateAnimationRectangle();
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
        /// Both numeric boxes allow 1 to 1000, and the image dialog accepts PNG only. Without a
        /// control box, the form is closed only through OK or Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.imageDisplay = new System.Windows.Forms.PictureBox();
            this.btnChangeImage = new System.Windows.Forms.Button();
            this.openImageFile = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.startPosition = new SplIconGUI.SpliconPositionCtrl();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.endPosition = new SplIconGUI.SpliconPositionCtrl();
            this.chboxEnabled = new System.Windows.Forms.CheckBox();
            this.nmFrames = new System.Windows.Forms.NumericUpDown();
            this.nmFrequency = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tboxPATH = new System.Windows.Forms.TextBox();
            this.lbl_target = new System.Windows.Forms.Label();
            this.MouseActivity = new System.Windows.Forms.GroupBox();
            this.chboxCloseAfterClick = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.imageDisplay)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nmFrames)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmFrequency)).BeginInit();
            this.MouseActivity.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(210, 326);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 11;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(291, 326);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // imageDisplay
            // 
            this.imageDisplay.Location = new System.Drawing.Point(26, 60);
            this.imageDisplay.Name = "imageDisplay";
            this.imageDisplay.Size = new System.Drawing.Size(90, 90);
            this.imageDisplay.TabIndex = 3;
            this.imageDisplay.TabStop = false;
            // 
            // btnChangeImage
            // 
            this.btnChangeImage.Location = new System.Drawing.Point(26, 158);
            this.btnChangeImage.Name = "btnChangeImage";
            this.btnChangeImage.Size = new System.Drawing.Size(90, 23);
            this.btnChangeImage.TabIndex = 3;
            this.btnChangeImage.Text = "Change Image";
            this.btnChangeImage.UseVisualStyleBackColor = true;
            this.btnChangeImage.Click += new System.EventHandler(this.btnChangeImage_Click);
            // 
            // openImageFile
            // 
            this.openImageFile.FileName = "openFileDialog1";
            this.openImageFile.Filter = "PNG files|*.png";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.startPosition);
            this.groupBox1.Location = new System.Drawing.Point(140, 11);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(110, 172);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Start Position";
            // 
            // startPosition
            // 
            this.startPosition.angle = 0;
            this.startPosition.height = 1;
            this.startPosition.Location = new System.Drawing.Point(6, 19);
            this.startPosition.Margin = new System.Windows.Forms.Padding(4);
            this.startPosition.Name = "startPosition";
            this.startPosition.Size = new System.Drawing.Size(99, 147);
            this.startPosition.TabIndex = 0;
            this.startPosition.width = 1;
            this.startPosition.x = 0;
            this.startPosition.y = 0;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.endPosition);
            this.groupBox2.Location = new System.Drawing.Point(256, 11);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(110, 172);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "End Position";
            // 
            // endPosition
            // 
            this.endPosition.angle = 0;
            this.endPosition.height = 1;
            this.endPosition.Location = new System.Drawing.Point(6, 18);
            this.endPosition.Margin = new System.Windows.Forms.Padding(4);
            this.endPosition.Name = "endPosition";
            this.endPosition.Size = new System.Drawing.Size(99, 148);
            this.endPosition.TabIndex = 7;
            this.endPosition.width = 1;
            this.endPosition.x = 0;
            this.endPosition.y = 0;
            // 
            // chboxEnabled
            // 
            this.chboxEnabled.AutoSize = true;
            this.chboxEnabled.Location = new System.Drawing.Point(10, 15);
            this.chboxEnabled.Name = "chboxEnabled";
            this.chboxEnabled.Size = new System.Drawing.Size(103, 17);
            this.chboxEnabled.TabIndex = 0;
            this.chboxEnabled.Text = "Splicon Enabled";
            this.chboxEnabled.UseVisualStyleBackColor = true;
            this.chboxEnabled.CheckedChanged += new System.EventHandler(this.chboxEnabled_CheckedChanged);
            // 
            // nmFrames
            // 
            this.nmFrames.Location = new System.Drawing.Point(122, 198);
            this.nmFrames.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nmFrames.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmFrames.Name = "nmFrames";
            this.nmFrames.Size = new System.Drawing.Size(40, 20);
            this.nmFrames.TabIndex = 8;
            this.nmFrames.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // nmFrequency
            // 
            this.nmFrequency.Location = new System.Drawing.Point(298, 198);
            this.nmFrequency.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nmFrequency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nmFrequency.Name = "nmFrequency";
            this.nmFrequency.Size = new System.Drawing.Size(63, 20);
            this.nmFrequency.TabIndex = 9;
            this.nmFrequency.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(25, 202);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Number of frames";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(195, 202);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(97, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Frames per second";
            // 
            // tboxPATH
            // 
            this.tboxPATH.Enabled = false;
            this.tboxPATH.Location = new System.Drawing.Point(9, 32);
            this.tboxPATH.Name = "tboxPATH";
            this.tboxPATH.Size = new System.Drawing.Size(342, 20);
            this.tboxPATH.TabIndex = 13;
            // 
            // lbl_target
            // 
            this.lbl_target.AutoSize = true;
            this.lbl_target.Location = new System.Drawing.Point(6, 16);
            this.lbl_target.Name = "lbl_target";
            this.lbl_target.Size = new System.Drawing.Size(72, 13);
            this.lbl_target.TabIndex = 14;
            this.lbl_target.Text = "Splicon target";
            // 
            // MouseActivity
            // 
            this.MouseActivity.Controls.Add(this.chboxCloseAfterClick);
            this.MouseActivity.Controls.Add(this.lbl_target);
            this.MouseActivity.Controls.Add(this.tboxPATH);
            this.MouseActivity.Location = new System.Drawing.Point(10, 237);
            this.MouseActivity.Name = "MouseActivity";
            this.MouseActivity.Size = new System.Drawing.Size(356, 83);
            this.MouseActivity.TabIndex = 15;
            this.MouseActivity.TabStop = false;
            this.MouseActivity.Text = "Mouse Activity";
            // 
            // chboxCloseAfterClick
            // 
            this.chboxCloseAfterClick.AutoSize = true;
            this.chboxCloseAfterClick.Location = new System.Drawing.Point(9, 58);
            this.chboxCloseAfterClick.Name = "chboxCloseAfterClick";
            this.chboxCloseAfterClick.Size = new System.Drawing.Size(103, 17);
            this.chboxCloseAfterClick.TabIndex = 15;
            this.chboxCloseAfterClick.Text = "Close After Click";
            this.chboxCloseAfterClick.UseVisualStyleBackColor = true;
            this.chboxCloseAfterClick.CheckedChanged += new System.EventHandler(this.CloseAfterClick_CheckedChanged);
            // 
            // SpliconConfiguration
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 357);
            this.ControlBox = false;
            this.Controls.Add(this.MouseActivity);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nmFrequency);
            this.Controls.Add(this.nmFrames);
            this.Controls.Add(this.chboxEnabled);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnChangeImage);
            this.Controls.Add(this.imageDisplay);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SpliconConfiguration";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Splicon Configuration";
            this.Load += new System.EventHandler(this.SpliconConfiguration_Load);
            ((System.ComponentModel.ISupportInitialize)(this.imageDisplay)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nmFrames)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nmFrequency)).EndInit();
            this.MouseActivity.ResumeLayout(false);
            this.MouseActivity.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox imageDisplay;
        private System.Windows.Forms.Button btnChangeImage;
        private System.Windows.Forms.OpenFileDialog openImageFile;
        private System.Windows.Forms.GroupBox groupBox1;
        private SplIconGUI.SpliconPositionCtrl startPosition;
        private System.Windows.Forms.GroupBox groupBox2;
        private SplIconGUI.SpliconPositionCtrl endPosition;
        private System.Windows.Forms.CheckBox chboxEnabled;
        private System.Windows.Forms.NumericUpDown nmFrames;
        private System.Windows.Forms.NumericUpDown nmFrequency;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tboxPATH;
        private System.Windows.Forms.Label lbl_target;
        private System.Windows.Forms.GroupBox MouseActivity;
        private System.Windows.Forms.CheckBox chboxCloseAfterClick;
    }
}
