/*
 * A configuration entry names a type in its type attribute and may carry serialized state in a
 * TypeData child; GetObject turns the entry into an instance.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using Vallania.PrinterExtension.Serialization;

namespace Vallania.Serialization
{
    public abstract class TypeConfig : GenericConfig
    {
        #region TypeDataConfig definitions

        private TypeDataConfig m_typeData = null;

        public class TypeDataConfig : GenericConfig
        {
            public class NullTypeDataConfig : TypeDataConfig
            {
                public NullTypeDataConfig()
                    : base()
                {
                }
            }

            private static TypeDataConfig NULLTYPE = null;
            /// <summary>
            /// Lazily created shared sentinel meaning that no TypeData was given. The TypeData
            /// getter substitutes it for a missing value, so that getter never returns null.
            /// </summary>
            public static TypeDataConfig NullType
            {
                get
                {
                    return NULLTYPE ?? (NULLTYPE = new NullTypeDataConfig());
                }
            }

            [XmlAttribute("namespace")]
            public string Namespace { get; set; }
        }

        #endregion

        #region Type attribute

        [XmlAttribute("type")]
        public string Type { get; set; }

        #endregion

        #region TypeData element

        [XmlElement("TypeData")]
        public TypeDataConfig TypeData
        {
            get { return m_typeData ?? (m_typeData = TypeDataConfig.NullType); }
            set { m_typeData = value; }
        }

        /// <summary>
        /// XmlSerializer finds this through the ShouldSerialize naming pattern, so the TypeData
        /// element is written only when it holds something other than the sentinel.
        /// </summary>
        public bool ShouldSerializeTypeData()
        {
            return TypeData != TypeDataConfig.NullType;
        }

        #endregion

        #region Useful methods

        /// <summary>
        /// Type.GetType with throwOnError set throws when the name cannot be resolved. Without
        /// TypeData, the type needs a public parameterless constructor for
        /// Activator.CreateInstance. With TypeData, the XML text and the namespace attribute are
        /// passed to XmlSerialization.DeserializeString together with the type name.
        /// </summary>
        public object GetObject()
        {
            System.Type serializationType = System.Type.GetType(Type, throwOnError: true);
            object instance = null;
            if (TypeData == TypeDataConfig.NullType)
            {
                instance = Activator.CreateInstance(serializationType);
            }
            else
            {
                instance = XmlSerialization.DeserializeString(Type, GetTypeDataString(), TypeData.Namespace);
            }
            return instance;
        }

        /// <summary>
        /// Takes only the first element held by TypeData and returns its XML text, or null when
        /// that entry is null.
        /// </summary>
        protected string GetTypeDataString()
        {
            string xmlAsString = null;
            XElement xml = TypeData.Elements[0];
            if (null != xml)
            {
                xmlAsString = xml.ToString();
            }

            return xmlAsString;
        }

        #endregion
    }
}
