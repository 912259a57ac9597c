namespace SplInter.Properties
{
    /// <summary>
    /// A strongly-typed resource class for looking up the strings and pictures of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SplInter.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// The default trigger picture.
        /// </summary>
        internal static System.Drawing.Bitmap DEFAULT_TRIGGER
        {
            get
            {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("DEFAULT_TRIGGER", resourceCulture)));
            }
        }

        internal static string STR_APP_NAME
        {
            get
            {
                return ResourceManager.GetString("STR_APP_NAME", resourceCulture);
            }
        }

        internal static string STR_BAD_PATH
        {
            get
            {
                return ResourceManager.GetString("STR_BAD_PATH", resourceCulture);
            }
        }

        internal static string STR_DEFAULT_STORAGE
        {
            get
            {
                return ResourceManager.GetString("STR_DEFAULT_STORAGE", resourceCulture);
            }
        }

        internal static string STR_DELETE_THE_PAGE_OR_NOT
        {
            get
            {
                return ResourceManager.GetString("STR_DELETE_THE_PAGE_OR_NOT", resourceCulture);
            }
        }

        internal static string STR_FILE_OPEN_FAILED
        {
            get
            {
                return ResourceManager.GetString("STR_FILE_OPEN_FAILED", resourceCulture);
            }
        }

        internal static string STR_POPUP_IN_GROUP_ERROR
        {
            get
            {
                return ResourceManager.GetString("STR_POPUP_IN_GROUP_ERROR", resourceCulture);
            }
        }

        internal static string STR_SINGLE_POPUP_ERROR
        {
            get
            {
                return ResourceManager.GetString("STR_SINGLE_POPUP_ERROR", resourceCulture);
            }
        }

        internal static string STR_SPLICON_WILL_BE_KILLED
        {
            get
            {
                return ResourceManager.GetString("STR_SPLICON_WILL_BE_KILLED", resourceCulture);
            }
        }
    }
}
