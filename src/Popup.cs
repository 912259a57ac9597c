/*
 * Models a picture popup that animates between two saved end states. PopupPosition holds one end:
 * a center point, a size, an angle, a visibility flag, and the frame count and frequency used when
 * animating away from it. Popup keeps a list of these positions (two are created), its source
 * bitmaps and a SpliconWindow it builds for itself. Run flips visibility and asks the window to
 * animate from one end to the other. The frame helpers interpolate size, angle and center linearly
 * by frame number, and UpdateAnimationRectangle unions every frame's screen rectangle. SetRatio
 * rescales the stored centers, and the serialized field set depends on App.Instance.ConfigVersion.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.Serialization;


namespace SplInter
{
    /// <summary>
    /// One end of an animation. Center is in screen coordinates, and TopLeft and MyRect are derived
    /// from Center and the size. Frames and Frequency describe the animation that starts from this
    /// position.
    /// </summary>
    [Serializable]
    public class PopupPosition : ISerializable
    {
        private Point imageCenter;
        private Size imageSize;
        private int angle;
        /// <summary>
        /// A fresh position is all zeros and invisible. With Frames at 0, the frame helpers compute
        /// a divisor of -1 and jump straight to the final position's values.
        /// </summary>
        public PopupPosition()
        {
            //Initialize Initial position PopupPosition data members
            imageCenter.X = 0;
            imageCenter.Y = 0;
            imageSize.Width = 0;
            imageSize.Height = 0;
            angle = 0;
            visible = false;
            frames = 0;
            frequency = 0;
        }

        /// <summary>
        /// Deserialization constructor. Each key must match a name written by GetObjectData, or
        /// GetValue throws. The center is stored under "location".
        /// </summary>
        public PopupPosition(SerializationInfo info, StreamingContext ctxt)
        {
            imageCenter = (Point)info.GetValue("location", typeof(Point));
            imageSize = (Size)info.GetValue("imageSize", typeof(Size));
            angle = (int)info.GetValue("angle", typeof(Int32));
            visible = (bool)info.GetValue("visible", typeof(bool));
            frames = (int)info.GetValue("frames", typeof(int));
            frequency = (int)info.GetValue("frequency", typeof(int));
            m_bExpansion = (bool)info.GetValue("expansion", typeof(bool));

        }

        /// <summary>
        /// Writes the same seven keys the deserialization constructor reads.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("location", imageCenter);
            info.AddValue("imageSize", imageSize);
            info.AddValue("angle", angle);
            info.AddValue("visible", visible);
            info.AddValue("frames", frames);
            info.AddValue("frequency", frequency);
            info.AddValue("expansion", m_bExpansion);
        }

        public Point Center
        {
            get { return imageCenter; }
            set { imageCenter = value; }
        }
        public Size ImageSize
        {
            get { return imageSize; }
            set { imageSize = value; }
        }
        public int Width
        {
            get { return imageSize.Width; }
            set { imageSize.Width = value; }
        }
        public int Height
        {
            get { return imageSize.Height; }
            set { imageSize.Height = value; }
        }
        public int Frames
        {
            get { return frames; }
            set { frames = value; }
        }
        public int Frequency
        {
            get { return frequency; }
            set { frequency = value; }
        }
        public int Angle
        {
            get { return angle; }
            set { angle = value; }
        }
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }
        /// <summary>
        /// Subtracts half the size using integer division. For example, center (100,50) with size
        /// 31x20 gives (85,40).
        /// </summary>
        public Point TopLeft
        {
            get {
                return new Point(Center.X - imageSize.Width / 2, Center.Y - imageSize.Height / 2);
            }
        }
        /// <summary>
        /// The unrotated box of the current size. Angle is ignored, so a rotated frame can extend
        /// beyond it.
        /// </summary>
        public Rectangle MyRect
        {
            get
            {
                return new Rectangle(TopLeft, imageSize);
            }
        }
        private bool visible;
        private int frames;
        private int frequency;
        private bool m_bExpansion;

        /// <summary>
        /// Scales only the center X and leaves the size alone. The result truncates toward zero: X
        /// 333 with ratio 1.5 gives 499. A ratio of exactly 1 leaves the value untouched.
        /// </summary>
        public void SetXRatio(float XRatio)
        {
            if (1.0f == XRatio) return;
            imageCenter.X = (int)(imageCenter.X * XRatio);
        }
        public void SetYRatio(float YRatio)
        {
            if (1.0f == YRatio) return;
            imageCenter.Y = (int)(imageCenter.Y * YRatio);
        }
        public void Dump(string header)
        {
            Trace.WriteLine(String.Format("{0}",header));
            Trace.WriteLine(String.Format("Visible:{0};X:{1};Y:{2};Width:{3};Height:{4};Angle:{5};Frames:{6};Freq:{7}",
                        visible, imageCenter.X, imageCenter.Y, imageSize.Width, imageSize.Height, 
                        angle, frames, frequency
                        ));
        }
    }

    /// <summary>
    /// Callback handed to Run, which forwards it unchanged to the window's Run.
    /// </summary>
    public delegate void popupAfterRun();
    [Serializable]
    public class Popup : ISerializable
    {
        /// <summary>
        /// Starts hidden with two empty positions and no images. Requires App.Instance and its
        /// MyDesktop to exist, because the unique ID is drawn from there.
        /// </summary>
        public Popup()
        {
            m_visible = false;
            m_positions = new List<SplInter.PopupPosition>();
            m_positions.Add(new PopupPosition());
            m_positions.Add(new PopupPosition()); //currently we have maximum of two 
            m_images = new List<Bitmap>();
            // The window is built before any position is filled in. Hide at the end of this
            // constructor needs it to exist.
            m_myForm = new SpliconWindow(this);

            m_currPosNumber = 0;
            m_nUniqueID = App.Instance.MyDesktop.ObjectUniqueID;

            m_parentPage = null;
            m_ownerGroup = null;
            m_shortcut = string.Empty;
            m_AnimationRect = Rectangle.Empty;

            m_bCloseAfterClick = false;
            Hide();
        }
        /// <summary>
        /// The parent page and owner group are not stored. They stay null until assigned through
        /// ParentPage and OwnerGroup.
        /// </summary>
        public Popup(SerializationInfo info, StreamingContext ctxt)
        {
            m_nUniqueID = (int)info.GetValue("unique_ID", typeof(int));
            m_visible = (bool)info.GetValue("visible", typeof(bool));
            m_positions = (List<PopupPosition>)info.GetValue("positions", typeof(List<PopupPosition>));
            m_images = (List<Bitmap>)info.GetValue("images", typeof(List<Bitmap>));
            m_currPosNumber = (int)info.GetValue("curr_pos", typeof(int));
            // Run treats a visible popup as resting at position 1 and animates it back to position
            // 0. A restored visible popup is therefore forced to index 1.
            if (m_visible && m_currPosNumber == 0) m_currPosNumber = 1;
            m_parentPage = null;
            m_ownerGroup = null;
            // A new window is always created and hidden here, even when the saved state is
            // visible.
            m_myForm = new SpliconWindow(this);
            m_myForm.Hide();            
            m_shortcut = (string)info.GetValue("shortcut", typeof(string));
            m_AnimationRect = (Rectangle)info.GetValue("animation_rect", typeof(Rectangle));
            m_bExpansion = (bool)info.GetValue("expansion", typeof(bool));
            // This key is read only when ConfigVersion is 2 or more, mirroring GetObjectData.
            // Otherwise the flag keeps its default of false.
            if (2 <= App.Instance.ConfigVersion)
                m_bCloseAfterClick = (bool)info.GetValue("closeafterclick", typeof(bool));
        }
        /// <summary>
        /// The key set must stay in step with the deserialization constructor. That includes the
        /// version gate on "closeafterclick".
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("unique_ID", m_nUniqueID);
            info.AddValue("visible", m_visible);
            info.AddValue("positions", m_positions);
            info.AddValue("images", m_images);
            info.AddValue("curr_pos", m_currPosNumber);
            info.AddValue("shortcut", m_shortcut);
            info.AddValue("animation_rect", m_AnimationRect);
            info.AddValue("expansion", m_bExpansion);
            if(2<=App.Instance.ConfigVersion)
                info.AddValue("closeafterclick", m_bCloseAfterClick);
        }

        /// <summary>
        /// Detaches from the owner group first, then hides, disposes and nulls the window.
        /// Afterwards the position list is empty and m_myForm is null, so the popup must not be
        /// shown, hidden, killed or run again.
        /// </summary>
        public void Dispose()
        {
            if (null != OwnerGroup)
            {
                this.OwnerGroup.RemovePopup(this);
            }
            if (null != m_myForm)
            {
                m_myForm.Hide();
                m_myForm.Dispose();
                m_myForm = null;
            }
            m_images.Clear();
            m_positions.Clear();
            m_AnimationRect = Rectangle.Empty;
        }


        /// <summary>
        /// Returns the end the popup rests at. That is 0 after it has been hidden by Run, and 1
        /// after it has been shown.
        /// </summary>
        public PopupPosition CurrnentPosition
        {
            get {
                return m_positions[m_currPosNumber];
            }
        }

        public bool Visible
        {
            set { m_visible = value; }
            get { return m_visible; }
        }
        /// <summary>
        /// Throws ArgumentOutOfRangeException for a bad index. The frame generator always asks for
        /// index 0, so SetImage must have been called before any frame is drawn.
        /// </summary>
        public Bitmap Image(int index)
        {
            return m_images[index];
        }
        public int CurrentFramesCount
        {
            get
            {
                return CurrnentPosition.Frames;
            }
        }
        public int CurrentFrequency
        {
            get
            {
                return CurrnentPosition.Frequency;
            }
        }
        public int NumberOfPositions
        {
            get { return m_positions.Count; }
        }
        public int UniqueID
        {
            get { return m_nUniqueID; }
        }
        public IconPage ParentPage
        {
            set { m_parentPage = value; }
            get { return m_parentPage; }
        }
        public Group3D OwnerGroup
        {
            set { m_ownerGroup = value; }
            get { return m_ownerGroup; }
        }
        public Rectangle AnimRect
        {
            get { return m_AnimationRect; }
        }
        public bool CloseAfterClick
        {
            set { m_bCloseAfterClick = value; }
            get { return m_bCloseAfterClick; }
        }

        public Rectangle MyRect
        {
            get
            {
                return m_positions[m_currPosNumber].MyRect;
            }
        }

        public string AssociatedFilePath
        {
            set { m_shortcut = value; }
            get { return m_shortcut; }
        }

        /// <summary>
        /// Replaces all stored images, leaving exactly one bitmap in the list.
        /// </summary>
        public void SetImage(Bitmap image)
        {
            if (null == image)
                throw new ArgumentNullException("image");

            try{
                m_images.Clear();

      
                m_images.Add(image);
            }catch{}
        }

        public void Show()
        {
            m_myForm.Show();
        }

	    public void Hide()
        {
            m_myForm.Hide();


        }
        
        /// <summary>
        /// Hides at once without animating. The window draws frame zero and then hides. Nothing
        /// happens if the popup is already hidden.
        /// </summary>
        public void Kill()   
        {
            if (Visible)
            {
                Visible = false;
                m_myForm.ShowZeroFrame();
                m_myForm.Hide();

            }
        }

        /// <summary>
        /// Starts the target only if Utilities.CheckPath accepts it. UseShellExecute lets documents
        /// as well as executables open through their associated program.
        /// </summary>
        public void RunShortcut()
        {
            if (Utilities.CheckPath(m_shortcut))
            {
                Process proc = new Process();
                ProcessStartInfo procInfo = new ProcessStartInfo(m_shortcut);
                procInfo.UseShellExecute = true;
                procInfo.RedirectStandardOutput = false;
                proc.StartInfo = procInfo;
                proc.Start();
            }
        }

        /// <summary>
        /// Toggles the popup. When visible, it animates from position 1 to position 0 and rests at
        /// 0. When hidden, it animates from 0 to 1 and rests at 1. The owner group is then told the
        /// new visibility.
        /// </summary>
        public void Run(popupAfterRun fn)
        {
            if (Visible)
            {
                m_myForm.Run(m_positions[1], m_positions[0], fn);
                m_currPosNumber = 0;
            }
            else
            {
                m_myForm.Run(m_positions[0], m_positions[1], fn);
                m_currPosNumber = 1;
            }
            this.Visible = !this.Visible;
            if (null != m_ownerGroup)
                m_ownerGroup.MakeGroupVisible(this.m_visible);
                   
        }

        /// <summary>
        /// Applies the value to both ends, so showing and hiding use the same setting.
        /// </summary>
        public void SetFrequencyForAll(int frequency)
        {
            foreach (PopupPosition p in m_positions)
            {
                p.Frequency = frequency;
            }
        }

        /// <summary>
        /// The frame math reads Frames from the start position only. Setting it on both ends keeps
        /// both directions the same length.
        /// </summary>
        public void SetFramesForAll(int frames)
        {
            foreach (PopupPosition p in m_positions)
            {
                p.Frames = frames;
            }
        }

        /// <summary>
        /// Returns null instead of throwing for an index outside 0 to Count-1.
        /// </summary>
        public PopupPosition GetPosition(int index)
        {
            if (index < 0 || index > m_positions.Count-1)
                return null;
            return m_positions[index];
        }

        /// <summary>
        /// Removes each bitmap from the front, then disposes it, until the list is empty.
        /// </summary>
        private void DisposeImages()
        {

            while (m_images.Count > 0)
            {
                Bitmap bitm = m_images[0];
                m_images.RemoveAt(0);
                bitm.Dispose();
                bitm = null;
            }
        }

        /// <summary>
        /// Resizes first and rotates the resized copy. The intermediate bitmap is disposed, and the
        /// caller owns the returned one.
        /// </summary>
        public Bitmap GenerateImage(Bitmap image, Size imageSize, int angle)
        {
            if (image == null)
                throw new ArgumentNullException("image");



            //resize image
            Bitmap resizedImage = Utilities.ResizeImage(image, imageSize.Width, imageSize.Height, false);

            Bitmap groupFrameImage = Utilities.RotateImage(resizedImage, angle);

            resizedImage.Dispose();
            resizedImage = null;

            return groupFrameImage;
        }
        /// <summary>
        /// The divisor is Frames-1, so frame 0 equals the start and frame Frames-1 equals the
        /// final. Multiplying before dividing keeps precision. For example, width 40 to 100 with
        /// Frames 4 gives 40, 60, 80, 100. With Frames of 1 or less, the final values are used
        /// directly.
        /// </summary>
        public Bitmap GenerateNumberedFrame(PopupPosition startPos, PopupPosition finalPos, int frmNumber)
        {
            int frames = startPos.Frames - 1;
            int w = (frames > 0) ? startPos.Width + frmNumber * (finalPos.Width - startPos.Width) / frames : finalPos.Width;
            int h = (frames > 0) ? startPos.Height + frmNumber * (finalPos.Height - startPos.Height) / frames : finalPos.Height;
            int angle = startPos.Angle;
            // The angle is interpolated by plain subtraction, not along the shorter arc. From 350
            // to 10 with Frames 3, frame 1 is 350+(-340)/2 = 180.
            if (startPos.Angle != finalPos.Angle)
            {
                angle = (frames > 0) ? startPos.Angle + frmNumber * (finalPos.Angle - startPos.Angle) / frames : finalPos.Angle;
                // Brings the angle into 0..359. For example, 0 to -90 with Frames 3 gives -45 at
                // frame 1, which becomes 315.
                angle %= 360;
                if (angle < 0) angle += 360;
            }
            return this.GenerateImage(this.Image(0), new Size(w, h), angle);
        }
        /// <summary>
        /// Uses the same interpolation as GenerateNumberedFrame, so the bounds match the drawn
        /// bitmap's size. Both must change together. Only the size of the result is relied on;
        /// GetFrameRectangle overwrites its position.
        /// </summary>
        public Rectangle GetFrameBoundaries(PopupPosition startPos, PopupPosition finalPos, int frmNumber)
        {
            int frames = startPos.Frames - 1;
            int w = (frames > 0) ? startPos.Width + frmNumber * (finalPos.Width - startPos.Width) / frames : finalPos.Width;
            int h = (frames > 0) ? startPos.Height + frmNumber * (finalPos.Height - startPos.Height) / frames : finalPos.Height;
            int angle = startPos.Angle;
            if (startPos.Angle != finalPos.Angle)
            {
                angle = (frames > 0) ? startPos.Angle + frmNumber * (finalPos.Angle - startPos.Angle) / frames : finalPos.Angle;
                angle %= 360;
                if (angle < 0) angle += 360;
            }

            return Utilities.CalculateRotatedRectangle(w, h, angle);
        }

        /// <summary>
        /// Centers the rotated bounds on the interpolated center. For example, center (100,100) to
        /// (400,200) with Frames 4 gives (300,166) at frame 2. With bounds of 60x40, that frame
        /// rectangle is at (270,146).
        /// </summary>
        public Rectangle GetFrameRectangle(PopupPosition startPos, PopupPosition finalPos, int frmNumber)
        {
            Rectangle result = GetFrameBoundaries(startPos, finalPos, frmNumber);

            int frames = startPos.Frames - 1;

            int frmX = (frames > 0) ? startPos.Center.X + frmNumber * (finalPos.Center.X - startPos.Center.X) / frames : finalPos.Center.X;
            int frmY = (frames > 0) ? startPos.Center.Y + frmNumber * (finalPos.Center.Y - startPos.Center.Y) / frames : finalPos.Center.Y;
            
            result.X = frmX - result.Width / 2;
            result.Y = frmY - result.Height / 2;
            return result;
        }
        /// <summary>
        /// Unions the rectangles of frames 0 to Frames-1 of the start position. The first frame
        /// seeds the result, because a union with the empty rectangle would stretch it to the
        /// origin. With Frames 0, the rectangle stays empty.
        /// </summary>
        private void updateAnimationRectangle(PopupPosition startPos, PopupPosition finalPos)
        {
            m_AnimationRect = Rectangle.Empty;
            for (int i = 0; i < startPos.Frames; i++)
            {
                Rectangle frmRect = GetFrameRectangle(startPos, finalPos, i);
                m_AnimationRect = (m_AnimationRect.IsEmpty) ? frmRect : Rectangle.Union(m_AnimationRect, frmRect);
            }
        }

        /// <summary>
        /// Always computed for the showing direction, from position 0 to position 1, using position
        /// 0's frame count.
        /// </summary>
        public void UpdateAnimationRectangle()
        {
            updateAnimationRectangle(m_positions[0], m_positions[1]);
        }
        /// <summary>
        /// Returns quietly when there is no window or no delimiter window. Z-order changes are
        /// unlocked only around the call that places the window behind App.Instance.SplDelimiter,
        /// then locked again.
        /// </summary>
        public void ShoveToForeground()
        {
            if (null == m_myForm)
                return;
            if ( null==App.Instance.SplDelimiter )
                return;
            m_myForm.AllowZorderChange();
            Utilities.ShoveBehind(m_myForm, App.Instance.SplDelimiter);
            m_myForm.DisallowZorderChange();

        }
        /// <summary>
        /// Does nothing when the popup is not on a page. Otherwise the page does the reordering.
        /// </summary>
        public void BringToFront()
        {
            if (null == ParentPage)
                return;
            ParentPage.BringToFront(this);
        }
        /// <summary>
        /// All overloads test the current position's unrotated rectangle, not AnimRect.
        /// </summary>
        public bool Intersects( Rectangle rect)
        {
           return MyRect.IntersectsWith(rect);
        }
        public bool Intersects(Popup other)
        {
            return MyRect.IntersectsWith(other.MyRect);
        }
        public bool Intersects(SplIcon other)
        {
            return MyRect.IntersectsWith(other.MyRect);
        }
        public void Dump(string header)
        {
            Trace.WriteLine(String.Format("{0}", header));

            Trace.WriteLine(String.Format("ID:{0};Visible:{1};CurPos:{2};AnimRect:{3},{4},{5},{6}",
                        m_nUniqueID, this.Visible, m_currPosNumber, m_AnimationRect.Left, m_AnimationRect.Top, m_AnimationRect.Width, m_AnimationRect.Height
                        ));
            for (int i = 0; i < m_positions.Count; i++)
                m_positions[i].Dump(String.Format("Position {0} Dump", i));
        }

        /// <summary>
        /// Scales every stored center but not the sizes. For example, XRatio 1.5 moves a center X
        /// of 640 to 960. The animation rectangle is recomputed only when at least one ratio
        /// differs from 1.
        /// </summary>
        public void SetRatio(float XRatio, float YRatio)
        {
            if (1.0f != XRatio)
            {
                foreach (PopupPosition pos in m_positions)
                {
                    pos.SetXRatio(XRatio);
                }
            }
            if (1.0f != YRatio)
            {
                foreach (PopupPosition pos in m_positions)
                {
                    pos.SetYRatio(YRatio);
                }
            }
            if ((1.0f != XRatio) || (1.0f != YRatio))
                UpdateAnimationRectangle();
        }
        public void AdjustWindowPositions()
        {
            m_myForm.AdjustPosition();
        }
       

        private List<PopupPosition> m_positions;
        private List<Bitmap> m_images;

        /// <summary>
        /// The -1 is always replaced by 0 or the saved index in both constructors.
        /// </summary>
        private int m_currPosNumber=-1;

        private SpliconWindow m_myForm;
        private bool m_visible;
        private int m_nUniqueID = -1;
        private IconPage m_parentPage;
        private Group3D m_ownerGroup;

        private string m_shortcut = string.Empty;
        /// <summary>
        /// Screen area covered by the whole show animation. It is empty until
        /// UpdateAnimationRectangle runs and is serialized as saved.
        /// </summary>
        private Rectangle m_AnimationRect = Rectangle.Empty;
        private bool m_bExpansion;
        private bool m_bCloseAfterClick;

        
    }
    
}
