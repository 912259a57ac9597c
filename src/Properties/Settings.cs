namespace SplInter.Properties
{
    /// <summary>
    /// The user's settings, kept between runs in the user's own user.config.
    /// </summary>
    internal sealed partial class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }

        /// <summary>
        /// 0 writes no log; a message is logged when its level is at most this one.
        /// </summary>
        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("0")]
        public int LOG_LEVEL
        {
            get
            {
                return ((int)(this["LOG_LEVEL"]));
            }
            set
            {
                this["LOG_LEVEL"] = value;
            }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("True")]
        public bool SHOW_TOOL_TIPS
        {
            get
            {
                return ((bool)(this["SHOW_TOOL_TIPS"]));
            }
            set
            {
                this["SHOW_TOOL_TIPS"] = value;
            }
        }

        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MODE_3D
        {
            get
            {
                return ((bool)(this["MODE_3D"]));
            }
            set
            {
                this["MODE_3D"] = value;
            }
        }

        /// <summary>
        /// The configuration file that was open last; it reopens on start.
        /// </summary>
        [System.Configuration.UserScopedSettingAttribute()]
        [System.Configuration.DefaultSettingValueAttribute("")]
        public string CONFIG_PATH
        {
            get
            {
                return ((string)(this["CONFIG_PATH"]));
            }
            set
            {
                this["CONFIG_PATH"] = value;
            }
        }
    }
}
