using Vallania.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Vallania.Xml;

namespace Vallania.DriverProperties
{
    #region OverrideConfig
    /// <summary>
    /// Class that contains information and behavior of an Override 
    /// </summary>
    [XmlRoot("Override")]
    public class OverrideConfig : GenericConfig, Vallania.Overrides.IOverride
    {
        #region Properties

        /// <summary>
        /// The type information for the DisplayName
        /// </summary>
        [XmlElement("DisplayName")]
        public OverrideObjectConfig DisplayNameOverride
        {
            get;
            set;
        }

        /// <summary>
        /// A property implementing the <c>Vallania.Overrides.Override.DisplayNameOverride</c> property.
        /// </summary>
        Overrides.IOverrideObject Overrides.IOverride.DisplayNameOverride
        {
            get
            {
                return this.DisplayNameOverride;
            }
        }

        /// <summary>
        /// The pseudo xPath to the element representing where the override should be applied
        /// </summary>
        [XmlElement("ElementPath")]
        public string ElementPath
        {
            get;
            set;
        }

        /// <summary>
        /// The type information for the HelpText
        /// </summary>
        [XmlElement("Help")]
        public OverrideObjectConfig HelpOverride
        {
            get;
            set;
        }

        /// <summary>
        /// A property implementing the <c>Vallania.Overrides.Override.HelpOverride</c> property.
        /// </summary>
        Overrides.IOverrideObject Overrides.IOverride.HelpOverride
        {
            get
            {
                return this.HelpOverride;
            }
        }

        #endregion

        #region Methods

        #region IOverride Members

        /// <summary>
        /// A method to initialize any place holders that are variable based on the context.  This can be line net or port id etc
        /// </summary>
        /// <param name="context"></param>
        public void Initialize(IContext context)
        {
            // Initialize DisplayName object if set
            if (this.DisplayNameOverride != null)
            {
                this.DisplayNameOverride.Initialize(context);
            }
            
            // Initialize HelpText object if set
            if (this.HelpOverride != null)
            {
                this.HelpOverride.Initialize(context);
            }
        }

        #endregion

        #endregion

        #region Inner Class

        /// <summary>
        /// Class that contains information and behaviour for an Override Help
        /// </summary>
        public class OverrideObjectConfig : TypeConfig, Vallania.Overrides.IOverrideObject
        {
            #region Fields

            /// <summary>
            /// Object to store all the data regarding the override help
            /// </summary>
            object m_obj;

            /// <summary>
            /// Context set during the initialization
            /// </summary>
            IContext m_context;

            #endregion

            #region Properties

            /// <summary>
            /// The object representing the value for help
            /// </summary>
            [XmlIgnore]
            public object Object
            {
                get
                {
                    // Check if object has not yet being set
                    if (this.m_obj == null)
                    {
                        // Check if there is a type specified
                        if (!string.IsNullOrEmpty(this.Type))
                        {
                            var context = GetObject() as Overrides.IOverrideContext;
                            
                            // Check if there is an IOverrideElement context attached
                            if (context != null)
                            {
                                // Initialize it after we check for nulls
                                // This will replace all the place holders within the Override Element
                                context.Initialize(this.m_context);
                            }

                            // Assign the typed object
                            this.m_obj = context;
                        }
                        // Assume it is a plain text
                        else
                        {
                            if ((this.m_obj = this.InnerText) != null)
                            {
                                //Trim the result when it is not null
                                this.m_obj = this.InnerText.Trim();
                            }
                        }
                    }

                    return this.m_obj;
                }
            }
            #endregion

            #region Methods

            /// <summary>
            /// Initialize method required by IOverrideContext interface
            /// Sets the initialization context for later use when initializing Object.
            /// </summary>
            /// <param name="context">Initialization context.</param>
            public void Initialize(IContext context)
            {
                // Save the context for later use
                this.m_context = context;
            }
            #endregion
        }
        #endregion
    }
    #endregion

    #region OverridesConfig
    /// <summary>
    /// Class that retirieves the serialized Override Element list from DriverProperties
    /// <![CDATA[
    /// <OverridesConfig>
    ///     <Overrides>
    ///         <Override typeName="OverrideElement">
    ///             <!--
    ///             This is an override element that is defined within a driver assembly, the namespace for this is the one where we
    ///             will look for this type.  If the object we find is not of the right type (i.e. ISOverrideElement) it will
    ///             be ignored.
    ///             -->
    ///             <DisplayName typeName="OverrideObjectData">
    ///                 <RawStringValue>Let's override it now</RawStringValue>
    ///                 <ResourceID>LI.lblTrays</ResourceID>
    ///             </DisplayName>
    ///             <Help typeName="OverrideObjectData">
    ///                 <RawStringValue>Help text this is an overridden orientation element</RawStringValue>
    ///                 <ResourceID>LI.lblTrays</ResourceID>
    ///              </Help>
    ///         </Override>
    ///     </Overrides>
    /// </OverridesConfig> 
    /// ]]> 
    /// </summary>
    [XmlRoot("OverridesConfig")]
    [XmlInclude(typeof(OverrideConfig))]
    public class OverridesConfig : GenericConfig, Vallania.Overrides.IOverrides
    {
        #region Properties and Fields

        public static string PROPERTYNAME = "Overrides";

        static OverridesConfig DRIVERINSTANCE = null;

        /// <summary>
        /// Context set during the initialization
        /// </summary>
        IContext m_context;

        /// <summary>
        /// Gets the list of overrides loaded from the XML
        /// </summary>
        [XmlArray("Overrides")]
        [XmlArrayItem("Override")]
        public List<OverrideConfig> Overrides
        {
            get
            {
                return this.m_overrides ?? (this.m_overrides = new List<OverrideConfig>());
            }
        }
        List<OverrideConfig> m_overrides;

        /// <summary>
        /// A property wrapper around <c>Vallania.Overrides.Overrides.Override[string]</c> list
        /// </summary>
        [XmlIgnore]
        public Vallania.Overrides.IOverride this[string xpath]
        {
            get
            {
                return (from v in this.Overrides where v.ElementPath.IsMatch(xpath) select v).SingleOrDefault();
            }
        }

        #endregion

        #region OverrideConfig Members

        /// <summary>
        /// An interface implemetation for <c>Overrides</c> providing an <c>IList</c> of <c>IOverrideElement</c> 
        /// </summary>
        System.Collections.Generic.IList<Vallania.Overrides.IOverride> Vallania.Overrides.IOverrides.Overrides
        {
            get
            {
                return (from o in this.Overrides select (Vallania.Overrides.IOverride)o).Select(i => { i.Initialize(m_context); return i; }).ToList();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the overrides
        /// </summary>
        /// <param name="context"></param>
        public void Initialize(IContext context)
        {
            this.m_context = context;

            foreach (OverrideConfig ovr in this.Overrides)
            {
                ovr.Initialize(context);
            }
        }

        /// <summary>
        /// Fetches the overrides from Context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static OverridesConfig Fetch(IContext context)
        {
            if (DRIVERINSTANCE == null)
            {
                // Fetch from driver property bag  
                if ((DRIVERINSTANCE = DriverProperties.Fetch<OverridesConfig>(context, PROPERTYNAME)) == null)
                {
                    DRIVERINSTANCE = new OverridesConfig();
                }
            }

            return DRIVERINSTANCE;
        }
        #endregion
    }
    #endregion
}
