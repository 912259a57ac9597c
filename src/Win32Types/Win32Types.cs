/*
 * Win32 constant sets declared as enums for native calls and message handling. They cover common
 * file-dialog notifications and messages, button styles, hit-test results, child-from-point flags,
 * IME notifications, list-view messages and shell folder view modes. Members written as offsets
 * from a first value keep their sequence when that value is defined once. Every value must equal
 * the native constant it names, because it is passed to Windows unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;


namespace Win32Types
{
    #region Common controls notifications
    /// <summary>
    /// Notification codes count downward from CDN_FIRST. The enum is uint because CDN_FIRST is
    /// above int.MaxValue.
    /// </summary>
    internal enum DialogChangeStatus : uint
    {
        CDN_FIRST = 0xFFFFFDA7,
        CDN_INITDONE = CDN_FIRST - 0x0000,
        CDN_SELCHANGE = CDN_FIRST - 0x0001,
        CDN_FOLDERCHANGE = CDN_FIRST - 0x0002,
        CDN_SHAREVIOLATION = CDN_FIRST - 0x0003,
        CDN_HELP = CDN_FIRST - 0x0004,
        CDN_FILEOK = CDN_FIRST - 0x0005,
        CDN_TYPECHANGE = CDN_FIRST - 0x0006,
        CDN_INCLUDEITEM = CDN_FIRST - 0x0007
    }
    /// <summary>
    /// Message codes count upward from CDM_FIRST in steps of one.
    /// </summary>
    internal enum DialogChangeProperties : uint
    {
        CDM_FIRST = (0x0400 + 100),
        CDM_GETSPEC = (CDM_FIRST + 0x0000),
        CDM_GETFILEPATH = (CDM_FIRST + 0x0001),
        CDM_GETFOLDERPATH = (CDM_FIRST + 0x0002),
        CDM_GETFOLDERIDLIST = (CDM_FIRST + 0x0003),
        CDM_SETCONTROLTEXT = (CDM_FIRST + 0x0004),
        CDM_HIDECONTROL = (CDM_FIRST + 0x0005),
        CDM_SETDEFEXT = (CDM_FIRST + 0x0006)
    }

    internal enum ButtonStyle : uint
    {
        BS_PUSHBUTTON = 0x00000000,       //General style for a push 
        BS_DEFPUSHBUTTON = 0x00000001,       //Button is a push button with a bold border

        BS_CHECKBOX = 0x00000002,
        BS_AUTOCHECKBOX = 0x00000003,
        BS_RADIOBUTTON = 0x00000004,
        BS_3STATE = 0x00000005,
        BS_AUTO3STATE = 0x00000006,
        BS_GROUPBOX = 0x00000007,
        BS_USERBUTTON = 0x00000008,
        BS_AUTORADIOBUTTON = 0x00000009,
        BS_PUSHBOX = 0x0000000A,
        BS_OWNERDRAW = 0x0000000B,
        /// <summary>
        /// The low four bits select one type value, 0 to 11. The remaining members are flags OR'ed
        /// on top of that type.
        /// </summary>
        BS_TYPEMASK = 0x0000000F,
        BS_LEFTTEXT = 0x00000020,
        /// <summary>
        /// Zero, like BS_PUSHBUTTON, so BS_TEXT cannot be told apart from a plain push button by
        /// value.
        /// </summary>
        BS_TEXT = 0x00000000,
        BS_ICON = 0x00000040,
        BS_BITMAP = 0x00000080,
        BS_LEFT = 0x00000100,
        BS_RIGHT = 0x00000200,
        /// <summary>
        /// Equals BS_LEFT|BS_RIGHT. In the same way, BS_VCENTER below equals BS_TOP|BS_BOTTOM.
        /// </summary>
        BS_CENTER = 0x00000300,
        BS_TOP = 0x00000400,
        BS_BOTTOM = 0x00000800,
        BS_VCENTER = 0x00000c00,
        BS_PUSHLIKE = 0x00001000,
        BS_MULTILINE = 0x00002000,
        BS_NOTIFY = 0x00004000,
        BS_FLAT = 0x00008000,
        BS_RIGHTBUTTON = BS_LEFTTEXT,
    }
    #endregion


    /// <summary>
    /// Several members share a value, such as HTSIZE with HTGROWBOX and HTREDUCE with HTMINBUTTON.
    /// Converting a number back yields only one of the names. HTSIZEFIRST to HTSIZELAST spans the
    /// eight border codes, 10 to 17.
    /// </summary>
    internal enum HitTest : int
    {
        HTERROR = (-2),
        HTTRANSPARENT = (-1),
        HTNOWHERE = 0,
        HTCLIENT = 1,
        HTCAPTION = 2,
        HTSYSMENU = 3,
        HTGROWBOX = 4,
        HTSIZE = HTGROWBOX,
        HTMENU = 5,
        HTHSCROLL = 6,
        HTVSCROLL = 7,
        HTMINBUTTON = 8,
        HTMAXBUTTON = 9,
        HTLEFT = 10,
        HTRIGHT = 11,
        HTTOP = 12,
        HTTOPLEFT = 13,
        HTTOPRIGHT = 14,
        HTBOTTOM = 15,
        HTBOTTOMLEFT = 16,
        HTBOTTOMRIGHT = 17,
        HTBORDER = 18,
        HTREDUCE = HTMINBUTTON,
        HTZOOM = HTMAXBUTTON,
        HTSIZEFIRST = HTLEFT,
        HTSIZELAST = HTBOTTOMRIGHT,
        HTOBJECT = 19,
        HTCLOSE = 20,
        HTHELP = 21,
    }

    /// <summary>
    /// Members combine with OR. None is zero.
    /// </summary>
    [Flags]
    internal enum ChildFromPointFlags : int
    {
        None = 0,
        CWP_SKIPINVISIBLE = 1,
        CWP_SKIPDISABLED = 2,
        CWP_SKIPTRANSPARENT = 4
    }

    #region IME
    internal enum ImeNotify : int
    {
        IMN_CLOSESTATUSWINDOW = 0x0001,
        IMN_OPENSTATUSWINDOW = 0x0002,
        IMN_CHANGECANDIDATE = 0x0003,
        IMN_CLOSECANDIDATE = 0x0004,
        IMN_OPENCANDIDATE = 0x0005,
        IMN_SETCONVERSIONMODE = 0x0006,
        IMN_SETSENTENCEMODE = 0x0007,
        IMN_SETOPENSTATUS = 0x0008,
        IMN_SETCANDIDATEPOS = 0x0009,
        IMN_SETCOMPOSITIONFONT = 0x000A,
        IMN_SETCOMPOSITIONWINDOW = 0x000B,
        IMN_SETSTATUSWINDOWPOS = 0x000C,
        IMN_GUIDELINE = 0x000D,
        IMN_PRIVATE = 0x000E
    }
    #endregion

    #region List View

    /// <summary>
    /// Message codes are offsets from LVM_FIRST and are not listed in numeric order.
    /// </summary>
    internal enum ListViewMsg : uint
    {
        // ListViewConstants
        LVM_FIRST = 0x1000,                     // ListView messages
        LVM_SETITEM = (LVM_FIRST + 76),
        LVM_INSERTITEM = (LVM_FIRST + 77),
        LVM_GETHEADER = (LVM_FIRST + 31)
    }

    #endregion

    #region IShellView

    public enum FolderViewMode : int
    {
        Default = 0x7028,// Shell will decide
        Icon = 0x7029,// Each item appears as a full-sized icon with a label below it.
        SmallIcon = 0x702a,// Each item appears as a small icon with a label to its right.
        List = 0x702b,// Each item appears as a small icon with a label to its right. Items are arranged in columns with no column headings.
        Details = 0x702c,// Each item appears as a small icon with a label to its right. Additional information about each item appears in succeeding columns to the right of the icon and label. 
        Thumbnails = 0x702d,// Each item appears as a full-sized thumbnail image with the item below it.
        Title = 0x702e,// Each item appears as a full-sized icon with the item name, item type, and file size to its right.
        Thumbstrip = 0x702f
    }

    /// <summary>
    /// Values overlap with FolderViewMode: Icons equals Icon, and Tiles shares its value with
    /// Title.
    /// </summary>
    internal enum DefaultViewType : int
    {
        Icons = 0x00007029,
        List = 0x0000702b,
        Details = 0x0000702c,
        Thumbnails = 0x0000702d,
        Tiles = 0x0000702e,
    }


    /// <summary>
    /// Public, with an explicit zero-based numbering.
    /// </summary>
    public enum FileDialogType : int
    {
        OpenFileDlg = 0,
        SaveFileDlg = 1
    }
    #endregion
}
