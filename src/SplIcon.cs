/*
 * Represents one desktop icon: a list of frame bitmaps shown through its own TriggerWindow, a
 * stored position, a caption drawn below the image, an optional linked Popup, and flags that
 * decide what a mouse click or a script call does. Both constructors fill the fields and create
 * the hidden window through InitMembers. GetObjectData and the deserialization constructor write
 * and read the same keys, each gated by App.Instance.ConfigVersion, so a save and a load under the
 * same version match key for key. Position and caption changes invalidate the caption rectangle on
 * App.Instance.MyDesktop, and DrawIcon repaints that caption during the desktop's paint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Win32Types;
using System.Diagnostics;

namespace SplInter
{
	/// <summary>
	/// Contains desktop icon and UserActivity, displays popup
	/// </summary>
    [Serializable()]
	public class SplIcon : ISerializable 
	{
        private string m_tip = "";                              /// tooltip/mo information

        private List<Bitmap> m_frames;                          /// icon images, could be a slidehow
        private int m_currentFrame;                             /// current frame number in the slideshow
        private int m_left;                                     /// x coordinate
        private int m_top;                                      /// y coordinate
        private string m_path;                                  /// path to execute
        private int m_tipWidth;                                 /// width of tooltip (comment/name string below the icon)
        private int m_tipHeight;                                /// height of the tooltip
        private bool m_showTip;                                 /// indication to display tooltip or not (on mouseover)
        private TriggerWindow m_myForm;                         /// window showing the icon
        private int m_framesPerSecond;                          /// frame rate for the slideshow
        /// <summary>
        /// Taken from App.Instance.MyDesktop.ObjectUniqueID at construction or read back from saved
        /// data; it is the last caption fallback and appears in Dump.
        /// </summary>
        private int m_nUniqueID = -1;                           /// unique identifier
        /// <summary>
        /// Written only by SetPopup and the deserialization constructor; it decides whether popup
        /// keys are saved and read, apart from whether m_splicon is currently assigned.
        /// </summary>
        private bool m_spliconPresent;                          /// flag to make decision should popup be created and triggered
        /// <summary>
        /// Holds the linked popup's UniqueID, copied in SetPopup, and not a list position; -1 means
        /// no popup.
        /// </summary>
        private int m_nSpliconIndex = -1;                       /// index of the popup (serialized ) 
        private Popup m_splicon;                                /// associated popup
        private IconPage m_parentPage;                          /// parent object for this one
        /// <summary>
        /// Read by SetBitmap to fade each pushed image; SetTransparency does not write it.
        /// </summary>
        private int m_transparency = 0;                         /// transparency level (0-100; 0 is default, no transparency)
        private int m_nAnimIterationMax = 0;                    /// number of animation iterations, 0 is permanent animation
        private bool m_bRunScript;                              /// action flag - script
        private bool m_bRunShortcut;                            /// action flag - shortcuts
        private bool m_bRunShortcutFromScript;                  /// action flag - shortcuts started from script
        private bool m_bRunSplicon;                             /// action flag - popup, triggered via mouse
        private bool m_bRunSpliconFromScript;                   /// action flag - popup, triggered from script
        private string m_script = string.Empty;                 /// action - script commands to run
        private bool m_bMovable = true;                         /// Not in use; intended to anchor objects
        private bool m_bVisible = true;                         /// Visibility on desktop on idle
        /// <summary>
        /// Builds a one-frame icon at (x, y). The frame must be in the list before SetTip runs,
        /// because SetTip reads DrawRect, which reads the first frame's size; with the still empty
        /// path SetTip falls back to the unique ID as caption. Unlike the deserialization
        /// constructor, this one shows the window at the end.
        /// </summary>
        public SplIcon(int x, int y, int width, int height, Bitmap bmp, Graphics g)
        {
            m_frames = new List<Bitmap>();
            m_frames.Add(bmp);
            m_left = x;
            m_top = y;
            m_path = string.Empty;
            m_nUniqueID = App.Instance.MyDesktop.ObjectUniqueID;
            SetTip(null, g);

            m_bRunScript = false;
            // Defaults for a new icon: a click toggles the popup and starts the program, and no
            // script runs; data saved below version 4 loads with the same defaults.
            m_bRunShortcut = true;
            m_bRunShortcutFromScript = true;
            m_bRunSplicon = true;
            m_bRunSpliconFromScript = true;
            m_script = string.Empty;
            m_bMovable = true;
            
            InitMembers();
		    m_myForm.Show();
        }

        /// <summary>
        /// Resets state that is never saved (current frame, hover flag, parent page) and creates
        /// the window that shows the icon, leaving it hidden so each caller decides when to show
        /// it.
        /// </summary>
        private void InitMembers()
        {
            m_currentFrame = 0;
            m_showTip = false;
            m_parentPage = null;

            m_myForm = new TriggerWindow(this);
            m_myForm.Hide();
        }
        //
        // constructor used in deserialization (import)
        //
        public SplIcon(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Static counter shared by all instances, raised once per object restored this way.
            deserialized++;
            // deserialize icon
            m_nUniqueID = (int)info.GetValue("unique_ID", typeof(int));
            m_frames = (List<Bitmap>)info.GetValue("images", typeof(List<Bitmap>));
            m_left = (int)info.GetValue("left", typeof(int));
            m_top = (int)info.GetValue("top", typeof(int));
            m_path = (string)info.GetValue("path", typeof(string));
            m_tip = (string)info.GetValue("tip", typeof(string));
            // A saved caption of "Empty" is replaced with the unique ID, e.g. ID 17 gives the
            // caption "17".
            if (m_tip == "Empty")
                m_tip = String.Format("{0}", m_nUniqueID);
            m_framesPerSecond = (int)info.GetValue("speed", typeof(int));
        // deserialize popup information
            m_spliconPresent = (bool)info.GetValue("popup_present", typeof(bool));
            if (m_spliconPresent) {
                // For ConfigVersion below 4 the data holds a flag list and an index list; the
                // flags are read and dropped, and only the first index is kept.
                if (4 > App.Instance.ConfigVersion) {
                    info.GetValue("popup_active_flags", typeof(List<bool>));
                    List<int> popupIndexes = (List<int>)info.GetValue("popup_indexes", typeof(List<int>));
                    m_nSpliconIndex = popupIndexes[0];
                } else 
                    m_nSpliconIndex = (int)info.GetValue("popup_index", typeof(int));
            }
            else
                m_nSpliconIndex = -1;
            // Only the popup index is restored here; m_splicon stays null until SetPopup or the
            // Splicon setter assigns it.
            InitMembers();
            // The expansion flag exists only in data below version 4 and is read and discarded.
            if (4 > App.Instance.ConfigVersion) {
                info.GetValue("expansion", typeof(bool));
            }
            // deserialize transparency information
            if (3 <= App.Instance.ConfigVersion) {
                m_transparency = (int)info.GetValue("transparency", typeof(int));
            }

            // Animation count, action flags, script and movable flag exist from version 4; for
            // older data the defaults match those of the other constructor.
            if (4 <= App.Instance.ConfigVersion) {
                m_nAnimIterationMax = (int)info.GetValue("animIterationMax", typeof(int));
                m_bRunScript = (bool)info.GetValue("runScript", typeof(bool));
                m_bRunShortcut = (bool)info.GetValue("runShortcut", typeof(bool));
                m_bRunShortcutFromScript = (bool)info.GetValue("runShortcutFromScript", typeof(bool));
                m_bRunSplicon = (bool)info.GetValue("runSplicon", typeof(bool));
                m_bRunSpliconFromScript = (bool)info.GetValue("runSpliconFromScript", typeof(bool));
                m_script = (string)info.GetValue("script", typeof(string));
                m_bMovable = (bool)info.GetValue("movable", typeof(bool));
            }
            else {
                m_nAnimIterationMax = 0;
                m_bRunScript = false;
                m_bRunShortcut = true;
                m_bRunShortcutFromScript = true;
                m_bRunSplicon = true;
                m_bRunSpliconFromScript = true;
                m_script = string.Empty;
                m_bMovable = true;
            }
			// The visibility flag exists from version 5; older data loads as visible.
			if (5 <= App.Instance.ConfigVersion)
				m_bVisible = (bool)info.GetValue("visible", typeof(bool));
			else
				m_bVisible = true;
        }
        //
        // method used in serialization (export)
        //        
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt)
        {
            // Every key and version check here mirrors the deserialization constructor;
            // SerializationInfo.GetValue throws on a missing key, so a new field needs both sides
            // changed under the same version gate.
            info.AddValue("unique_ID", m_nUniqueID);
            info.AddValue("images", m_frames);
            info.AddValue("left", m_left);
            info.AddValue("top", m_top);
            info.AddValue("path", m_path);
            info.AddValue("tip", m_tip);
            info.AddValue("speed", m_framesPerSecond);
            info.AddValue("popup_present", m_spliconPresent);
        // save information about popup if present
            if (m_spliconPresent) {
                if (4 > App.Instance.ConfigVersion) {
                    // Below version 4 the single index is wrapped in one-element lists, with a
                    // true flag, giving the layout the old reader expects.
                    info.AddValue("popup_active_flags", new List<bool>(new bool[] { true }));
                    info.AddValue("popup_indexes", new List<int>(new int[] { m_nSpliconIndex }));
                } else
                    info.AddValue("popup_index", m_nSpliconIndex);
            }
            if (4 > App.Instance.ConfigVersion) {
                info.AddValue("expansion", false);
            }
        // save information about transparency
            if (3 <= App.Instance.ConfigVersion) {
             info.AddValue("transparency", m_transparency);
            }

            if (4 <= App.Instance.ConfigVersion) {
                info.AddValue("animIterationMax", m_nAnimIterationMax);
                info.AddValue("runScript", m_bRunScript);
                info.AddValue("runShortcut", m_bRunShortcut);
                info.AddValue("runShortcutFromScript", m_bRunShortcutFromScript);
                info.AddValue("runSplicon", m_bRunSplicon);
                info.AddValue("runSpliconFromScript", m_bRunSpliconFromScript);
                info.AddValue("script", m_script);
                info.AddValue("movable", m_bMovable);
            }
            if (5 <= App.Instance.ConfigVersion) {
				info.AddValue("visible", m_bVisible);
            }
        }

        /// <summary>
        /// Incremented by the deserialization constructor.
        /// </summary>
        private static int deserialized = 0;

        ///
        /// <summary>
        /// Releases all resources of the object
        /// </summary>
        /// 
        public void Dispose()
        {
            // Hides and disposes the window, clears the frame list and unlinks the popup from the
            // current page; since m_myForm becomes null, later calls that reach the window throw.
            m_myForm.Hide();
            m_myForm.Dispose();
            m_myForm = null;
            m_frames.Clear();
            App.Instance.MyDesktop.currentPage.RemoveSplicon(m_splicon);
            m_splicon = null;
        }

        private void checkFrames()
        {        
            // Guards every read of the first frame, so FirstImage, MyRect, DrawRect and DrawIcon
            // throw ApplicationException when no frame exists.
            if (m_frames == null)
                throw new ApplicationException("Icon images are undefined");
            if (m_frames.Count == 0) 
                throw new ApplicationException("No Icon images");
        }

        /// <summary>
        /// Paints only the caption under the icon, and only when the SHOW_TOOL_TIPS setting and the
        /// hover flag are both on; the image itself lives on the TriggerWindow. The text is
        /// measured again with the paint Graphics so DrawRect matches what is drawn.
        /// </summary>
        public void DrawIcon(PaintEventArgs e) 
        {
            checkFrames();

            Rectangle intersection = new Rectangle();
            if (Properties.Settings.Default.SHOW_TOOL_TIPS && m_showTip)
			{
				string strToPaint = m_tip;
				SizeF sizef = e.Graphics.MeasureString(strToPaint, Expose.CommentFont);
				m_tipWidth = (int)sizef.Width + 1;
				m_tipHeight = (int)sizef.Height + 1;
				// Drawing is skipped when the paint clip does not touch the caption area.
				intersection = Rectangle.Intersect(DrawRect, e.ClipRectangle);
				if (intersection.IsEmpty) 
					return;
				SolidBrush br = new SolidBrush(System.Drawing.Color.Cyan);
				// Centres the text under the image in the coordinates of m_left and m_top, then
				// converts to desktop client coordinates; e.g. image width 48 and caption width 60
				// give an x offset of (48 - 60) / 2 = -6.
				Point pt = new System.Drawing.Point(m_left + (FirstImage.Width - m_tipWidth) / 2,
											  m_top + FirstImage.Height);
                e.Graphics.DrawString(strToPaint, Expose.CommentFont, br, App.Instance.MyDesktop.PointToClient(pt));
                br.Dispose();
			}
        }		

        /// <summary>
        /// Sets the caption: a non-empty tip wins; otherwise the file name of ShortcutPath when
        /// that path exists, e.g. "tool.exe", else the unique ID. The old DrawRect is taken before
        /// the size changes, and the union of old and new is invalidated so a longer or shorter
        /// caption leaves no stale pixels.
        /// </summary>
        public void SetTip(string tip, System.Drawing.Graphics g)
        {
            // find bounds to be invalidated - original rectangle
            Rectangle toBeInvalidated = DrawRect;

            if (!String.IsNullOrEmpty(tip))
                m_tip = tip;
            else {
                if (Utilities.CheckPath(ShortcutPath))
                    m_tip = System.IO.Path.GetFileName(ShortcutPath);
                else
                m_tip = String.Format("{0}", this.UniqueID);
            }
            string strToPaint = m_tip;
            SizeF sizef = g.MeasureString(strToPaint, Expose.CommentFont);
            m_tipWidth = (int)sizef.Width + 1;
            m_tipHeight = (int)sizef.Height + 1;
            // need to inavlidate both rectangles - original and new
            App.Instance.MyDesktop.Invalidate(Rectangle.Union(toBeInvalidated, DrawRect));
        }

        public void ResetFrames()
        {
            m_frames.Clear();
        }
        public void AddBitmap(Bitmap bmp)
        {
            m_frames.Add(bmp);
        }
        /// <summary>
        /// Pushes one bitmap to the window as a per-pixel alpha image; nothing happens until the
        /// window has a handle. The window is sized to the bitmap first, and a non-zero
        /// Transparency pushes a faded copy that is disposed right after, leaving the caller's
        /// bitmap untouched.
        /// </summary>
        public void SetBitmap(Bitmap bmp) 
        {
            if (!m_myForm.HasHandle)
                return;
             m_myForm.Width = bmp.Width;
             m_myForm.Height = bmp.Height;
            if (this.Transparency != 0) {
                Bitmap newbmp = Utilities.SetTransparancy(bmp, Transparency);
                Utilities.SetBits(newbmp, m_myForm);
                newbmp.Dispose();
            } 
            else
                 Utilities.SetBits(bmp, m_myForm);           
            // The window is aligned with the stored position on every pushed frame.
            m_myForm.Left = this.Left;
            m_myForm.Top = this.Top;            
        }

        /// <summary>
        /// Invalidates the caption area at both the old and the new position so the desktop
        /// repaints both.
        /// </summary>
        public void SetPosition(int x, int y) 
        {
            App.Instance.MyDesktop.Invalidate(this.DrawRect);
            m_left = x;
            m_top = y;
            App.Instance.MyDesktop.Invalidate(this.DrawRect);
        }

        /// <summary>
        /// Moves by an offset, e.g. an icon at (100, 40) with Move(5, -10) goes to (105, 30).
        /// </summary>
        public void Move(int x, int y) 
        {
            SetPosition(x + m_left, y + m_top);
        }

        public void ShowTip(bool show) 
        { 
            // The caption appears or disappears on the next desktop repaint, which the
            // invalidation requests.
            m_showTip = show;
            App.Instance.MyDesktop.Invalidate(this.DrawRect);
        }

        /// <summary>
        /// Handed to Popup.Run by the closing calls; it hides the popup.
        /// </summary>
        private void spliconStop()
        {
            Splicon.Hide();
        }

        private void spliconBringToFront()
        {
            Splicon.BringToFront();
        }

        /// <summary>
        /// Runs the popup only when one is linked and hidden; on a visible popup nothing happens.
        /// </summary>
        public void OpenSplicon()
        {
            if (null != this.Splicon) {
                if (!Splicon.Visible) {
                    this.Splicon.Run(null);
                }
            }
        }

        /// <summary>
        /// Closes a visible popup through Run with spliconStop; a hidden or missing popup is left
        /// alone.
        /// </summary>
        public void CloseSplicon()
        {
            if (null != this.Splicon) {
                if (Splicon.Visible) {
                    Splicon.Run(spliconStop);
                }
            }
        }

        /// <summary>
        /// Uses Popup.Kill instead of Run, and only on a visible popup.
        /// </summary>
        public void KillSplicon()
        {
            if (null != this.Splicon) {
                if (Splicon.Visible) {
                    Splicon.Kill();
                }
            }
        }

        //
        // Function which performs the actions set for a mouse activation:
        // toggles the popup, starts the shortcut and runs the script
		public void RunByMouse()
        {
            // Toggles the popup when RunSplicon is set: a visible one is run with spliconStop, a
            // hidden one with null. The three actions are independent, so one click can toggle the
            // popup, start the program and run the script, in that order.
            if ((null != Splicon) && (RunSplicon)) {
                if (Splicon.Visible) {
                    this.Splicon.Run(spliconStop);
                }
                else {
                    this.Splicon.Run(null);
                }
            }
           // runs, if only have a valid path and checked "Run Program" checkbox in properties
            if (RunShortcut && Utilities.CheckPath(ShortcutPath))
            {
                // Starts the path through the shell so documents and folders open with their
                // associated program; disposing the Process object releases only the handle and
                // leaves the started program running.
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = ShortcutPath;
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.RedirectStandardOutput = false;
                process.Start();
                process.Dispose();
            }
            if (true == RunScript) {
                this.m_myForm.ProcessScript(this.Script);
            }
        }

        /// <summary>
        /// Same popup and program steps as RunByMouse but under the FromScript flags, and without
        /// running the icon's own script.
        /// </summary>
        public void RunByScript()
        {
            if ((null != Splicon) && (RunSpliconFromScript)) {
                if (Splicon.Visible) {
                    this.Splicon.Run(spliconStop);
                }
                else {
                    this.Splicon.Run(null);
                }
            }
            // runs, if only have a valid path and checked "Run Program" checkbox in properties
            if (RunShortcutFromScript && Utilities.CheckPath(ShortcutPath)) {
                System.Diagnostics.Process process = new System.Diagnostics.Process();
                process.StartInfo.FileName = ShortcutPath;
                process.StartInfo.UseShellExecute = true;
                process.StartInfo.RedirectStandardOutput = false;
                process.Start();
                process.Dispose();
            }
        }

        public void Hide()
        {
            m_myForm.Hide();
        }

        public void Show()
        {
            m_myForm.Show();
        }

        public void StartAnimation() 
        { 
            // Stops any running animation first so a restart shows frame 0 before the timer starts
            // at Speed frames per second; an empty frame list throws at the index.
            m_myForm.StopAnimation();
            m_currentFrame = 0; 
            App.Instance.MyDesktop.SetIconImage(m_frames[0], this);
            m_myForm.StartAnimation(m_framesPerSecond);
        }

        /// <summary>
        /// Clamps level to 0-100, e.g. 130 becomes 100 and -5 becomes 0, and lets the window apply
        /// it over time; the stored Transparency property is unchanged.
        /// </summary>
        public void SetTransparency (int level, int time)
        {
            if (level < 0)
                level = 0;
            if (level > 100)
                level = 100;
            m_myForm.SetTransparency(level, time);
        }

        /// <summary>
        /// Replaces the linked popup, removing any current one from the current page first. With
        /// present false the icon ends without a popup; with present true a null popup throws after
        /// the old popup is removed and the flag set. The stored index becomes the popup's
        /// UniqueID, which GetObjectData saves.
        /// </summary>
        public void SetPopup(bool present, Popup spl)
        {
            if (null != m_splicon) {
                App.Instance.MyDesktop.currentPage.RemoveSplicon(m_splicon);
                m_splicon = null;
            }
            m_spliconPresent = present;
            if (!present) 
                return;
            if (null == spl) 
                throw new ArgumentNullException("damaged popup");
            m_splicon = spl;
            m_nSpliconIndex = spl.UniqueID;
            App.Instance.MyDesktop.currentPage.AddSplicon(m_splicon);
        }

        /// <summary>
        /// Puts icon form right behind the trigger delimiter
        /// </summary>
        public void ShoveToForeground()
        {         
            // Does nothing after Dispose. The window's z-order lock is lifted only for the move
            // behind App.Instance.TrgDelimiter and restored right after.
            if (null == m_myForm)
                return;
            m_myForm.AllowZorderChange();
            Utilities.ShoveBehind(m_myForm,App.Instance.TrgDelimiter);
            m_myForm.DisallowZorderChange();
        }

        public void BringToFront()
		{
            // An icon with no parent page is ignored.
            if (null == ParentPage)
                return;
			ParentPage.BringToFront(this);
		}

		/// <summary>
		/// Scales the position after a size change, e.g. XRatio 1.5 moves left 200 to 300; results
		/// are truncated to int, and a ratio of exactly 1.0 leaves the value untouched.
		/// </summary>
		public void SetRatio (float XRatio, float YRatio)
		{
			if (1.0 != XRatio)            			
				m_left = (int)(m_left * XRatio);
			if (1.0 != YRatio) 
				m_top = (int)(m_top * YRatio);
		}

        /// <summary>
        /// All three tests use MyRect, the image bounds, and not the caption area.
        /// </summary>
        public bool Intersects(System.Drawing.Rectangle rect)
        {
            return (this.MyRect.IntersectsWith(rect));
        }

        public bool Intersects(SplIcon other)
        {
            return (this.MyRect.IntersectsWith(other.MyRect));
        }

        public bool Intersects(Popup other)
        {
            return (this.MyRect.IntersectsWith(other.MyRect));
        }

		public void Dump()
		{
            // Writes ID, caption and image bounds to trace output.
            Trace.WriteLine(String.Format("Trigger ID {0}; Tip {1}; Rect {2}:{3}:{4}:{5}",
                UniqueID,m_tip,MyRect.Left,MyRect.Top,MyRect.Width,MyRect.Height));
		}
        /// <summary>
        /// x coordinate - readonly
        /// </summary>
        public int Left { get { return m_left; } }
        /// <summary>
        /// y coordinate - readonly
        /// </summary>
        public int Top { get { return m_top; } }
        /// <summary>
        /// Rectangle area defined by the icon - readonly
        /// </summary>
        public Rectangle MyRect {
            get {
                // Stays in the coordinates of m_left and m_top, while DrawRect is converted to
                // desktop client coordinates.
                return new System.Drawing.Rectangle(m_left, m_top, FirstImage.Width, FirstImage.Height);
            }
        }
        /// <summary>
        /// Rectangle area defined by the icon name below the icon - readonly
        /// </summary>
        public Rectangle DrawRect {            
            get {
                // The caption box centred below the image, sized from the last measured caption.
                Rectangle r = new System.Drawing.Rectangle(m_left + (FirstImage.Width - m_tipWidth) / 2,
                    m_top + FirstImage.Height, m_tipWidth, m_tipHeight);
                return App.Instance.MyDesktop.RectangleToClient(r);
            }
		}

        public Bitmap FirstImage
        {
            get {
                checkFrames();
                return m_frames[0];
            }
        }

        public string ShortcutPath { get {return m_path;} 
                                     set { m_path = value; } }
        public string IconTip { get {return m_tip;} }

        /// <summary>
        /// True only with more than one frame.
        /// </summary>
        public bool Animated { get { return m_frames.Count > 1; } }

        public int FramesCount { get { return m_frames.Count; } }

        public void SetNextFrame()
        {
            // Advances and wraps, e.g. with three frames the index runs 0, 1, 2, 0.
            m_currentFrame++;
            if (m_currentFrame >= m_frames.Count)
                m_currentFrame = 0; 
        }

        public Bitmap CurrentFrame { get {return (m_frames[m_currentFrame]);} }

        public int Speed { get { return m_framesPerSecond; } set { m_framesPerSecond = value; } }
        
        /// <summary>
        /// met if popup exists
        /// </summary>
        public bool SpliconPresent { get { return m_spliconPresent; } }

        public Popup Splicon { get {return m_splicon;} set { m_splicon = value; } }

        public int SpliconIndex { get {return m_nSpliconIndex;} }

        public IconPage ParentPage { get {return m_parentPage;} set { m_parentPage = value; } }

        public int UniqueID { get {return m_nUniqueID;} }

        public int Transparency {get { return m_transparency; } set { m_transparency = value; } }

        public string Script { get { return m_script; } set { m_script = value; } }

        public bool Movable { get { return m_bMovable; } set { m_bMovable = value; } }

        public bool RunSpliconFromScript { get { return m_bRunSpliconFromScript; } set { m_bRunSpliconFromScript = value; } }
        public bool RunSplicon { get { return m_bRunSplicon; } set { m_bRunSplicon = value; } }
        public bool RunShortcutFromScript { get { return m_bRunShortcutFromScript; } set { m_bRunShortcutFromScript = value; } }
        public bool RunShortcut { get { return m_bRunShortcut; } set { m_bRunShortcut = value; } }
        public bool RunScript { get { return m_bRunScript; } set { m_bRunScript = value; } }

		public bool Visible { get { return m_bVisible; } set { m_bVisible = value; } }
	}
}
