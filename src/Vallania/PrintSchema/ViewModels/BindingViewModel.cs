/*
 * Presents binding-edge selection as proxies over a parent feature's options, plus a binding-shift
 * value edited as text in the display unit and stored in microns. The parent's selection is
 * mirrored through ParentPropertyChangedHandler. The IgnoreBaseViewChanges flag turns that
 * mirroring off while this class writes a selection itself. Duplex and orientation features are
 * looked up only when the queue data raises TableBuildCompleted; after that, an orientation change
 * resets edge selections and rebuilds the two-way conflicts between bind edges and duplex edges.
 * In landscape the shown edge is a rotation of the parent's edge, and Commit rotates it back
 * before calling the base commit.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Vallania.Commands;
using Vallania.Conflicts;

namespace Vallania.PrintSchema.ViewModels
{
    public class BindingViewModel : FeatureViewModelBase
    {
        private string m_unit = "inches";
        protected bool m_ConverterChecked;
        private IIntegerParameterViewModel m_bindingShiftParam;
        private IIntegerParameterViewModel m_signaturePagesParam;
        private bool m_isBindingShiftValid;
        private bool m_isSigValid;
        /// <summary>
        /// While true, ParentPropertyChangedHandler ignores the parent's SelectedOption
        /// notifications, so writes made by this class are not echoed back into its own selection.
        /// </summary>
        private bool m_ignoreBaseViewChanges;
        private IFeatureViewModel m_Duplex;
        /// <summary>
        /// Defaults to true, so choosing a booklet option switches duplex to short edge unless a
        /// caller clears this flag.
        /// </summary>
        private bool m_IsDuplexOptionReset = true;
        private IFeatureViewModel m_Orientation;
        /// <summary>
        /// Gutter value in microns saved before editing; CancelShiftCommand writes it back.
        /// </summary>
        private int m_bindingShiftParamValue;
        private IOptionViewModel m_prevOption;
        private ICommand m_cancelShiftCmd;
        /// <summary>
        /// The two queue-data handlers are kept in fields so that InitializeSettings and
        /// DisposeResources can remove the exact delegate instances; an anonymous delegate that is
        /// not stored could not be removed.
        /// </summary>
        private PropertyChangedEventHandler m_queueDataChanged;
        private EventHandler m_tableBuildCompleted;

        #region Properties

        /// <summary>
        /// Looked up on first read and cached. If the queue data has no integer parameter under
        /// that name, the lookup gives null and is tried again on every read.
        /// </summary>
        public IIntegerParameterViewModel BindingShiftParam
        {
            get { return m_bindingShiftParam ?? (m_bindingShiftParam = GetParam(Constants.Parameters.PSK.DocumentBindingGutter)); }
        }

        public virtual ICommand CancelShiftCommand
        {
            get
            {
                // Built once and cached. When run, it restores the gutter value and selection
                // saved in PrevValue and PrevSelectedOption, then calls CloseWindowAction if one
                // is set. Callers must fill both properties before editing starts, or the restore
                // writes their defaults, 0 and null.
                return m_cancelShiftCmd ?? (m_cancelShiftCmd = new RelayCommand<object>(delegate(object o)
                                                                                        {
                                                                                            BindingShiftParam.Value = PrevValue;
                                                                                            SelectedOption = PrevSelectedOption;
                                                                                            var action = CloseWindowAction;
                                                                                            if(action != null) action();
                                                                                        }));
            }
        }

        public virtual Action CloseWindowAction { get; set; }

        /// <summary>
        /// property onlt used for initialized checked radio button
        /// </summary>
        public virtual bool ConverterChecked
        {
            set
            {
               // Stored in the shared queue data as well as the field; Unit reads the queue's
               // copy, not m_ConverterChecked.
               Context.PrintQueueData.ConverterChecked = m_ConverterChecked = value;
            }
        }

        /// <summary>
        /// Taken from the parent feature, so this proxy shows under the parent's name.
        /// </summary>
        public override string DisplayName { get { return Parent.DisplayName; } }

        public override string HelpText
        {
            get
            {
                if (Parent != null)
                    return Parent.HelpText;

                return base.HelpText;
            }
        }

        public bool IgnoreBaseViewChanges
        {
            get { return m_ignoreBaseViewChanges; }
            set { m_ignoreBaseViewChanges = value; }
        }

        public bool IsBindingShiftValid
        {
            get { return m_isBindingShiftValid; }
            set
            {
                // Raises the change notification only when the value differs, because
                // SelectedOption assigns this on every selection.
                if (m_isBindingShiftValid != value)
                {
                    m_isBindingShiftValid = value;
                    OnPropertyChanged("IsBindingShiftValid");
                }
            }
        }

        public bool IsDuplexOptionReset
        {
            get { return m_IsDuplexOptionReset; }
            set { m_IsDuplexOptionReset = value; }
        }

        public bool IsSignaturePagesValid
        {
            get { return m_isSigValid; }
            set
            {
                if (value != m_isSigValid)
                {
                    m_isSigValid = value;
                    OnPropertyChanged("IsSignaturePagesValid");
                }
            }
        }


        public IOptionViewModel PrevSelectedOption
        {
            get { return m_prevOption; }
            set { m_prevOption = value; }
        }

        public int PrevValue
        {
            get { return m_bindingShiftParamValue; }
            set { m_bindingShiftParamValue = value; }
        }

        public override IOptionViewModel SelectedOption
        {
            get { return base.SelectedOption; }
            set
            {
                // The flag is raised around the base assignment so that a parent SelectedOption
                // notification during it is not mirrored back. Shift is valid for every option
                // except None. Signature pages are valid only for the two booklet options.
                // Example: choosing psk:Booklet makes both flags true.
                IgnoreBaseViewChanges = true;
                base.SelectedOption = value;

                /// set the validity of the binding shift parameter
                IsBindingShiftValid = value != Options["psk:None"];

                /// set the validity of the signature pages
                IsSignaturePagesValid = (value == Options["psk:Booklet"] ||
                                        value == Options["lorriria:JapaneseBooklet"]);
                IgnoreBaseViewChanges = false;

                // Raised on every assignment, even when neither validity flag changed.
                OnPropertyChanged("IsBookletTargetEnabled");

                // m_Duplex stays null until TableBuildCompleted, so selections made earlier, such
                // as the one in InitializeSettings, leave duplex alone.
                if (m_Duplex != null && IsSignaturePagesValid && IsDuplexOptionReset)
                    m_Duplex.SelectedOption = m_Duplex.Options["psk:TwoSidedShortEdge"];
            }
        }

        public virtual double ShiftStepValue { get; set; }

        public virtual string ShiftValue
        {
            // The stored micron value is converted into the queue's InchMMUnit and formatted as
            // text for display.
            get { return Utils.ConvertFromMicrons(BindingShiftParam.Value, Context.PrintQueueData.InchMMUnit).ToString(); }
            set
            {
                try
                {
                    // Text that fails to parse or convert throws and is caught below, leaving the
                    // parameter unchanged. A change is written and announced only when the micron
                    // value really differs.
                    int newParamValue = Utils.ConvertToMicrons(Convert.ToDouble(value), Context.PrintQueueData.InchMMUnit);
                    if (newParamValue != BindingShiftParam.Value)
                    {
                        BindingShiftParam.Value = newParamValue;
                        OnPropertyChanged("ShiftValue");
                    }
                }
                catch (Exception exc)
                {
                    // do nothing
                }
            }
        }

        public IIntegerParameterViewModel SignaturePagesParam
        {
            get { return m_signaturePagesParam ?? (m_signaturePagesParam = GetParam(Constants.Parameters.LORRIRIA.DocumentBookletSignaturePages)); }
        }

        public virtual string Unit
        {
            get
            {
                // The label follows the queue's ConverterChecked flag: true gives the IDS_MM
                // resource and any other value gives IDS_INCHES. The resource is fetched
                // synchronously by blocking on Result.
                if (Context.PrintQueueData.ConverterChecked == true)
                    return Context.StringResources.GetStringResourceAsync("IDS_MM").Result;
                return Context.StringResources.GetStringResourceAsync("IDS_INCHES").Result;
            }
        }

        #endregion

        #region Methods

        public virtual void IncrementValue()
        {
            // Works through the display string: parse ShiftValue, add one step, clamp with
            // AdjustVal, then assign it back, which converts to microns. Example: 1.0 plus step
            // 0.25 gives 1.25; if the maximum converts to 1.2, the result is clamped to 1.2.
            double unitVal = Convert.ToDouble(ShiftValue);
            unitVal += ShiftStepValue;
            ShiftValue = AdjustVal(unitVal).ToString();
        }

        public virtual void DecrementValue()
        {
            // Same round trip as IncrementValue, subtracting one step and clamping at the
            // converted minimum.
            double unitVal = Convert.ToDouble(ShiftValue);
            unitVal -= ShiftStepValue;
            ShiftValue = AdjustVal(unitVal).ToString();
        }

        public override bool Commit(bool committing)
        {
            // In landscape the shown edge is rotated (see UpdateBindingForLandscape), so the
            // parent gets the inverse rotation: Left becomes Bottom, Right becomes Top, Top
            // becomes Left, Bottom becomes Right. Any other option leaves Parent untouched. The
            // flag stops the parent's change from being mirrored back into this selection.
            if (IsPageInLandscape())
            {
                IgnoreBaseViewChanges = true;
                switch (SelectedOption.Name)
                {
                    case "psk:BindLeft":
                        Parent.SelectedOption = Parent.Options["psk:BindBottom"];
                        break;
                    case "psk:BindRight":
                        Parent.SelectedOption = Parent.Options["psk:BindTop"];
                        break;
                    case "psk:BindTop":
                        Parent.SelectedOption = Parent.Options["psk:BindLeft"];
                        break;
                    case "psk:BindBottom":
                        Parent.SelectedOption = Parent.Options["psk:BindRight"];
                        break;
                }
                IgnoreBaseViewChanges = false;
            }
            return base.Commit(committing);
        }

        protected override void DisposeResources(bool disposing)
        {
            // Removes the stored delegate instances, so the queue handlers attached last in
            // InitializeSettings are the ones removed.
            if (Parent != null)
                Parent.PropertyChanged -= ParentPropertyChangedHandler;
            if (Context != null)
            {
                Context.PrintQueueData.PropertyChanged -= m_queueDataChanged;
                Context.PrintQueueData.TableBuildCompleted -= m_tableBuildCompleted;
            }
            base.DisposeResources(disposing);
        }

        /// Internally called in order to abstract away the functionality of initializing settings
        /// for the view models. This should be able to be called at runtime on-the-fly.
        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            /// set the default option
            DefaultOption = Options["psk:None"];

            /// now that we've got a default option, see if we can find our selected option. If our model has
            /// the same option name the set our selected option.
            if (Parent == null || 
                Parent.SelectedOption == null ||
                Parent.SelectedOption.Model == null)
                throw new ArgumentNullException("Expected to find a selected option model, but did not");

            // The matching proxy is found by the name of the parent's selected model.
            SelectedOption = Options[Parent.SelectedOption.Model.Name];
            
            /// bind to selection changes on duplex, once
            Parent.PropertyChanged -= ParentPropertyChangedHandler;
            Parent.PropertyChanged += ParentPropertyChangedHandler;

            /// discard any models we have used to this point- we build up our Parent's
            /// list of options and then build ourselves from that list of options.
            Model = null;

            // Same remove-then-add pattern; the new delegates are stored so the next call or
            // DisposeResources can remove them.
            Context.PrintQueueData.PropertyChanged -= m_queueDataChanged;
            Context.PrintQueueData.TableBuildCompleted -= m_tableBuildCompleted;
            Context.PrintQueueData.PropertyChanged += m_queueDataChanged = delegate(object o, PropertyChangedEventArgs e)
            {
                // Only ConverterChecked matters here, because both the shown shift number and the
                // unit label depend on it.
                if (e.PropertyName.Equals("ConverterChecked"))
                {
                    OnPropertyChanged("ShiftValue");
                    OnPropertyChanged("Unit");
                }
            };

            // Duplex and orientation are looked up here, once the queue data has built its feature
            // table. Until this runs, m_Duplex and m_Orientation are null, so UpdateConflicts and
            // the duplex reset in SelectedOption do nothing.
            Context.PrintQueueData.TableBuildCompleted += m_tableBuildCompleted = delegate
                                                            {
                // Duplex
                m_Duplex = Context.PrintQueueData.Features["psk:JobDuplexAllDocumentsContiguously"];

                // Orientation
                m_Orientation = Context.PrintQueueData.Features["psk:PageOrientation"];

                // The landscape remap runs first so that the conflicts rebuilt below are
                // registered against the rotated selection.
                UpdateBindingForLandscape();

                /// watch for changes in the Orientation feature
                UpdateWithOrientationChange();

                /// we must update our conflicts against various selections before we register
                /// with our duplex conflicts
                UpdateConflicts();

                // set conflicts to the supported and default duplex option since post
                // conflicts do not get re-raised
                if (m_Duplex != null)
                {
                    IOptionViewModel duplexShortEdge = m_Duplex.Options["psk:TwoSidedShortEdge"];
                    IOptionViewModel duplexLongEdge = m_Duplex.Options["psk:TwoSidedLongEdge"];

                    // When neither two-sided option is valid, each booklet option present gets a
                    // conflict raised against short edge. The null-conditional skips booklet
                    // options missing from the list.
                    if (duplexShortEdge != null && !duplexShortEdge.IsValid && duplexLongEdge != null && !duplexLongEdge.IsValid)
                    {
                        Options["psk:Booklet"]?.NotifyConflict(duplexShortEdge, ConflictReason.Raise);

                        Options["lorriria:JapaneseBooklet"]?.NotifyConflict(duplexShortEdge, ConflictReason.Raise);
                    }
                }
            };
        }

        protected override void InitializeConflicts()
        {
            // Every parent option except the two booklet ones gets a one-way conflict with the
            // BookletTargetMediaSize sub-feature, if that sub-feature exists. The booklet options
            // are left free of it.
            foreach (IOptionViewModel option in Parent.Options)
            {
                if (!(option.Name.Equals("psk:Booklet") || option.Name.Equals("lorriria:JapaneseBooklet")))
                {
                    if (Parent.SubFeatures["lorriria:BookletTargetMediaSize"] != null)
                        option.AddOneWayConflict(new Conflict(Parent.SubFeatures["lorriria:BookletTargetMediaSize"], PrintSchemaConstrainedSetting.PrintTicket));
                }
            }
            base.InitializeConflicts();
        }

        protected override void PopulateOptions()
        {
            // The list is rebuilt from scratch, then one proxy is added per parent option in the
            // parent's order. Selection and conflicts in this class act on these proxies.
            Options = BuildOptionList();

            foreach (IOptionViewModel option in Parent.Options)
                Options.Add(new OptionProxyViewModel(this, option));
        }

        protected void UpdateBindingForLandscape()
        {
            // The shown edge is the parent's edge rotated: Left becomes Top, Right becomes Bottom,
            // Top becomes Right, Bottom becomes Left. This is the inverse of Commit's mapping.
            // Example: parent BindRight is shown as BindBottom, and Commit maps BindBottom back to
            // BindRight.
            if (IsPageInLandscape())
            {
                string name = SelectedOption.Name;
                if (name == "psk:BindLeft")
                    SelectedOption = Options["psk:BindTop"];
                else if (name == "psk:BindRight")
                    SelectedOption = Options["psk:BindBottom"];
                else if (name == "psk:BindTop")
                    SelectedOption = Options["psk:BindRight"];
                else if (name == "psk:BindBottom")
                    SelectedOption = Options["psk:BindLeft"];
            }
        }

        /// <summary>
        /// Updates conflicts for booklet creation depending upon the orientation 
        /// </summary>
        protected virtual void UpdateConflicts()
        {
            // Does nothing until duplex is resolved and both selections exist. The selected
            // options are unregistered first and registered again at the end, so they pick up the
            // conflict set built in between.
            if (m_Duplex != null && m_Duplex.SelectedOption != null &&
                SelectedOption != null)
            {
                SelectedOption.UnregisterConflicts();
                m_Duplex.SelectedOption.UnregisterConflicts();

                // An unresolved orientation counts as portrait. In portrait, Top and Bottom
                // conflict with long-edge duplex, and Left and Right conflict with short edge. The
                // opposite pairings are removed first, in both directions, so each edge keeps only
                // one pairing.
                if (m_Orientation == null ||
                    m_Orientation.Options["psk:Portrait"].IsSelected)
                {
                    Options["psk:BindTop"]?.RemoveConflict(Options["psk:BindTop"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedShortEdge"])).FirstOrDefault());
                    Options["psk:BindBottom"]?.RemoveConflict(Options["psk:BindBottom"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedShortEdge"])).FirstOrDefault());
                    Options["psk:BindLeft"]?.RemoveConflict(Options["psk:BindLeft"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedLongEdge"])).FirstOrDefault());
                    Options["psk:BindRight"]?.RemoveConflict(Options["psk:BindRight"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedLongEdge"])).FirstOrDefault());

                    m_Duplex.Options["psk:TwoSidedShortEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedShortEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindTop"])).FirstOrDefault());
                    m_Duplex.Options["psk:TwoSidedShortEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedShortEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindBottom"])).FirstOrDefault());
                    m_Duplex.Options["psk:TwoSidedLongEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedLongEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindLeft"])).FirstOrDefault());
                    m_Duplex.Options["psk:TwoSidedLongEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedLongEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindRight"])).FirstOrDefault());

                    Options["psk:BindTop"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedLongEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    Options["psk:BindBottom"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedLongEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    Options["psk:BindLeft"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedShortEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    Options["psk:BindRight"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedShortEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                }
                else
                {
                    // Any orientation other than portrait swaps the pairing: Top and Bottom
                    // conflict with short edge, Left and Right with long edge. The portrait
                    // pairings are removed first.
                    Options["psk:BindTop"]?.RemoveConflict(Options["psk:BindTop"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedLongEdge"])).FirstOrDefault());
                    Options["psk:BindBottom"]?.RemoveConflict(Options["psk:BindBottom"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedLongEdge"])).FirstOrDefault());
                    Options["psk:BindLeft"]?.RemoveConflict(Options["psk:BindLeft"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedShortEdge"])).FirstOrDefault());
                    Options["psk:BindRight"]?.RemoveConflict(Options["psk:BindRight"].Conflicts.Where(x => (x.Target == m_Duplex.Options["psk:TwoSidedShortEdge"])).FirstOrDefault());

                    m_Duplex.Options["psk:TwoSidedLongEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedLongEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindTop"])).FirstOrDefault());
                    m_Duplex.Options["psk:TwoSidedLongEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedLongEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindBottom"])).FirstOrDefault());
                    m_Duplex.Options["psk:TwoSidedShortEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedShortEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindLeft"])).FirstOrDefault());
                    m_Duplex.Options["psk:TwoSidedShortEdge"]?.RemoveConflict(m_Duplex.Options["psk:TwoSidedShortEdge"].Conflicts.Where(x => (x.Target == Options["psk:BindRight"])).FirstOrDefault());

                    Options["psk:BindTop"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedShortEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    Options["psk:BindBottom"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedShortEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    Options["psk:BindLeft"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedLongEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    Options["psk:BindRight"]?.AddTwoWayConflict(new Conflict(m_Duplex.Options["psk:TwoSidedLongEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                }
                m_Duplex.SelectedOption.RegisterConflicts();
                SelectedOption.RegisterConflicts();
            }
        }

        private IIntegerParameterViewModel GetParam(string name)
        {
            // Gives null when the parameter is missing or is not an integer parameter, because of
            // the as-cast.
            return Context.PrintQueueData.Parameters[name] as IIntegerParameterViewModel;
        }

        private bool IsPageInLandscape()
        {
            // Starts from whether Landscape is selected on the orientation feature; false while
            // orientation is unresolved.
            bool inLandscape = false;
            if (m_Orientation != null && m_Orientation.Options["psk:Landscape"].IsSelected)
                inLandscape = true;

            /// check if 2, 6 or 8 NUp which we used to shift if landscape prior
            /// to Win7- keep it for backwards compatibility for Win7 and below
            IFeatureViewModel nup = Context.PrintQueueData.Features["psk:DocumentNUp"];

            if (nup != null)
            {
                IOptionViewModel selectedOption = nup.SelectedOption;
                if (selectedOption != null)
                {
                    // N-up values 2, 6 and 8 invert the result. Example: portrait with 2-up gives
                    // true, landscape with 2-up gives false, and 4-up leaves the result as it was.
                    if (selectedOption.Value.Equals("2") ||
                        selectedOption.Value.Equals("6") ||
                        selectedOption.Value.Equals("8"))
                        inLandscape = !inLandscape;
                }
            }

            return inLandscape;
        }

        private void ParentPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            // Mirrors the parent's selection unless this class is writing to the parent itself.
            // The proxy is found by the parent model's translated qualified name, and a null
            // parent selection clears this one.
            if (e.PropertyName == "SelectedOption" && !IgnoreBaseViewChanges)
            {
                if (Parent.SelectedOption != null)
                    SelectedOption = Options[Parent.SelectedOption.Model.Caps.GetTranslatedQName()];
                else
                    SelectedOption = null;
            }
        }

        /// <summary>
        /// listens to changes to Orientation
        /// </summary>
        private void UpdateWithOrientationChange()
        {
            // Returns without subscribing when the orientation feature is not available.
            if (m_Orientation == null)
                return;

            m_Orientation.PropertyChanged += delegate(object o, PropertyChangedEventArgs e)
            {
                if (e.PropertyName.Equals("SelectedOption"))
                {
                    // Any edge selection resets to None, because the rotation between shown and
                    // committed edge changes with orientation. None and the booklet selections are
                    // kept. Conflicts are then rebuilt for the new orientation.
                    if (SelectedOption == Options["psk:BindTop"] ||
                       SelectedOption == Options["psk:BindBottom"] ||
                       SelectedOption == Options["psk:BindRight"] ||
                       SelectedOption == Options["psk:BindLeft"])
                    {
                        SelectedOption = Options["psk:None"];
                    }

                    UpdateConflicts();
                }
            };
        }
        #endregion

        private double AdjustVal(double val)
        {
            // The parameter's micron limits are converted to the same display unit as val before
            // comparing. Example: if the maximum converts to 0.5 and val is 0.6, the result is
            // 0.5.
            int maxVal = BindingShiftParam.MaxValue;
            int minVal = BindingShiftParam.MinValue;

            if (val > Utils.ConvertFromMicrons(maxVal, Context.PrintQueueData.InchMMUnit))
                val = Utils.ConvertFromMicrons(maxVal, Context.PrintQueueData.InchMMUnit);
            else if (val < Utils.ConvertFromMicrons(minVal, Context.PrintQueueData.InchMMUnit))
                val = Utils.ConvertFromMicrons(minVal, Context.PrintQueueData.InchMMUnit);

            return val;
        }
    }
}
