/*
 * Static helpers used across the program: parsing of lists, numbers and quoted strings, path
 * checks, bitmap work (fading, resizing, rotating, padding) and Win32 calls that set window
 * z-order, push a per-pixel alpha bitmap to a layered window and change the desktop wallpaper. The
 * methods keep no state of their own; each works on its arguments, the app settings and, for
 * logging, App.Instance.LogFile. SplIcon.SetBitmap shows one chain: SetTransparancy fades a frame,
 * then SetBits pushes it to the icon window.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace SplInter
{
    /// <summary>
    /// Utilities to use
    /// </summary>
    public sealed class Utilities
    {
        /// <summary>
        /// The private constructor keeps the class from being created; every member is static.
        /// </summary>
        private Utilities()
        {
        }
        /// <summary>
        /// try to convert supplied string to number.
        /// </summary>
        /// <param name="str"></param>
        /// <returns>-1 if unsuccessful; integer otherwise</returns>
        public static int getInteger(string str)
        {
            // Parses through Convert.ToUInt32, so negative text such as "-5" overflows and
            // non-numeric text fails to parse; both land in the catch and give -1. A null string
            // converts to 0.
            try
            {
                return (int)Convert.ToUInt32(str);
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// checks for the whitespace chracters - blank, tab, new line,
        /// </summary>
        /// <param name="ch">character to check</param>
        /// <returns>true if character is interpreted as whitespace</returns>
        public static bool IsWhiteSpace(char ch)
        {
            // Only space, carriage return, tab and line feed count; char.IsWhiteSpace would also
            // accept other Unicode spaces.
            if (' ' == ch)
                return true;
            if ('\r' == ch)
                return true;
            if ('\t' == ch)
                return true;
            if ('\n' == ch)
                return true;          
            return false;
        }
        /// <summary>
        /// removes quotes from the supplied string
        /// </summary>
        /// <param name="str">string to proceed</param>
        /// <returns>copy of the string, unquoted</returns>
        public static string Unquote(string str)
        {
            // Null and empty input come back as given.
            if (String.IsNullOrEmpty(str))
                return str;
            str = str.Trim();
            // Removes one surrounding pair only and trims again inside, e.g. `  " a b " ` becomes
            // "a b"; a lone quote character stays, since the length must exceed 1.
            if ((str.Length > 1) && (str[0] == '"') && (str[str.Length - 1] == '"'))
            {
                str = str.Remove(str.Length - 1);
                str = str.Remove(0, 1);
                str = str.Trim();
            }
            return str;
        }
        /// <summary>
        /// Check if supplied path is valid
        /// </summary>
        /// <param name="path">path to check</param>
        /// <returns>true in case of an existing file or directory</returns>
        public static bool CheckPath(string path)
        {
            // Accepts either a file or a directory; both checks return false for null or empty
            // paths.
            if (File.Exists(path))
                return true;
            if (Directory.Exists(path))
                return true;
            return false;
        }

        /// <summary>
        /// Returns a new bitmap with each pixel's alpha scaled by (100 - transparensy) / 100 in
        /// integer math, e.g. alpha 255 at 30 gives 255 * 70 / 100 = 178; colour channels are kept.
        /// The level is clamped to 0-100 before use, and the caller owns the result.
        /// </summary>
        public static Bitmap SetTransparancy(Bitmap image, int transparensy)
        {
            if (transparensy < 0) transparensy = 0;
            if (transparensy > 100) transparensy = 100;
            if (image == null)
                throw new ArgumentNullException("image");
            Bitmap result = new Bitmap(image.Width, image.Height);
            for (int x = 0; x < result.Width; x++)
            {
                for (int y = 0; y < result.Height; y++)
                {
                    Color pixel = image.GetPixel(x, y);
                    Color pixelTranslucence = Color.FromArgb(pixel.A * (100 - transparensy) / 100,
                                                             pixel.R, pixel.G, pixel.B);
                    result.SetPixel(x, y, pixelTranslucence);
                }
            }
            return result;
        }

        /// <summary>
        /// Resize image
        /// </summary>
        /// <param name="image">The image to resize.</param>
        /// <param name="width">The width to resize to.</param>
        /// <param name="height">The height to resize to.</param>
        /// <param name="highQuality"><c>true</c> to use a high quality image 
        /// interpolation.</param>
        public static Bitmap ResizeImage(Image image, int width, int height, bool highQuality)
        {
            // Stretches to exactly width by height without keeping the aspect ratio; without
            // highQuality the Graphics defaults are used.
            if (image == null)
                throw new ArgumentNullException("image");
            // Create the new bitmap.
            Bitmap result = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                if (highQuality)
                {
                    // Set the graphics to use high quality bicubic interpolation
                    // and high quality smoothing.
                    graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                }
                // Draw the resized image.
                graphics.DrawImage(image, 0, 0, result.Width, result.Height);
            }
            return result;
        }
        /// <summary>
        /// Rotates given image for defined angle
        /// </summary>
        /// <param name="image">Bitmap to rotate</param>
        /// <param name="angle">Angle to rotate for</param>
        /// <returns></returns>
        public static Bitmap RotateImage(Image image, float angle)
        {
            // Rotates into a new bitmap just large enough for the turned image; the angle is first
            // brought into [0, 2π), e.g. -90 degrees becomes 3π/2.
            if (image == null)
                throw new ArgumentNullException("image");
            double oldWidth = image.Width;
            double oldHeight = image.Height;

            double rad = angle * (Math.PI / 180);

            while (rad < 0)
                rad += 2 * Math.PI;
            while (rad >= 2 * Math.PI)
                rad -= 2 * Math.PI;

            double sideA;
            double sideB;
            double sideC;
            double sideD;

            // sideA to sideD are edge projections on the axes; width is sideA + sideD and height
            // sideC + sideB, both rounded up. In the first and third quadrant width pairs with
            // cos, in the others the roles swap. Example at 0 degrees on 100 by 50: sideA 100,
            // sideB 0, sideC 50, sideD 0, giving 100 by 50.
            if ((rad >= 0 && rad < Math.PI / 2) || (rad >= Math.PI && rad < Math.PI * 1.5))
            {
                sideA = Math.Abs(Math.Cos(rad)) * oldWidth;
                sideB = Math.Abs(Math.Sin(rad)) * oldWidth;
                sideC = Math.Abs(Math.Cos(rad)) * oldHeight;
                sideD = Math.Abs(Math.Sin(rad)) * oldHeight;
            }
            else
            {
                sideA = Math.Abs(Math.Sin(rad)) * oldHeight;
                sideB = Math.Abs(Math.Cos(rad)) * oldHeight;
                sideC = Math.Abs(Math.Sin(rad)) * oldWidth;
                sideD = Math.Abs(Math.Cos(rad)) * oldWidth;
            }

            double newWidth = sideA + sideD;
            double newHeight = sideC + sideB;

            int nWidth = (int)Math.Ceiling(newWidth);
            int nHeight = (int)Math.Ceiling(newHeight);

            Bitmap rotatedImage = new Bitmap(nWidth, nHeight);

            using (Graphics g = Graphics.FromImage(rotatedImage))
            {
                Point[] points;

                // DrawImage with three points maps the source's upper-left, upper-right and
                // lower-left corners to them; each quadrant puts those corners on the canvas edges
                // the rotated image touches.
                if (rad >= 0 && rad < Math.PI / 2)
                    points = new Point[] { new Point((int)sideD, 0), new Point(nWidth, (int)sideB), new Point(0, (int)sideC) };
                else if (rad >= Math.PI / 2 && rad < Math.PI)
                    points = new Point[] { new Point(nWidth, (int)sideB), new Point((int)sideA, nHeight), new Point((int)sideD, 0) };
                else if (rad >= Math.PI && rad < Math.PI * 1.5)
                    points = new Point[] { new Point((int)sideA, nHeight), new Point(0, (int)sideC), new Point(nWidth, (int)sideB) };
                else
                    points = new Point[] { new Point(0, (int)sideC), new Point((int)sideD, 0), new Point((int)sideA, nHeight) };

                g.DrawImage(image, points);
            }
            return rotatedImage;
        }
        public static System.Drawing.Rectangle CalculateRotatedRectangle(double oldWidth, double oldHeight, float angle)
        {
            // Repeats RotateImage's size calculation without drawing and returns the size as a
            // rectangle at (0, 0).
            double rad = angle * (Math.PI / 180);

            while (rad < 0)
                rad += 2 * Math.PI;

            double sideA;
            double sideB;
            double sideC;
            double sideD;

            if ((rad >= 0 && rad < Math.PI / 2) || (rad >= Math.PI && rad < Math.PI * 1.5))
            {
                sideA = Math.Abs(Math.Cos(rad)) * oldWidth;
                sideB = Math.Abs(Math.Sin(rad)) * oldWidth;
                sideC = Math.Abs(Math.Cos(rad)) * oldHeight;
                sideD = Math.Abs(Math.Sin(rad)) * oldHeight;
            }
            else
            {
                sideA = Math.Abs(Math.Sin(rad)) * oldHeight;
                sideB = Math.Abs(Math.Cos(rad)) * oldHeight;
                sideC = Math.Abs(Math.Sin(rad)) * oldWidth;
                sideD = Math.Abs(Math.Cos(rad)) * oldWidth;
            }

            double newWidth = sideA + sideD;
            double newHeight = sideC + sideB;

            int nWidth = (int)Math.Ceiling(newWidth);
            int nHeight = (int)Math.Ceiling(newHeight);
            return new System.Drawing.Rectangle(0, 0, nWidth, nHeight);
        }
        /// <summary>
        /// Creates a resized image (proportioanlly) from a given image object
        /// </summary>        
        public static Image ResizeImageProportionally(Image imgPhoto, int Width, int Height)
        {
            // Fits the image inside Width by Height keeping its aspect ratio: the smaller scale
            // factor wins and the image is centred along the other axis on a transparent 32-bit
            // canvas. Example: 200 by 100 into 100 by 100 gives factors 0.5 and 1.0, so scale 0.5
            // and a 100 by 50 image at y = (100 - 50) / 2 = 25.
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;

            int sourceX = 0;
            int sourceY = 0;
            int destX = 0;
            int destY = 0;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = ((float)Width / (float)sourceWidth);
            nPercentH = ((float)Height / (float)sourceHeight);
            if (nPercentH < nPercentW) {
                nPercent = nPercentH;
                destX = (int)((Width -
                              (sourceWidth * nPercent)) / 2);
            }  else {
                nPercent = nPercentW;
                destY = (int)((Height -
                              (sourceHeight * nPercent)) / 2);
            }

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);


            Bitmap bmPhoto = new Bitmap(Width, Height,
                          System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            // If copying the source resolution throws, the pixel width and height are used as
            // resolution values instead.
            try {
                bmPhoto.SetResolution(imgPhoto.HorizontalResolution,
                                     imgPhoto.VerticalResolution);
            }
            catch {
                bmPhoto.SetResolution(imgPhoto.Width,imgPhoto.Height);
            }

            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.Clear(Color.Transparent);
            grPhoto.InterpolationMode =
                    System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX,destY,destWidth,destHeight),
                new Rectangle(sourceX,sourceY,sourceWidth,sourceHeight),
                GraphicsUnit.Pixel);

            grPhoto.Dispose();
            grPhoto=null;
     	    return bmPhoto;
        }


        /// <summary>
        /// Places the image unscaled at the given position
        /// on a larger transparent canvas of the given size.
        /// </summary>        
        public static Bitmap EnlargeImageTransparentArea(Bitmap imgPhoto, int Width, int Height, int destX, int destY)
        {
            // Copies the image at its own size to (destX, destY) on a transparent canvas; parts
            // past the canvas edge are cut off and the rest stays fully transparent.
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;

            int sourceX = 0;
            int sourceY = 0;
            int destWidth = sourceWidth;
            int destHeight = sourceHeight;

            Bitmap bmPhoto = new Bitmap(Width, Height,
                          System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            bmPhoto.SetResolution(imgPhoto.HorizontalResolution,
                                     imgPhoto.VerticalResolution);

            Graphics grPhoto = Graphics.FromImage(bmPhoto);
            grPhoto.Clear(Color.Transparent);
            grPhoto.InterpolationMode =
                    System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            grPhoto.DrawImage(imgPhoto,
                new Rectangle(destX, destY, destWidth, destHeight),
                new Rectangle(sourceX, sourceY, sourceWidth, sourceHeight),
                GraphicsUnit.Pixel);

            grPhoto.Dispose();
            grPhoto = null;
            return bmPhoto;
        }

        /// <summary>
        /// Helper function to send the form to very bottom.
        /// Will be under all other forms even under main desktop object.
        /// </summary>
        /// <param name="frm">Form to be sent to the background</param>
        public static void ShoveToBackground(Form frm)
        {
                // The three z-order helpers pass SWP_NOSIZE, SWP_NOMOVE and SWP_NOACTIVATE, so
                // only stacking order changes and the window takes no focus; they differ only in
                // the second argument, which sets where the window goes.
                Win32Types.Win32.SetWindowPos(frm.Handle, 
                                             new IntPtr(1),
                                             0,
                                             0,
                                             0,
                                             0,
                Win32Types.SetWindowPosFlags.SWP_NOSIZE |
                Win32Types.SetWindowPosFlags.SWP_NOMOVE |
                Win32Types.SetWindowPosFlags.SWP_NOACTIVATE);
        }

        public static void ShoveToTopmost(Form frm)
        {
            Win32Types.Win32.SetWindowPos(frm.Handle,
                                         new IntPtr(-1),
                                         0,
                                         0,
                                         0,
                                         0,
            Win32Types.SetWindowPosFlags.SWP_NOSIZE |
            Win32Types.SetWindowPosFlags.SWP_NOMOVE |
            Win32Types.SetWindowPosFlags.SWP_NOACTIVATE);
        }
        /// <summary>
        /// Helper function to put the form behind another form
        /// </summary>
        /// <param name="frm">Form to put behind</param>
        /// <param name="infront">Form which should be in front</param>
        public static void ShoveBehind(Form frm, Form infront)
        {
            // Passing infront's handle as the insert-after window places frm directly below it.
            Win32Types.Win32.SetWindowPos(frm.Handle,
                                         infront.Handle,
                                         0,
                                         0,
                                         0,
                                         0,
                Win32Types.SetWindowPosFlags.SWP_NOSIZE |
                Win32Types.SetWindowPosFlags.SWP_NOMOVE |
                Win32Types.SetWindowPosFlags.SWP_NOACTIVATE);
        }

        /// <summary>
        /// Loads picture into the destination (parent) form.
        /// Making picture transparent for undercovered forms (like desktop).
        /// Main icon picture serves as base - providing bitmap surface for 
        /// background form
        /// </summary>
        /// <param name="bitmap">32 bit bitmap to be loaded, must have an alpha channel</param>
        /// <param name="destForm">Destination form(WinForm )</param>
        public static void SetBits(Bitmap bitmap, Form destForm)
        {


            // UpdateLayeredWindow with ULW_ALPHA needs per-pixel alpha, so a bitmap without a
            // canonical alpha format is rejected before any GDI object is created.
            if ((!Image.IsCanonicalPixelFormat(bitmap.PixelFormat))
                || (!Image.IsAlphaPixelFormat(bitmap.PixelFormat)))
                throw new ApplicationException("The picture must be 32bit " +
                                               "picture with alpha channel.");




            IntPtr oldBits = IntPtr.Zero;
            // The screen DC and memory DC are created before the try, and the finally releases
            // both even when the update fails.
            IntPtr screenDC = Win32Types.Win32.GetDC(IntPtr.Zero);
            IntPtr hBitmap = IntPtr.Zero;
            IntPtr memDc = Win32Types.Win32.CreateCompatibleDC(screenDC);

            try
            {
                Win32Types.Win32.Point topLoc =
                    new Win32Types.Win32.Point(destForm.Left, destForm.Top);
                Win32Types.Win32.Size bitMapSize = 
                    new Win32Types.Win32.Size(bitmap.Width, bitmap.Height);
                Win32Types.Win32.BLENDFUNCTION blendFunc = new Win32Types.Win32.BLENDFUNCTION();
                Win32Types.Win32.Point srcLoc = new Win32Types.Win32.Point(0, 0);

                // GetHbitmap creates a GDI bitmap that must be deleted; selecting it into the
                // memory DC makes it the update's source, and the previous object is kept to be
                // put back first.
                hBitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                oldBits = Win32Types.Win32.SelectObject(memDc, hBitmap);

                // SourceConstantAlpha 255 adds no global fade; all transparency comes from the
                // pixel alpha, which is why SetTransparancy scales alpha values.
                blendFunc.BlendOp = Win32Types.Win32.AC_SRC_OVER;
                blendFunc.SourceConstantAlpha = 255;
                blendFunc.AlphaFormat = Win32Types.Win32.AC_SRC_ALPHA;
                blendFunc.BlendFlags = 0;

                // Places the window at its current Left and Top with the bitmap's size, drawing
                // from the bitmap's origin; this takes effect only on a window with the layered
                // style.
                Win32Types.Win32.UpdateLayeredWindow(destForm.Handle,
                                                    screenDC,
                                                    ref topLoc,
                                                    ref bitMapSize,
                                                    memDc,
                                                    ref srcLoc,
                                                    0,
                                                    ref blendFunc,
                                                    Win32Types.Win32.ULW_ALPHA);
            }
            finally
            {
                // The GDI bitmap is deleted only after the previous object is selected back into
                // the memory DC.
                if (hBitmap != IntPtr.Zero)
                {
                    Win32Types.Win32.SelectObject(memDc, oldBits);
                    Win32Types.Win32.DeleteObject(hBitmap);
                }
                Win32Types.Win32.ReleaseDC(IntPtr.Zero, screenDC);
                Win32Types.Win32.DeleteDC(memDc);  
            }
        }

        /// <summary>
        /// Enum for wallpaper position
        /// </summary>
        public enum WallpaperPos
        {
            Centre,
            Tiled,
            Streched
        }
        /// <summary>
        /// Method to change the desktop wallpaper to the 
        /// 
        /// specified file and using a specific wallpaper postion
        /// </summary>
        /// <param name="strPath">Path of file to set as wallpaper</param>
        /// <param name="pos">Position using the enum</param>
        public static void SetWallpaper(string strPath, WallpaperPos pos)
        {
            // Writes style values under the current user's Control Panel\Desktop key: stretched
            // uses style 2 without tiling, centred style 1 without tiling, tiled style 1 with
            // tiling on.
            RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Control Panel\Desktop", true);
            
              switch(pos)
              {
                 case WallpaperPos.Streched:
                    key.SetValue(@"WallpaperStyle", "2");
                    key.SetValue(@"TileWallpaper", "0");
                    break;
                 case WallpaperPos.Centre:
                    key.SetValue(@"WallpaperStyle", "1");
                    key.SetValue(@"TileWallpaper", "0");
                    break;
                 case WallpaperPos.Tiled:
                    key.SetValue(@"WallpaperStyle", "1");
                    key.SetValue(@"TileWallpaper", "1");
                    break;
              }
            key.Close();
            
// make desktop color as solid color   
            int[] elements = { (int)Win32Types.Win32.Colors.COLOR_DESKTOP };
            // Sets the desktop background colour to the current system desktop colour.
            int[] colors = { System.Drawing.ColorTranslator.ToWin32(SystemColors.Desktop) };
            Win32Types.Win32.SetSysColors(elements.Length, elements, colors);

            // Hands strPath to SystemParametersInfo as the last step, after the style keys are
            // written.
            Win32Types.Win32.SystemParametersInfo(20,
                                                 0,
                                                 strPath,
                                                 0x01 | 0x02);
        }

        public static string[] ConvertToArray(string strIds, string separator)
        {
            // Counts separators first to size the array, then cuts off one trimmed item per pass;
            // an empty string gives an empty array. Example: "a, b ,c" with "," counts 3 items and
            // yields "a", "b", "c".
            int nMax = (String.IsNullOrEmpty(strIds)) ? 0 : 1;
            string strTest = strIds;
            Int32 nPos;

            while (-1 < (nPos = strTest.IndexOf(separator)))
            {
                nMax += 1;
                strTest = strTest.Substring(nPos + 1).Trim();
            }

            string[] ary = new string[nMax];
            strIds = strIds.Trim();
            
            for (int nBlock = 0; nBlock < nMax; nBlock++)
            {
                // When no separator is left, the whole remaining text is the last item.
                nPos = (-1 == strIds.Trim().IndexOf(separator))
                    ? strIds.Trim().Length
                    : strIds.IndexOf(separator);
                string strItem = strIds.Trim().Substring(0, nPos).Trim();
                ary[nBlock] = strItem;
                // Once the text is used up, the remainder becomes empty for any later pass.
                if (strIds.Length > (nPos + 1))
                    strIds = strIds.Substring(nPos + 1).Trim();
                else
                    strIds = string.Empty;
            }
            return ary;
        }

        public static bool Log(string logString, int log_level)
        {
            // LOG_LEVEL 0 turns logging off and a message above the configured level is skipped;
            // both count as success and return true.
            if (Properties.Settings.Default.LOG_LEVEL == 0)
                return true;
            if (log_level > Properties.Settings.Default.LOG_LEVEL)
                return true;
        
            try
            {
                StreamWriter wrtr;
                // Opens the log in append mode for each message and writes the time right-aligned
                // in 12 characters, the milliseconds in 3, then the trimmed message; any
                // exception, including a null message, returns false.
                wrtr = new StreamWriter(App.Instance.LogFile, true);
                wrtr.WriteLine(String.Format("{0,12} {1,3}: {2}", DateTime.Now.ToLongTimeString(),DateTime.Now.Millisecond, logString.Trim()));
                wrtr.Flush();
                wrtr.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
