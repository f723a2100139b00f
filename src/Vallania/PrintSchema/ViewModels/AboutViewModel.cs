// AboutViewModel.cs - Vallania.PrintSchema.ViewModels.AboutViewModel: Print Schema About Feature View ViewModel

using Vallania.PrintConfig.Exceptions;
using Vallania.DriverProperties;
using Vallania.PrinterExtension.Serialization;
using System;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// ViewModel implementation specialized for the PrintSchema About feature.
    /// </summary>
    public class AboutViewModel : FeatureViewModelBase
    {
        /// <summary>
        /// Internal storage for the About UI Info
        /// </summary>
        private AboutStatements m_AboutUIInfo = null;
        /// <summary>
        /// Null means the model name has not been read yet; once read it is cached, and a missing
        /// property caches "" so the lookup is not repeated.
        /// </summary>
        private string m_modelName = null;
        private string m_version = null;

        /// <summary>
        /// These public static fields are the keys that ModelName and Version look up in the driver
        /// property bag.
        /// </summary>
        public static string MODELNAME_PROPSTRNAME = "ocmdata.modelName";
        public static string VERSION_PROPSTRNAME = "FileVersion";

        /// <summary>
        /// Lazy loaded property which returns the AboutStatements that the "Custom About Feature"(TM) generates.
        /// </summary>
        public virtual AboutStatements AboutUIInfo
        {
            get
            {
                // Null means not loaded yet. If the property string is null or empty, the field
                // stays null, the getter returns null, and the next get tries again.
                if (null == m_AboutUIInfo)
                {
                    try
                    {
                        // The null-conditional call gives null when there is no property bag,
                        // which skips deserialization.
                        string infoString = this.Context.PrintQueueData.DriverPropertyBag?.GetString( AboutStatements.PROPERTYNAME );
                        if (!String.IsNullOrEmpty(infoString))
                        {
                            m_AboutUIInfo = XmlSerialization.DeserializeString<AboutStatements>(
                                                infoString);
                            // Reload the default strings from the .resx file
                            foreach( AboutInfo info in m_AboutUIInfo.AboutInfos )
                            {
                                // Entries without a default text get one from the string resources
                                // by ID; .Result blocks until the async lookup finishes.
                                if (String.IsNullOrEmpty( info.Default ))
                                    info.Default = this.Context.StringResources.GetStringResourceAsync( info.StringResourceID ).Result;
                            }
                        }
                    }
                    catch (PropertyNotFoundException)
                    {
                        // A missing property caches an empty AboutStatements, so later gets return
                        // it without another lookup.
                        m_AboutUIInfo = new Vallania.DriverProperties.AboutStatements();
                    }
                    catch (System.InvalidOperationException)
                    {
                        // An InvalidOperationException thrown anywhere in the try block is handled
                        // the same way, with an empty AboutStatements.
                        m_AboutUIInfo = new Vallania.DriverProperties.AboutStatements();
                    }
                }

                return m_AboutUIInfo;
            }
        }

        public virtual string ModelName
        {
            get
            {
                if( m_modelName == null )
                {
                    try
                    {
                        // Without a property bag this gives null, so nothing is cached and the
                        // next get reads again.
                        m_modelName = this.Context.PrintQueueData.DriverPropertyBag?.GetString( MODELNAME_PROPSTRNAME );                        
                    }
                    catch( PropertyNotFoundException )
                    {
                        m_modelName = "";
                    }
                }
                return m_modelName;
            }
        }

        public virtual string Version
        {
            get
            {
                if (m_version == null)
                {
                    try
                    {
                        // Reads the FileVersion string; as with ModelName, a missing property
                        // caches "" and a missing bag leaves null.
                        m_version = this.Context.PrintQueueData.DriverPropertyBag?.GetString( VERSION_PROPSTRNAME );                        
                    }
                    catch (PropertyNotFoundException)
                    {
                        m_version = "";
                    }
                }
                return m_version;
            }
        }
    }
}
