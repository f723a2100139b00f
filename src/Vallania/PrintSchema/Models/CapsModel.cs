using System;
using System.Xml.Linq;



namespace Vallania.PrintSchema.Models
{
    /// <summary>
    /// Serves as the primary means for storing Print Schema information - including model instances.
    /// CapsModels can be constructed based upon Print Schema file elements.
    /// </summary>
    public class CapsModel : DisposableObject, ICapsModel
    {
        private string m_baseName;
        private XElement m_caps;
        private IContext m_context;
        private string m_displayName;
        private object m_displayNameObj;
        private bool m_isInitialized;
        private bool m_isValid = true;
        private ICapsModel m_parentModel;

        /// <summary>
        /// Gets the name of the Cap item (IE psk:DocumentCollate).
        /// </summary>
        public virtual string BaseName
        {
            // Would probably rather not store on this instance.  Drop this when we move to the
            // model factory approach.
            get
            {
                if (string.IsNullOrEmpty(m_baseName))
                {
                    m_baseName = Caps.GetBaseName();
                }
                return m_baseName;
            }
        }

        /// <summary>
        /// Gets the XElement underlying Caps.
        /// </summary>
        public virtual XElement Caps
        {
            get { return m_caps; }
        }

        /// <summary>
        /// Gets the constrained setting type.
        /// </summary>
        public virtual PrintSchemaConstrainedSetting ConstraintType { get; protected set; }

        /// <summary>
        /// Gets the IContext running this instance.
        /// In some cases, such as unit testing, the context will not be
        /// set.  
        /// </summary>
        public virtual IContext Context
        {
            get { return m_context; }
        }

        /// <summary>
        /// Gets the display name of the feature/option
        /// </summary>
        public virtual string DisplayName
        {
            get { return m_displayName ?? (m_displayName = m_caps.GetDisplayName() ?? m_caps.GetQName()); }
            protected set
            {
                if (m_displayName != value)
                {
                    m_displayName = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the DisplayName object loaded from ModelOverrides.xml.
        /// </summary>
        public virtual object DisplayNameObject
        {
            get
            {
                return m_displayNameObj;
            }
            set
            {
                if (m_displayNameObj != value)
                {
                    m_displayNameObj = value;
                    if (m_displayNameObj != null)
                    {
                        DisplayName = m_displayNameObj.ToString();
                    }
                    else
                    {
                        DisplayName = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets whether the model instance has been initialized.
        /// </summary>
        public virtual bool IsInitialized
        {
            get { return m_isInitialized; }
        }

        /// <summary>
        /// Gets whether the capability is valid, meaning that it has a valid name and for options, the value can be set.
        /// </summary>
        public virtual bool IsValid
        {
            get { return m_isValid; }
            set
            {
                if (m_isValid != value)
                {
                    m_isValid = value;
                }
            }
        }

        /// <summary>
        /// Gets a friendly name for the feature/option by stripping off the name
        /// space and just returning the cap's name (IE psk:DocumentCollate would
        /// simply be DocumentCollate).
        /// </summary>
        public virtual string Name
        {
            // We use the translated name since some names are not English text, and may be enclosed in curly braces.
            get { return Caps.GetTranslatedQName(); }
        }

        /// <summary>
        /// Gets the parent of this CapsModel.
        /// </summary>
        public virtual ICapsModel Parent
        {
            get { return m_parentModel; }
            protected set { m_parentModel = value; }
        }  

        /// <summary>
        /// Gets the qualified name (IE psk:DocumentCollate).
        /// </summary>
        public virtual string QualifiedName
        {
            get { return Caps.GetQName(); }
        }


        /// <summary>
        /// Determines whether this instance of CapsModel and a specified object, which must also be a CapsModel object,
        /// have the same value.
        /// </summary>
        /// <param name="obj">The CapsModel to compare to this instance.</param>
        /// <returns>true if capsModel object and this instance are the same type and represent the same value; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var cm = obj as CapsModel;
            if (cm != null)
            {
                return cm.DisplayName == DisplayName && ReferenceEquals(Caps, cm.Caps);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Determines the constraint type of a caps element.
        /// </summary>
        /// <returns>A constraint type.</returns>
        public PrintSchemaConstrainedSetting GetConstrainedSetting()
        {
            var result = PrintSchemaConstrainedSetting.Unknown;
            if (Caps.HasAttributes)
            {
                var constrainedAttribute = Caps.Attribute("constrained");
                if (constrainedAttribute != null)
                {
                    try
                    {
                        result = (PrintSchemaConstrainedSetting)Enum.Parse(typeof(PrintSchemaConstrainedSetting),
                                                                           constrainedAttribute.Value.Replace("psk:", ""));
                    }
                    catch
                    {
                        result = PrintSchemaConstrainedSetting.Unknown;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Serves as the default hash function.
        /// </summary>
        /// <returns>A hash code for the current CapsModel.</returns>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Caps);
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        /// <remarks>
        /// This method can be optionally called on derived classes after the instance is created as it is called from within the constructor,
        /// which is optional to use (as opposed to using a factory).
        /// </remarks>
        public void Initialize(XElement capsElement)
        {
            Initialize(capsElement, null, null);
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        /// <remarks>
        /// This method can be optionally called on derived classes after the instance is created as it is called from within the constructor,
        /// which is optional to use (as opposed to using a factory).
        /// </remarks>
        public void Initialize(XElement capsElement, ICapsModel parent)
        {
            Initialize(capsElement, parent, null);
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        /// <remarks>
        /// This method is called from within the constructor, which is optional to use (as opposed to using a factory).
        /// </remarks>
        public void Initialize(XElement capsElement, ICapsModel parent, IContext context)
        {
            if (capsElement == null)
            {
                throw new ArgumentNullException("capsElement can't be null");
            }

            m_caps = capsElement;
            m_parentModel = parent;
            m_context = context;
            ConstraintType = GetConstrainedSetting();
            InitializeSettings();
            m_isInitialized = true;
        }

        /// <summary>
        /// Returns the CapsModel's display name.
        /// </summary>
        /// <returns>The display name of the CapsModel.</returns>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// DisposeResources. Can be overriden by derived classes to provide their own resource disposal,
        /// and call base.DisposeResources(disposing) to allow this base class to properly dispose resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void DisposeResources(bool disposing)
        {
            m_baseName = null;
            m_caps = null;
            m_context = null;
            m_displayName = null;
            m_displayNameObj = null;
            m_isInitialized = false;
            m_isValid = false;
            m_parentModel = null;
        }

        /// <summary>
        /// Optionally initialize additional properties (can be called by the Initialize method of inheritors).
        /// </summary>
        protected virtual void InitializeSettings()
        {
        }
    }
}
