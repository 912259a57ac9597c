using System.Drawing;
using System.Drawing.Imaging;

namespace SplInter
{
    /// <summary>
    /// Drawing resources shared by the whole program: the font of the trigger tips and of the
    /// desktop's message, and the default trigger picture.
    /// </summary>
    public static class Expose
    {
        private static Font m_commentFont;
        private static Bitmap m_default;

        public static void Init()
        {
            if (null == m_commentFont)
                m_commentFont = new Font(FontFamily.GenericSansSerif, 9.0f, FontStyle.Bold);
            if (null == m_default)
                m_default = Properties.Resources.DEFAULT_TRIGGER;
        }

        public static Font CommentFont
        {
            get { return m_commentFont; }
        }

        /// <summary>
        /// A new 32-bit ARGB copy of the default trigger picture on every read, so that the caller
        /// owns it.
        /// </summary>
        public static Bitmap GetDefault
        {
            get
            {
                Bitmap copy = new Bitmap(m_default.Width, m_default.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(copy))
                {
                    g.DrawImage(m_default, 0, 0, m_default.Width, m_default.Height);
                }
                return copy;
            }
        }
    }
}
