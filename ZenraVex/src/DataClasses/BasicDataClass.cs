/*
 * Makes deep copies by serializing the object to memory and reading it back, and checks a stored
 * version string as objects are deserialized. The three empty virtual hooks are there for
 * subclasses to override.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using ZenraVex.Utilities;

namespace ZenraVex.DataClasses
{
    /// <summary>
    /// Base class for serialized experiment class.
    /// </summary>
    [Serializable()]
    public class BasicDataClass : ICloneable
    {
        #region public stuff

        protected string m_ObjVersion = "1";
        protected string m_DeserializedObjVersion = "";

        public object Clone()
        {
            BinaryFormatter bf = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();

            bf.Serialize(ms, this);
            // Rewinds to the start, since Serialize leaves the stream at its end and Deserialize
            // would otherwise have nothing to read.
            ms.Position = 0;

            return (bf.Deserialize(ms));
        }

        #endregion

        #region serialization

        public string objVersion
        {
            get { return this.m_ObjVersion; }
            // Versions compare as strings, so an older one is kept in m_DeserializedObjVersion, a
            // newer one throws, and an equal one changes nothing.
            set
            {
                if (m_ObjVersion.CompareTo(value) > 0)
                {
                    m_DeserializedObjVersion = value;
                    return;
                }

                if (m_ObjVersion.CompareTo(value) < 0)
                {
                    throw new Exception((StringLoader.getInstance().LoadString("KEY_ERROR_FILE_FROM_UNKNOWN_VERSION")));
                }
            }
        }

        public virtual void OnBeforeSerialization()
        {
				// empty
        }

        public virtual void OnAfterSerialization()
        {
				// empty
        }

        public virtual void OnAfterDeserialization()
        {
				// empty
        }

        #endregion
    }
}
