using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;


namespace Vallania.PrintSchema.Models
{
    /// <summary>
    /// Represents a psk:Feature by containing Options.
    /// </summary>
    public class FeatureModel : CapsTicketModel, IFeatureModel
    {
        public event EventHandler TicketChanged;
        private IStringIndexedList<IOptionModel> m_options;
        private IStringIndexedList<IFeatureModel> m_subFeatures;

        /// <summary>
        /// Returns the options in the current property element
        /// </summary>
        public IStringIndexedList<IOptionModel> Options
        {
            get
            {
                if (m_options == null)
                {
                    PopulateOptions();
                }
                return m_options;
            }
            protected set
            {
                m_options = value;
            }
        }

        /// <summary>
        /// Gets the parent feature of this OptionModel.
        /// </summary>
        public IFeatureModel Parent
        {
            get { return (IFeatureModel) base.Parent; }
        }

        /// <summary>
        /// Convenient method that uses LINQ to find the first option that has the exact specified value.
        /// </summary>
        /// <remarks>
        /// Returns null if no option exists or no option fits the specified predicate.
        /// </remarks>
        public virtual IOptionModel SelectedOption
        {
            get
            {
                IOptionModel result = null;

                if (UserTicket != null)
                {
                    // Get the option (only one exists) from the selected option (blindly take the first)
                    XElement cur;
                    if ((cur = UserTicket.GetOption()) != null)
                    {
                        // Check if we have a match.
                        var matches = Options
                                        .Where(o => o.Caps.Compare(cur, CapsTicketOptionComparer.GetInstance()) == 0)
                                        .ToList();
                        result = (matches.Count == 0) ? null : matches[0];
                    }
                }
                return result;
            }
            set
            {
                var model = value;

                if ( !ReferenceEquals( SelectedOption, model ) )
                {
                    if ( model == null )
                    {
                        if ( !IsAtRoot )
                        {
                            RemoveFromTicket( );
                        }
                    }
                    else
                    {
                        AddToTicket( );
                        model.AddToTicket();
                    }

                    OnTicketChanged();
                }
            }
        }

        /// <summary>
        /// Returns the sub features in the current property element
        /// </summary>
        public IStringIndexedList<IFeatureModel> SubFeatures
        {
            get
            {
                if (m_subFeatures == null)
                {
                    PopulateSubFeatures();
                }
                return m_subFeatures;
            }
            protected set
            {
                m_subFeatures = value;
            }
        }

        /// <summary>
        /// Adds the this feature's associated element in the user print ticket (to be populated by the client).
        /// It also checks if the parent's ticket exists, and conditionally adds the feature's ticket and parent
        /// ticket if needed.
        /// </summary>
        public override void AddToTicket()
        {
            if (UserTicket != null)
            {
                return;
            }

            XElement pt;
            if (IsAtRoot)
            {
                pt = Context.PrintQueueData.UserTicket;
            }
            else
            {
                Parent.AddToTicket();
                pt = Parent.UserTicket;
            }

            UserTicket = new XElement(Caps.Name);
            UserTicket.Add(Caps.Attributes().ToArray());
            pt.Add(UserTicket);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The feature to compare to this instance.</param>
        /// <returns>true if <paramref name="other"/> is equal to this instance; otherwise, false.</returns>
        public bool Equals(IFeatureModel other)
        {
            var result = false;
            // Check whether the feature is being compared to itself.
            if (other != null)
            {
                result = other.QualifiedName == this.QualifiedName;
            }

            return result;
        }

        /// <summary>
        /// Gets the the associated user print ticket element.
        /// 
        /// Provided for the conflict resolver to aid it when determining how to conflict with other features/options.
        /// </summary>
        /// <remarks>
        /// The user print ticket is the XML element in the print ticket (an XmlElem) that correponds to the
        /// output-device-visible features of this CapsModel (e.g. ser9:PageOrientation) as compared to not.
        /// 
        /// For example, if the print schema file has psk:PageOrientation, then the XML print ticket
        /// element that corresponds to ser9:PageOrientation is returned.
        /// </remarks>
        /// <param name="adding">Whether to add the User Ticket and its PT parent.</param>
        /// <returns>The user print ticket that corresponds to this CapsModel.</returns>
        public virtual XElement GetUserTicketOption(bool adding)
        {
            if (adding && UserTicket == null)
            {
                this.AddToTicket();
            }

            return UserTicket.GetOption();
        }

        /// <summary>
        /// Removes the this feature's associated element from the user print ticket,
        /// that is populated by the client.
        /// </summary>
        public override void RemoveFromTicket()
        {
            if (UserTicket != null)
            {
                UserTicket.Remove();
                UserTicket = null;
            }
        }

        /// <summary>
        /// Disposes the options and sub-features of this instance, after calling
        /// base.Dispose(disposing) to allow the base class to properly dispose resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                if (m_options != null)
                {
                    foreach (IOptionModel option in m_options)
                    {
                        option.Dispose();
                    }
                    m_options.Clear();
                }

                if (m_subFeatures != null)
                {
                    foreach (IFeatureModel subFeature in m_subFeatures)
                    {
                        subFeature.Dispose();
                    }
                    m_subFeatures.Clear();
                }   
            }
            m_options = null;
            m_subFeatures = null;
        }

        /// <summary>
        /// Gets the child options for this model by combining the Caps-Print Ticket entries
        /// addressing name conflicts.
        /// </summary>
        protected virtual IList<XElement[]> GetCapsPTPairs()
        {
            // Create a pair tuple (name,value) into a name-value list as a list of the current feature/options
            var ptOptions = (UserTicket == null) ? null : UserTicket.GetOptions().ToList();
            return Caps.GetOptions()
                        .Select(v => new[] { v, (ptOptions == null) ? null : 
                            ptOptions.Where(u => u.GetTranslatedQName() == v.GetTranslatedQName()).SingleOrDefault()})
                        .ToList();
        }

        /// <summary>
        /// Gets the sub-features of this instance.  Addresses anomalies where sub-features can be
        /// anywhere in the print schema instead of explicitly the sub-features of the cap, by addressing
        /// cases for where the prefix is included in the format of the name of the sub-feature on the cap's
        /// associated element (e.g. lorriria:NUp.RepeateMode) as well as where the cap element contains an underscore
        /// for sub-features that have the prefixes (e.g. xcn_psk:PageMediaSizeMediaColor for
        /// psk:PageMediaSize.PageMediaColor)
        /// </summary>
        protected virtual IEnumerable<XElement> GetCapsSubFeatures()
        {
            // First, get features that have no prefix in their names
            var result = Caps.GetFeatures().ToList();

            // Second, get features that have the prefix(e.g. lorriria:NUp.RepeateMode for psk:NUp), by checking for a period in name
            // and for having the name be delimited once by the period - otherwise it is psk:NUp.MediaType.MediaSource
            if (Caps != null)
            {
                var prefixedSubFeatures = Caps.GetRootElement()
                                            .GetFeaturesWithPartName(Caps.GetName())
                                            .Where(v=> 
                                            {
                                                var vName = v.GetName();
                                                var prefix = Caps.GetName() + ".";
                                                if ( vName.StartsWith( prefix ) )
                                                {
                                                    var vPostName = vName.Replace( prefix, "" );
                                                    return (!string.IsNullOrEmpty( vPostName ) && !vPostName.Contains( "." ) );
                                                }
                                                return false;
                                            } )
                                            .ToList();

                // Third, take those found &c combine into same list, since they are only sub-features if they match the criteria common
                // to the print schema.
                if (prefixedSubFeatures != null && prefixedSubFeatures.Count > 0)
                {
                    foreach (var cf in prefixedSubFeatures)
                    {
                        result.Add(cf);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Gets the caps sub-feature's corresponding element from the print ticket using queries
        /// for anomalies for the caps-sub-feature.
        /// </summary>
        protected virtual XElement GetSubFeatureTicket(XElement subFeature)
        {
            XElement result = null;
            if (UserTicket != null)
            {
                // If contains name is contained for sub-features with nims prefixes (e.g. nims_lorriria:EconomyMode, nims_pskt:DeskewMode)
                if (subFeature.GetQName().Contains(".") || subFeature.GetQName().Contains("_"))
                {
                    result = UserTicket.GetRootElement().GetFeature(subFeature.GetQName());
                }
                else
                {
                    result = UserTicket.GetFeature(subFeature.GetQName());
                }
            }
            return result;
        }

        /// <summary>
        /// In the event that the user print ticket (which was populated by the client) has changed, this method is called.
        /// </summary>
        protected virtual void OnTicketChanged()
        {
            var tc = TicketChanged;
            if ( tc != null )
            {
                tc( this, new EventArgs() );
            }
        }

        /// <summary>
        /// Populates the associated Options.
        /// </summary>
        protected virtual void PopulateOptions()
        {
            // Create an option model for every entry in the option/pt pair tuple list
            var capsPtPairs = GetCapsPTPairs();
            Options = new NamedItemList<IOptionModel>(capsPtPairs.Select(v =>
                          {
                              var option = Context.PrintQueueData.ModelFactory.BuildOptionModel(v[0], v[1], this, Context);
                              option.Initialize(v[0], v[1], this, Context);
                              return option;
                          }));
        }

        /// <summary>
        /// Populates the associated Sub Features.
        /// </summary>
        protected virtual void PopulateSubFeatures()
        {
            // Create a feature model for every sub-feature with its print ticket element
            SubFeatures = new NamedItemList<IFeatureModel>(GetCapsSubFeatures().Select(v =>
                          {
                              var pt = GetSubFeatureTicket(v);
                              return Context.PrintQueueData.ModelFactory.BuildFeatureModel(v, pt, this, Context);
                          }));
        }
    }
}
