using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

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

    /// <summary>
    /// Lets a configuration file name only the types that a configuration is made of: the
    /// program's own, and the framework's lists, bitmaps and drawing values that they hold.
    /// </summary>
    public sealed class ConfigurationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (IsAllowed(type) || (null != type && type.IsGenericType
                && type.GetGenericTypeDefinition() == typeof(List<>) && IsAllowed(type.GetGenericArguments()[0])))
                return type;
            throw new SerializationException(string.Format("A configuration holds no {0}.", typeName));
        }

        private static bool IsAllowed(Type type)
        {
            return null != type && (type.Assembly == typeof(ConfigurationBinder).Assembly || type.IsPrimitive
                || type == typeof(string) || type == typeof(Bitmap) || type == typeof(Point)
                || type == typeof(Rectangle) || type == typeof(Size));
        }
    }
}
