using System;

namespace SplInter
{
    /// <summary>
    /// The first object of a configuration file. Its Version tells SplIcon, Popup and Group3D
    /// which fields the body that follows was written with.
    /// </summary>
    [Serializable()]
    public class ConfigurationHeader
    {
        /// <summary>
        /// The newest version that the classes read and write.
        /// </summary>
        public const int CURRENT_VERSION = 5;

        private string m_name;
        private int m_version;

        public ConfigurationHeader(string name)
        {
            m_name = name;
            m_version = CURRENT_VERSION;
        }

        public string Name
        {
            get { return m_name; }
        }

        public int Version
        {
            get { return m_version; }
        }

        public void Dispose()
        {
            m_name = null;
        }
    }
}
