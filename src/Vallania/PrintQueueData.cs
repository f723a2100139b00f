/*
 * Holds one print queue's capabilities XML, user ticket XML and driver, user and queue property
 * bags, and turns them into a table of parameter and feature view models built through the model
 * and view-model factories. Initialize runs the steps in a required order: it stores the context,
 * sets the factories, restores the saved unit choice, builds the table, wires option conflicts,
 * then creates shortcuts and a printer-features view model over the finished table. The conflicts
 * come from fixed pairwise rules plus invalid combinations deserialized from the driver bag.
 * Modified and undo events from every table item feed a shared list that drives StateModified,
 * which Commit clears on success. UpdateUserTicket later copies selections from another ticket
 * back into the same view models.
 */
namespace Vallania
{
    using Vallania.Conflicts;
    using Vallania.DriverProperties;
    using Vallania.Overrides;
    using Vallania.PrinterExtension.Serialization;
    using Vallania.PrintConfig.Exceptions;
    using Vallania.PrintConfig.Types;
    using Vallania.PrintSchema;
    using Vallania.PrintSchema.Models;
    using Vallania.PrintSchema.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;
    using PSK = Vallania.PrintSchema.Constants.Features.PSK;
    using LORRIRIA = Vallania.PrintSchema.Constants.Features.LORRIRIA;

    /// <summary>
    /// The Features and Parameters tables, both factories and FeatureQuery are created lazily on
    /// first read, so they exist even before Initialize. Most table content and all conflicts only
    /// appear after Initialize, which needs a context for the fetches made during conflict and
    /// device-option setup.
    /// </summary>
    public class PrintQueueData : ObservableDisposableObject, IPrintQueueData, IDisposableObject, System.IDisposable, System.ComponentModel.INotifyPropertyChanged
    {
        public const string MTIPREFIX = "lorriria";
        public const string OEMPREFIX = "oem";

        /// <summary>
        /// AddingFeature and AddingParameter fire before an item enters a table, and a handler can
        /// set DoNotAdd to keep it out. AddedFeature and AddedParameter fire only once the item has
        /// actually been added.
        /// </summary>
        public event System.EventHandler<ElementEventArgs<IFeatureViewModel>> AddedFeature;
        public event System.EventHandler<ElementEventArgs<IParameterViewModel>> AddedParameter;
        public event System.EventHandler<AddingElementEventArgs<IFeatureViewModel>> AddingFeature;
        public event System.EventHandler<AddingElementEventArgs<IParameterViewModel>> AddingParameter;
        /// <summary>
        /// Raised at the end of every BuildTable call, after custom features have been appended.
        /// </summary>
        public event System.EventHandler TableBuildCompleted;

        /// <summary>
        /// Name of the driver-bag string property whose value is itself the name of a stream. That
        /// stream holds the serialized invalid-combination collection read by GetInvalidCombos.
        /// </summary>
        public const string CONFLICTPROPSTRMNAME = "ConflictPropertyName";
        private string m_printerName;
        private XElement m_caps;
        private XElement m_userTicket;
        private IContext m_context;

        // Capabilities, DriverPropertyBag, UserPropertyBag, and QueuePropertyBag
        public System.Xml.Linq.XElement Capabilities { get { return m_caps; } protected set { m_caps = value; } }
        /// <summary>
        /// Lazily loaded from the user property bag on first read. Every set recomputes InchMMUnit,
        /// raises a change notification and writes the value back to the user bag.
        /// </summary>
        public virtual System.Nullable<bool> ConverterChecked
        {
            get
            {
                if (!this.m_ConverterChecked.HasValue)
                {
                    // Goes through the setter rather than the field, so InchMMUnit is derived as
                    // well. The value just read from the bag is also written straight back to it.
                    this.ConverterChecked = this.GetSavedConverterUnit();
                }
                return this.m_ConverterChecked;
            }
            set
            {
                this.m_ConverterChecked = value;
                System.Nullable<bool> checkedValue = this.m_ConverterChecked;
                // Only a value of true yields "mm". False and null both yield "inches"; for
                // example, a missing saved setting loads as false and gives "inches".
                this.InchMMUnit = (((checkedValue.GetValueOrDefault() == true) && checkedValue.HasValue) ? "mm" : "inches");
                this.OnPropertyChanged("ConverterChecked");
                // Persisting comes after the notification, so handlers of ConverterChecked see the
                // new value before it reaches the user bag.
                this.SetSavedConverterUnit();
            }
        }
        public IPrinterPropertyBag DriverPropertyBag { get { return m_drvPropertyBag; } protected set { m_drvPropertyBag = value; } }
        private IPrinterPropertyBag m_drvPropertyBag;
        private IPrinterPropertyBag m_userBag;
        private IPrinterPropertyBag m_queuePropertyBag;

        /// <summary>
        /// Falls back to a new ModelViewModelFactory whenever the field is null. Passing null to
        /// Initialize therefore still leaves a usable default factory on the next read.
        /// </summary>
        public IModelFactory ModelFactory { get { return m_mFactory = m_mFactory ?? new ModelViewModelFactory(); } set { this.m_mFactory = value; } }
        private IModelFactory m_mFactory;

        public IViewModelFactory ViewModelFactory
        {
            get
            {
                return (this.m_vmFactory = this.m_vmFactory ?? new ModelViewModelFactory());
            }
            set
            {
                this.m_vmFactory = value;
            }
        }

        private IViewModelFactory m_vmFactory;

        /// <summary>
        /// Built once on first read and initialized with the Features list as it stands then. It is
        /// never rebuilt afterwards, even if the table changes.
        /// </summary>
        public IStringIndexedListQuery<IFeatureViewModel> FeatureQuery
        {
            get
            {
                if (m_featureQuery == null)
                {
                    m_featureQuery = new StringIndexedListQuery<IFeatureViewModel>();
                    m_featureQuery.Initialize(this.Features);
                }
                return m_featureQuery;
            }
        }

        private IStringIndexedListQuery<IFeatureViewModel> m_featureQuery;

        /// <summary>
        /// Table of features keyed by qualified name. The conflict code treats a null result from a
        /// name lookup as an absent feature.
        /// </summary>
        public IStringIndexedList<IFeatureViewModel> Features
        {
            get
            {
                return (this.m_features = this.m_features ?? new NamedItemList<IFeatureViewModel>());
            }
        }
        private IStringIndexedList<IFeatureViewModel> m_features;

        public IPrinterFeaturesViewModel PrinterFeaturesViewModel
        {
            get
            {
                return this.m_pfViewModel;
            }
            set
            {
                this.m_pfViewModel = value;
            }
        }

        private IPrinterFeaturesViewModel m_pfViewModel;

        /// <summary>
        /// Table of parameters keyed by qualified name. BuildTable fills it before any feature is
        /// built.
        /// </summary>
        public IStringIndexedList<IParameterViewModel> Parameters
        {
            get
            {
                return (this.m_parameters = this.m_parameters ?? new NamedItemList<IParameterViewModel>());
            }
        }

        private IStringIndexedList<IParameterViewModel> m_parameters;

        public string PrinterName { get { return this.m_printerName; } protected set { this.m_printerName = value; } }
        public bool IsColorModel { get { return m_IsColorModel; } protected set { m_IsColorModel = value; } }
        private bool m_stateModified = false;
        private Shortcuts m_shortcuts;
        public bool IsApplicationContext { get; set; }

        public IPrinterPropertyBag QueuePropertyBag
        {
            get { return m_queuePropertyBag; }
            set { m_queuePropertyBag = value; }
        }

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes. Repeated sets to the same
        /// value are silent.
        /// </summary>
        public bool StateModified
        {
            get { return this.m_stateModified; }
            protected set
            {
                if (value != this.m_stateModified)
                {
                    this.m_stateModified = value;
                    this.OnPropertyChanged("StateModified");
                }
            }
        }

        public Shortcuts Shortcuts { get { return this.m_shortcuts; } protected set { this.m_shortcuts = value; } }
        public IPrinterPropertyBag UserPropertyBag { get { return m_userBag; } protected set { m_userBag = value; } }
        public XElement UserTicket { get { return m_userTicket; } protected set { m_userTicket = value; } }
        /// <summary>
        /// Delegates to GetOverridesConfig on every read, which caches its result after the first
        /// call.
        /// </summary>
        public IOverrides Overrides { get { return GetOverridesConfig(); } }

        private bool m_IsColorModel;
        private OverridesConfig m_overridesCfg;
        private List<DeviceInstallableOptionViewModel> m_optStatus;
        private bool? m_ConverterChecked;

        /// <summary>
        /// Filled by GetDeviceOptionList on first read, which needs the context stored by
        /// Initialize.
        /// </summary>
        public List<DeviceInstallableOptionViewModel> DeviceOptionStatus
        {
            get
            {
                if (m_optStatus == null)
                {
                    GetDeviceOptionList();
                }
                return m_optStatus;
            }
        }

        /// <summary>
        /// Holds "mm" or "inches", and is kept in step by the ConverterChecked setter.
        /// </summary>
        public string InchMMUnit { get; set; }

        /// <summary>
        /// Contains each view model that has reported Modified and has not yet reported
        /// ModificationUndone. A sender that reports twice appears twice, and StateModified is true
        /// while this list is non-empty.
        /// </summary>
        private IList<IViewModel> m_modifiedViewModels = new List<IViewModel>();

        /// <summary>
        /// Only stores its arguments. No view models, conflicts or shortcuts exist until Initialize
        /// runs.
        /// </summary>
        public PrintQueueData(
            string printerName,
            System.Xml.Linq.XElement caps,
            System.Xml.Linq.XElement userTicket,
            IPrinterPropertyBag driverBag,
            IPrinterPropertyBag userBag,
            IPrinterPropertyBag queueBag)
        {
            this.PrinterName = printerName;
            this.Capabilities = caps;
            this.UserTicket = userTicket;
            this.DriverPropertyBag = driverBag;
            this.UserPropertyBag = userBag;
            this.QueuePropertyBag = queueBag;
        }

        /// <summary>
        /// Adds a variable of type T to the JobVars element in the User Ticket.
        /// For LORRIRIA-defined variables, use prefix LORRIRIA.
        /// </summary>
        public virtual void AddJobVariable<T>(string variableName, T value, CommonNamespacePrefixEnum prefix = CommonNamespacePrefixEnum.LORRIRIA)
        {
            // Does nothing when there is no user ticket.
            System.Xml.Linq.XElement ticket = this.UserTicket;
            if (ticket != null)
            {
                // The JobVars container always uses the LORRIRIA prefix. The prefix argument
                // applies only to the variable's own name.
                string varQName = ticket.BuildQName("JobVars", CommonNamespacePrefixEnum.LORRIRIA);
                System.Xml.Linq.XElement jobVarsElement = ticket.GetProperty(varQName);
                if (jobVarsElement == null)
                {
                    // On first use, creates the JobVars container and gives it a DataType child
                    // set to "String" before any variable is added to it.
                    jobVarsElement = ticket.CreateProperty<string>(varQName, null);
                    string typeQName = ticket.BuildQName("DataType", CommonNamespacePrefixEnum.LORRIRIA);
                    jobVarsElement.CreateProperty<string>(typeQName, "String");
                }
                jobVarsElement.CreateProperty<T>(jobVarsElement.BuildQName(variableName, prefix), value);
            }
        }

        /// <summary>
        /// Expects both Capabilities and UserTicket to be set. Parameters are built first, then
        /// features, then factory-supplied custom features, and finally TableBuildCompleted is
        /// raised.
        /// </summary>
        public virtual void BuildTable(IContext context)
        {
            System.Xml.Linq.XElement userTicket = this.UserTicket;
            System.Xml.Linq.XElement caps = this.Capabilities;

            foreach (System.Xml.Linq.XElement capEl in caps.GetParameterDefs())
            {
                String paramQName = capEl.GetQName();
                XElement cap = capEl;
                System.Xml.Linq.XElement paramInit = userTicket.GetParameterInit(paramQName);
                // When the ticket has no init entry for this parameter, the whole user ticket is
                // passed to the factory in its place.
                IParameterModel model = this.ModelFactory.BuildParameterModel(cap, paramInit ?? userTicket, null, context);
                IParameterViewModel paramVM = this.ViewModelFactory.BuildParameter(null, model, context);

                // Every table item is wired to the two handlers that maintain m_modifiedViewModels
                // and StateModified.
                paramVM.Modified += new EventHandler(OnModifiedEventHandler);
                paramVM.ModificationUndone += new EventHandler(OnModificationUndoneEventHandler);
                this.AddParameterToTable(paramVM);
            }

            foreach (System.Xml.Linq.XElement capFt in caps.GetFeatures())
            {
                String featureQName = capFt.GetQName();
                // Only names with neither "." nor "_" are built. For example, "psk:PageMediaSize"
                // passes, while any name containing a dot or an underscore is skipped entirely.
                if (!featureQName.Contains(".") && !featureQName.Contains("_"))
                {
                    XElement cap = capFt;
                    // May be null when the ticket has no entry for this feature. The factory
                    // receives it as is.
                    System.Xml.Linq.XElement feature = userTicket.GetFeature(featureQName);
                    IFeatureModel model = this.ModelFactory.BuildFeatureModel(cap, feature, null, context);
                    IFeatureViewModel featureVM = this.ViewModelFactory.BuildFeature(null, model, context);

                    // The view-model factory may return null, in which case the feature is left
                    // out and no extended view model is built for it.
                    if (featureVM != null)
                    {
                        featureVM.Modified += new EventHandler(OnModifiedEventHandler);
                        featureVM.ModificationUndone += new EventHandler(OnModificationUndoneEventHandler);
                        this.AddFeatureToTable(featureVM);

                        //Add the extended vm after featureVM in the table.
                        IFeatureViewModel extVM = this.ViewModelFactory.BuildExtendedViewModel(cap, feature, featureVM, context);
                        if (extVM != null)
                        {
                            this.AddFeatureToTable(extVM);
                        }
                    }

                    // Takes the part of the DocumentColorCorrection constant after its first
                    // colon. Any built feature name containing it marks the queue as a color
                    // model, whether or not a view model was produced. Nothing in BuildTable sets
                    // the flag back to false.
                    String lorririaColorCorrectionQName = LORRIRIA.DocumentColorCorrection.Split(':')[1];
                    if (featureQName.Contains(lorririaColorCorrectionQName))
                    {
                        IsColorModel = true;
                    }


                }
            }

            // Custom features are appended last, after every capability-derived feature. Null
            // entries are skipped.
            IEnumerable<IFeatureViewModel> fvms = this.ViewModelFactory.BuildCustomFeaturesViewModel(context);
            if (fvms != null)
            {
                foreach (IFeatureViewModel customFeatureVM in fvms)
                {
                    if (customFeatureVM != null)
                    {
                        this.AddFeatureToTable(customFeatureVM);
                    }
                }
            }
            this.OnTableBuildCompleted();
        }

        /// <summary>
        /// Commits parameters, then features. Each loop stops at its own first failure, but a
        /// parameter failure does not prevent the feature loop from running. The result is true
        /// only if every visited item succeeded.
        /// </summary>
        public virtual bool Commit(bool committing)
        {
            bool committed = true;
            foreach (IParameterViewModel param in this.Parameters)
            {
                if (!param.Commit(committing))
                {
                    committed = false;
                    break;
                }
            }

            foreach (IFeatureViewModel feature in this.Features)
            {
                if (!feature.Commit(committing))
                {
                    committed = false;
                    break;
                }
            }

            // StateModified is cleared only for a real commit (committing true) in which nothing
            // failed. A trial call leaves the state unchanged.
            if (committing && committed)
            {
                StateModified = false;
            }


            return committed;
        }

        /// <summary>
        /// Any PropertyBagType other than Driver or Queue, including User itself, yields the user
        /// bag. The result is null if that bag was not supplied.
        /// </summary>
        public virtual IPrinterPropertyBag GetPropertyBag(PropertyBagType type)
        {
            IPrinterPropertyBag bag = null;

            switch (type)
            {
                case PropertyBagType.Driver:    bag = this.DriverPropertyBag;   break;
                case PropertyBagType.Queue:     bag = this.QueuePropertyBag;    break;
                case PropertyBagType.User:      bag = this.UserPropertyBag;     break;
                default:                        bag = this.UserPropertyBag;     break;
            }

            return bag;
        }

        /// <summary>
        /// The order matters. The context is stored first because later fetches during conflict and
        /// device-option setup read it. BuildConflicts needs the table already built. The
        /// printer-features view model is created last so it receives a fully populated instance.
        /// </summary>
        public virtual void Initialize(IContext context, IModelFactory mFactory = null, IViewModelFactory vmFactory = null)
        {
            this.m_context = context;

            this.ModelFactory = mFactory;
            // A null argument here is not kept. The factory property getters replace it with a
            // default ModelViewModelFactory on the next read.
            this.ViewModelFactory = vmFactory;
            // Reads the saved unit and, through the setter, writes it back and sets InchMMUnit
            // before any view model is built.
            this.ConverterChecked = this.GetSavedConverterUnit();

            this.BuildTable(context);
            this.BuildConflicts(null);
            this.m_shortcuts = this.InitializeShortcuts(context);

            this.m_pfViewModel = new PrinterFeaturesViewModel();
            this.m_pfViewModel.Initialize(this);
        }

        public virtual void SetSavedConverterUnit()
        {
            IPrinterPropertyBag propertyBag = this.GetPropertyBag(PropertyBagType.User);
            if (propertyBag != null)
            {
                // Convert.ToBoolean of a boxed null bool? returns false, so a null choice is
                // stored as false.
                propertyBag.SetBool("ConverterUnit", System.Convert.ToBoolean(this.m_ConverterChecked));
            }
        }

        /// <summary>
        /// Copies values and selections from the given ticket into the existing view models without
        /// rebuilding them. Items absent from the ticket are reset to their defaults.
        /// </summary>
        public virtual void UpdateUserTicket(System.Xml.Linq.XElement ticket)
        {
            List<XElement> parmInits = ticket.GetParameterInits().ToList();
            foreach (IParameterViewModel param in this.Parameters)
            {
                if (param.Model != null)
                {
                    // Parameters are matched by comparing translated qualified names on both
                    // sides. The first matching init entry wins.
                    XElement init = parmInits.Find((v) => v.GetTranslatedQName() == param.Model.Caps.GetTranslatedQName());
                    if (init != null)
                    {
                        //Only set if the data type is the same.
                        if (param.Model.DataType == init.GetValueType())
                        {
                            param.Value = init.GetValueString();
                        }
                    }
                    else
                    {
                        param.Value = param.Model.DefaultValue;
                    }
                }
            }

            IEnumerable<XElement> features = ticket.GetFeatures();
            // Entries named with "vm:", such as "vm:NupBinding", exist only in the view-model
            // table and have no counterpart in a ticket, so they are skipped.
            foreach (IFeatureViewModel feature in this.Features.Where(x => (!x.Name.StartsWith("vm:"))))
            {
                XElement t = null;
                if (feature.Model != null && feature.Model.Caps != null)
                {
                    // An empty ticket feature list, or a feature without Model or Caps, leaves t
                    // null, which resets the selection to DefaultOption below.
                    IEnumerable<XElement> featureEles = (features.Count() == 0) ? null : features.Where(v => v.GetTranslatedQName() == feature.Name);
                    if (featureEles != null)
                    {
                        if (featureEles.Count() > 0)
                        {
                            // When several ticket features share the translated name, only the
                            // first is used.
                            t = featureEles.First();
                        }
                    }
                }

                if (t != null)
                {
                    this.UpdateUserTicketFeature(t, feature);
                }
                else
                {
                    feature.SelectedOption = feature.DefaultOption;
                }
            }
        }

        /// <summary>
        /// Looks up a resource ID from the model's name and its parent's name (null for a root
        /// model). It returns the string produced by the context's image resources for that ID,
        /// waiting synchronously on the asynchronous call.
        /// </summary>
        public string GetImageResourceIDForModel(IContext context, ICapsModel model, ElementHint hint = ElementHint.unspecified)
        {
            string resourceID = Vallania.DriverProperties.UserInterfaceImages.Fetch(context).GetImageResourceID(
                model.Name,
                model.Parent != null ? model.Parent.Name : null,
                hint);
            return context.ImageResources.GetImageResourceAsync(resourceID).Result;
        }

        /// <summary>
        /// Same lookup as GetImageResourceIDForModel, but keyed on a bare value with no parent
        /// name.
        /// </summary>
        public string GetImageResourceIDForValue(IContext context, string value, ElementHint hint = ElementHint.unspecified)
        {
            string resourceID = Vallania.DriverProperties.UserInterfaceImages.Fetch(context)
                .GetImageResourceID(value, null, hint);
            return context.ImageResources.GetImageResourceAsync(resourceID).Result;
        }

        public virtual void RemoveJobVariable(string variableName, CommonNamespacePrefixEnum prefix = CommonNamespacePrefixEnum.LORRIRIA)
        {
            System.Xml.Linq.XElement ticket = this.UserTicket;
            if (ticket != null)
            {
                // The null-conditional call makes a missing JobVars container a no-op. The
                // container is left in place even when its last variable is removed.
                ticket.GetProperty(ticket.BuildQName("JobVars", CommonNamespacePrefixEnum.LORRIRIA))?.RemoveProperty(ticket.BuildQName(variableName, prefix));
            }
        }

        /// <summary>
        /// Null features are ignored. A handler that sets DoNotAdd in AddingFeature keeps the
        /// feature out, and AddedFeature is not raised in that case.
        /// </summary>
        protected void AddFeatureToTable(IFeatureViewModel feature)
        {
            if (feature != null && OnAddingFeature(feature))
            {
                this.AddToTable<IFeatureViewModel>(feature, this.Features);
                OnAddedFeature(feature);
            }
        }

        /// <summary>
        /// Mirrors AddFeatureToTable for parameters, using the AddingParameter veto and the
        /// AddedParameter notification.
        /// </summary>
        protected void AddParameterToTable(IParameterViewModel parameter)
        {
            if (parameter != null && OnAddingParameter(parameter))
            {
                this.AddToTable<IParameterViewModel>(parameter, this.Parameters);
                OnAddedParameter(parameter);
            }
        }

        /// <summary>
        /// Performs the actual insertion. Callers go through AddFeatureToTable or
        /// AddParameterToTable so the adding and added events are raised around it.
        /// </summary>
        protected void AddToTable<T>(T element, IStringIndexedList<T> table)
            where T : IViewModel
        {
            if (element != null)
            {
                table.Add(element);
            }
        }

        /// <summary>
        /// Gathers the features and parameters used by the fixed rules and wires those rules. It
        /// then registers conflicts for the current selections so existing choices are checked, and
        /// finally adds conflicts from the driver bag.
        /// </summary>
        protected virtual void BuildConflicts(object obj)
        {
            IFeatureViewModel bindingFeat = this.Features[PSK.DocumentBinding];
            IFeatureViewModel nupFeat = this.Features[PSK.DocumentNUp];
            IFeatureViewModel posterFeat = this.Features[PSK.PagePoster];
            IFeatureViewModel duplexFeat = this.Features[PSK.JobDuplexAllDocumentsContiguously];
            IFeatureViewModel nupBindingFeat = this.Features["vm:NupBinding"];
            IParameterViewModel copies = this.Parameters[Vallania.PrintSchema.Constants.Parameters.PSK.JobCopiesAllDocuments];
            IFeatureViewModel collateFeat = this.Features[PSK.DocumentCollate];

            // Falls back to the job-level collate feature when no document-level one is present.
            if (collateFeat == null)
            {
                collateFeat = this.Features[PSK.JobCollateAllDocuments];
            }

            BuildConflictCopiesCollate(copies, collateFeat);
            BuildConflictPosterNup(nupFeat, posterFeat);
            BuildConflictDuplexBooklet(bindingFeat, duplexFeat);
            BuildConflictPosterBooklet(nupFeat, bindingFeat, posterFeat);
            BuildConflictPrintOnZoom();
            BuildConflictPosterNupBinding(posterFeat, nupBindingFeat);

            //If any of these conflicts are true, register onto the conflict report
            if (copies != null)
            {
                copies.RegisterConflicts();
            }
            if (nupFeat != null)
            {
                nupFeat.SelectedOption.RegisterConflicts();
            }
            if (bindingFeat != null)
            {
                bindingFeat.SelectedOption.RegisterConflicts();
            }
            if (duplexFeat != null)
            {
                duplexFeat.SelectedOption.RegisterConflicts();
            }
            if (posterFeat != null)
            {
                posterFeat.SelectedOption.RegisterConflicts();
            }
            BuildConflictsFromDriverBag();
        }
        
        /// <summary>
        /// This function sets up a conflict for MediaSize features only.
        /// </summary>
        protected virtual void BuildConflictsForCustomMediaSize(IEnumerable<ConflictConfig> conflicts)
        {
            if (conflicts != null)
            {
                // Fetched through the context stored by Initialize. When it is null, no deferred
                // combination is applied.
                var mediaSize = MediaSize.Fetch(this.m_context);
                if (mediaSize != null)
                {
                    foreach (ConflictConfig cc in conflicts)
                    {
                        //Get one MediaSize feature and one other feature as provided from the conflicts collection.
                        IFeatureViewModel mediaSizeFeat = null;
                        IFeatureViewModel affectedFeat = null;
                        IEnumerable<IOptionViewModel> affectedOptions = null;
                        // The side whose feature name ends in "MediaSize" is treated as the
                        // media-size feature, and the other side supplies the affected option
                        // name. FeatureOne is tested first.
                        if (cc.FeatureOne.EndsWith("MediaSize"))
                        {
                            mediaSizeFeat = this.Features[cc.FeatureOne];
                            affectedFeat = this.Features[cc.FeatureTwo];
                            affectedOptions = (affectedFeat == null) ? null : affectedFeat.Options.Where(v => v.Name == cc.OptionTwo);
                        }
                        else
                        {
                            mediaSizeFeat = this.Features[cc.FeatureTwo];
                            affectedFeat = this.Features[cc.FeatureOne];
                            affectedOptions = (affectedFeat == null) ? null : affectedFeat.Options.Where(v => v.Name == cc.OptionOne);
                        }

                        //For each option in the media size features, create the conflict with the option in the other feature, and vice versa.
                        if (mediaSizeFeat != null && affectedOptions != null)
                        {
                            foreach (IOptionViewModel mediaSizeOption in mediaSizeFeat.Options)
                            {
                                if (mediaSizeOption.Name != "lorriria:UsePageMediaSize")
                                {
                                    // An option counts as recorded when exactly one MediaSize
                                    // record carries its ticket option name.
                                    bool isRecorded = mediaSize.Records.Where(v => v.PrintTicketOptionName ==
                                        mediaSizeOption.Name).SingleOrDefault() != null;
                                    if (!isRecorded)
                                    {
                                        foreach (IOptionViewModel option in affectedOptions)
                                        {
                                            mediaSizeOption.AddTwoWayConflict(new Conflict(option, PrintSchemaConstrainedSetting.PrintTicket));
                                            // Conflicts are registered at once only for the
                                            // affected option that is currently selected, so an
                                            // existing selection is re-evaluated.
                                            if (affectedFeat.SelectedOption == option)
                                            {
                                                option.RegisterConflicts();
                                            }
                                        }
                                    }
                                }
                            }
                            if (mediaSizeFeat.SelectedOption != null)
                            {
                                mediaSizeFeat.SelectedOption.RegisterConflicts();
                            }
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Reads the invalid combinations, with each name given the "lorriria:" prefix by
        /// ConflictConfig. It applies every combination as two-way option conflicts and defers
        /// combinations involving a Custom media size to BuildConflictsForCustomMediaSize.
        /// </summary>
        protected void BuildConflictsFromDriverBag()
        {
            //Get the conflicts and the other config elements from the Driver.
            IEnumerable<ConflictConfig> driverConflicts = this.GetInvalidCombos().InvalidCombos.Select(v => new ConflictConfig(v, "lorriria:"));
            IList<ConflictConfig> customMediaSizes = new List<ConflictConfig>();

            foreach (ConflictConfig ic in driverConflicts)
            {
                IFeatureViewModel f1 = this.Features[ic.FeatureOne];
                IFeatureViewModel f2 = this.Features[ic.FeatureTwo];
                bool hasMultiLvl = false;

                //Defer the custom MediaSize conflicts
                if (ic.FeatureOne.EndsWith("MediaSize") && ic.OptionOne.EndsWith("Custom") ||
                    (ic.FeatureTwo.EndsWith("MediaSize") && ic.OptionTwo.EndsWith("Custom")))
                {
                    customMediaSizes.Add(ic);
                    continue;
                }

                // Example: for PageMediaSize/A4 against another feature X, the first pass applies
                // the conflict. f1 then becomes the TargetMediaSize subfeature of PageScaling, and
                // a second pass applies the same option names there. On that pass f1 no longer
                // equals PageMediaSize, so the loop ends.
                do              //If the size is two levels nested and the 
                {               //MediaSize conflict was found at the first
                    hasMultiLvl = false;    //level, try the second level.
                    if (f1 != null && f2 != null)
                    {
                        this.ApplyConflicts(f1, f2, ic.OptionOne, ic.OptionTwo);
                    }
                    // A PageMediaType and JobInputBin pair, in either order, is mirrored onto the
                    // front and back cover subfeatures.
                    if ((ic.FeatureOne == PSK.PageMediaType && ic.FeatureTwo == PSK.JobInputBin) || (ic.FeatureOne == PSK.JobInputBin && ic.FeatureTwo == PSK.PageMediaType))
                    {
                        BuildConflictsFromDriverBagForCovers(ic);
                    }
                    if (f1 != null && f1 == this.Features[PSK.PageMediaSize])
                    {
                        // If PageScaling is missing, f1 becomes null. The second pass then applies
                        // nothing and the loop still ends.
                        f1 = this.Features[PSK.PageScaling]?.SubFeatures[LORRIRIA.TargetMediaSize];
                        hasMultiLvl = true;
                    }
                    else if (f2 != null && f2 == this.Features[PSK.PageMediaSize])
                    {
                        f2 = this.Features[PSK.PageScaling]?.SubFeatures[LORRIRIA.TargetMediaSize];
                        hasMultiLvl = true;
                    }
                } while (hasMultiLvl);
            }
            this.BuildConflictsForCustomMediaSize(customMediaSizes);
        }

        /// <summary>
        /// Mirrors one PageMediaType and JobInputBin combination onto the MediaType and InputBin
        /// subfeatures of the front and back cover features. It keeps the same orientation, so
        /// OptionOne stays on the feature that matched FeatureOne.
        /// </summary>
        protected void BuildConflictsFromDriverBagForCovers(ConflictConfig ic)
        {
            IFeatureViewModel f1 = null;
            IFeatureViewModel f2 = null;
            if (this.Features[LORRIRIA.DocumentCoverFront] != null)
            {
                if (ic.FeatureOne == PSK.PageMediaType && ic.FeatureTwo == PSK.JobInputBin)
                {
                    f1 = this.Features[LORRIRIA.DocumentCoverFront].SubFeatures[LORRIRIA.MediaType];
                    f2 = this.Features[LORRIRIA.DocumentCoverFront].SubFeatures[LORRIRIA.InputBin];
                }
                else if (ic.FeatureOne == PSK.JobInputBin && ic.FeatureTwo == PSK.PageMediaType)
                {
                    f1 = this.Features[LORRIRIA.DocumentCoverFront].SubFeatures[LORRIRIA.InputBin];
                    f2 = this.Features[LORRIRIA.DocumentCoverFront].SubFeatures[LORRIRIA.MediaType];
                }
                if (f1 != null && f2 != null)
                {
                    this.ApplyConflicts(f1, f2, ic.OptionOne, ic.OptionTwo);
                }
            }
            // f1 and f2 are reassigned here before use, so values from the front cover do not
            // carry over to the back cover.
            if (this.Features[LORRIRIA.DocumentCoverBack] != null)
            {
                if (ic.FeatureOne == PSK.PageMediaType && ic.FeatureTwo == PSK.JobInputBin)
                {
                    f1 = this.Features[LORRIRIA.DocumentCoverBack].SubFeatures[LORRIRIA.MediaType];
                    f2 = this.Features[LORRIRIA.DocumentCoverBack].SubFeatures[LORRIRIA.InputBin];
                }
                else if (ic.FeatureOne == PSK.JobInputBin && ic.FeatureTwo == PSK.PageMediaType)
                {
                    f1 = this.Features[LORRIRIA.DocumentCoverBack].SubFeatures[LORRIRIA.InputBin];
                    f2 = this.Features[LORRIRIA.DocumentCoverBack].SubFeatures[LORRIRIA.MediaType];
                }
                if (f1 != null && f2 != null)
                {
                    this.ApplyConflicts(f1, f2, ic.OptionOne, ic.OptionTwo);
                }
            }
        }

        // Allocated resourcres should be freed (Dispose Pattern).
        protected override void DisposeResources(bool disposing)
        {
            // Disposes the shortcuts and all three property bags only on an explicit dispose that
            // has not happened before. The bags handed to the constructor are disposed along with
            // this object.
            if (disposing && !IsDisposed)
            {
                if (m_shortcuts != null)
                {
                    m_shortcuts.Dispose();
                }
                if (m_drvPropertyBag != null)
                {
                    m_drvPropertyBag.Dispose();
                }
                if (m_queuePropertyBag != null)
                {
                    m_queuePropertyBag.Dispose();
                }
                if (m_userBag != null)
                {
                    m_userBag.Dispose();
                }
            }

            // ... and then free the managed resources that this class uses when exiting the method.
            m_caps = null;
            m_drvPropertyBag = null;
            m_features = null;
            m_mFactory = null;
            m_parameters = null;
            m_printerName = null;
            m_queuePropertyBag = null;
            m_shortcuts = null;
            m_userBag = null;
            m_userTicket = null;
            m_vmFactory = null;
            m_IsColorModel = false;
        }

        /// <summary>
        /// Appends one DeviceInstallableOptionViewModel for each device fetched through the stored
        /// context. It needs Initialize to have run first.
        /// </summary>
        protected virtual void GetDeviceOptionList()
        {
            if (m_optStatus == null)
            {
                m_optStatus = new List<DeviceInstallableOptionViewModel>();
            }
            var dvcCol = DeviceInstallableOptions.Fetch(this.m_context).DeviceOptions;
            foreach (DeviceInstallableOptions.Device device in dvcCol)
            {
                m_optStatus.Add(new DeviceInstallableOptionViewModel(this.m_context, device));
            }
        }
        /// <summary>
        /// Never returns null. A missing driver bag, an empty stream name or a missing property
        /// each yield an empty collection.
        /// </summary>
        protected InvalidComboCollection GetInvalidCombos()
        {
            InvalidComboCollection conCol = null;

            if (DriverPropertyBag != null)
            {
                try
                {
                    // The property value is the name of a stream in the same bag, not the
                    // combinations themselves.
                    String name = this.DriverPropertyBag.TryGet<String>(CONFLICTPROPSTRMNAME, null);
                    if (!string.IsNullOrEmpty(name))
                    {
                        using (Stream rStrm = this.DriverPropertyBag.GetReadStream(name))
                        {
                            conCol = XmlSerialization.Deserialize<InvalidComboCollection>(rStrm, null);
                        }
                    }
                }
                catch (PropertyNotFoundException)
                {
                }
            }


            return (conCol == null) ? new InvalidComboCollection() : conCol;
        }

        /// <summary>
        /// Deserializes the "Overrides" string from the driver bag once and initializes it with the
        /// stored context. If the property is missing or there is no driver bag, an empty
        /// OverridesConfig is created and cached instead. Either way, later calls return the same
        /// instance without reloading.
        /// </summary>
        public virtual IOverrides GetOverridesConfig()
        {
            if ((m_overridesCfg == null) && (DriverPropertyBag != null))
            {
                try
                {
                    String xmlOverridesConfig = this.DriverPropertyBag.GetString("Overrides");
                    m_overridesCfg = XmlSerialization.DeserializeString<OverridesConfig>(xmlOverridesConfig, null);
                    m_overridesCfg.Initialize(this.m_context);
                }
                catch (PropertyNotFoundException)
                {
                }
            }

            return (m_overridesCfg == null) ? (m_overridesCfg = new OverridesConfig()) : m_overridesCfg;
        }

        /// <summary>
        /// Overridable hook so a subclass can supply its own Shortcuts. The result is stored by
        /// Initialize and disposed with this object.
        /// </summary>
        protected virtual Shortcuts InitializeShortcuts(IContext context)
        {
            var s = new Shortcuts();
            s.Initialize(context);
            return s;
        }

        protected void OnAddedFeature(IFeatureViewModel feature)
        {
            // The delegate is copied into a local before the null check, so an unsubscribe between
            // the check and the call cannot leave a null handler.
            System.EventHandler<ElementEventArgs<IFeatureViewModel>> handler = this.AddedFeature;

            if (handler != null)
            {
                handler(this, new ElementEventArgs<IFeatureViewModel>(feature));
            }
        }

        protected void OnAddedParameter(IParameterViewModel parameter)
        {
            System.EventHandler<ElementEventArgs<IParameterViewModel>> handler = this.AddedParameter;

            if (handler != null)
            {
                handler(this, new ElementEventArgs<IParameterViewModel>(parameter));
            }
        }

        /// <summary>
        /// Returns true when there are no subscribers. Otherwise every handler shares one argument
        /// object, and the DoNotAdd value left after the last handler runs decides the outcome.
        /// </summary>
        protected bool OnAddingFeature(IFeatureViewModel feature)
        {
            bool doAdd = true;

            System.EventHandler<AddingElementEventArgs<IFeatureViewModel>> handler = this.AddingFeature;

            if (handler != null)
            {
                AddingElementEventArgs<IFeatureViewModel> e = new AddingElementEventArgs<IFeatureViewModel>(feature);
                handler(this, e);
                doAdd = !e.DoNotAdd;
            }

            return doAdd;
        }

        /// <summary>
        /// Same veto logic as OnAddingFeature, applied to parameters.
        /// </summary>
        protected bool OnAddingParameter(IParameterViewModel parameter)
        {
            bool doAdd = true;

            System.EventHandler<AddingElementEventArgs<IParameterViewModel>> handler = this.AddingParameter;

            if (handler != null)
            {
                AddingElementEventArgs<IParameterViewModel> e = new AddingElementEventArgs<IParameterViewModel>(parameter);
                handler(this, e);
                doAdd = !e.DoNotAdd;
            }

            return doAdd;
        }

        /// <summary>
        /// Removes one occurrence of the sender. StateModified turns false only when no modified
        /// view models remain, so undoing one of two changes keeps the state modified.
        /// </summary>
        protected virtual void OnModificationUndoneEventHandler(object sender, EventArgs args)
        {
            this.m_modifiedViewModels.Remove(sender as IViewModel);
            if (this.m_modifiedViewModels.Count <= 0)
            {
                this.StateModified = false;
            }
        }

        /// <summary>
        /// Adding the sender always makes the count at least one. The property is therefore set
        /// only when it was still false, which avoids a redundant notification.
        /// </summary>
        protected virtual void OnModifiedEventHandler(object sender, EventArgs args)
        {
            this.m_modifiedViewModels.Add(sender as IViewModel);
            if ((this.m_modifiedViewModels.Count >= 1) && (!this.StateModified))
            {
                this.StateModified = true;
            }
        }

        /// <summary>
        /// Raised with an empty EventArgs when BuildTable finishes.
        /// </summary>
        protected virtual void OnTableBuildCompleted()
        {
            if (TableBuildCompleted != null)
            {
                this.TableBuildCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Returns true when the source ticket contains a matching feature and the subfeature was
        /// updated from it. On false, the caller resets the subfeature to its default option.
        /// </summary>
        protected virtual bool UpdateSubFeatureTicket(System.Xml.Linq.XElement source, IFeatureViewModel targetSubFeature)
        {
            bool changed = false;
            // try to get a feature that matches the translated and original qName
            // LORRIRIA in the ticket is NOT always translated.
            string qname = targetSubFeature.Model.QualifiedName;
            var srcElement = source.GetFeature(qname);
            if (srcElement == null)
            {
                // Qualified names outside "psk:" may appear untranslated in the ticket. A second
                // search therefore scans the whole document for features sharing the part name and
                // keeps the one whose raw name matches exactly.
                if (!qname.StartsWith("psk:"))
                {
                    string name = targetSubFeature.Model.Caps.GetName();
                    srcElement = source.GetRootElement().GetFeaturesWithPartName(name).Where(v => v.GetQName() == qname).SingleOrDefault();
                }
            }
            if (srcElement != null)
            {
                this.UpdateUserTicketFeature(srcElement, targetSubFeature);
                changed = true;
            }
            return changed;
        }

        /// <summary>
        /// Sets the target's selected option from the source feature's option, then updates every
        /// subfeature. It skips targets with no model or no user ticket.
        /// </summary>
        protected virtual void UpdateUserTicketFeature(System.Xml.Linq.XElement src, IFeatureViewModel tgt)
        {
            //Feature might be null because the options are disabled due to being out of the scope of the selected features.
            if (tgt.Model != null && tgt.Model.UserTicket != null)
            {
                XElement opt = src.GetOption();
                if (opt != null)
                {
                    string translatedQName = null;
                    try
                    {
                        // Any exception during translation is treated as "no translated name",
                        // which switches to matching by caps comparison below.
                        translatedQName = opt.GetTranslatedQName();
                    }
                    catch (Exception)
                    {
                        // caught translation exceptions
                        translatedQName = null;
                    }
                    if (translatedQName != null)
                    {
                        // Looks up the option by translated name, so a name with no matching
                        // option yields whatever the Options indexer returns for it.
                        tgt.SelectedOption = tgt.Options[translatedQName];
                    }
                    else
                    {
                        // Selects the single option whose caps compare equal to the ticket option
                        // under CapsTicketOptionComparer. Options without a model are ignored.
                        tgt.SelectedOption = tgt.Options.Where(v => v.Model != null &&
                            ((v.Model.Caps.Compare(opt, CapsTicketOptionComparer.GetInstance())) == 0)).SingleOrDefault();
                    }
                }

                foreach (IFeatureViewModel subFeature in tgt.SubFeatures)
                {
                    if (!this.UpdateSubFeatureTicket(src, subFeature))
                    {
                        subFeature.SelectedOption = subFeature.DefaultOption;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a two-way conflict between every option named option1 in f1 and every option named
        /// option2 in f2. It then registers conflicts for both current selections, but only if both
        /// names matched at least one option.
        /// </summary>
        private void ApplyConflicts(IFeatureViewModel f1, IFeatureViewModel f2, string option1, string option2)
        {
            List<IOptionViewModel> o1 = null;
            List<IOptionViewModel> o2 = null;

            o1 = f1.Options.Where(v => v.Name == option1).ToList();
            o2 = f2.Options.Where(v => v.Name == option2).ToList();
            if (o1 != null && o2 != null && o1.Count > 0 && o2.Count > 0)
            {
                foreach (IOptionViewModel o1Item in o1)
                {
                    foreach (IOptionViewModel o2Item in o2)
                    {
                        o1Item.AddTwoWayConflict(new Conflict(o2Item, PrintSchemaConstrainedSetting.PrintTicket));
                    }
                }

                if (f1.SelectedOption != null)
                {
                    f1.SelectedOption.RegisterConflicts();
                }
                if (f2.SelectedOption != null)
                {
                    f2.SelectedOption.RegisterConflicts();
                }
            }
        }

        #region Specific Features and Conflicts
        /// <summary>
        /// Adds a conflict between the copies parameter and the collate feature for fewer than two copies.
        /// </summary>
        private void BuildConflictCopiesCollate(IParameterViewModel copiesParm, IFeatureViewModel collateFeat)
        {
            if (collateFeat != null && copiesParm != null)
            {
                // The predicate x < 2 makes a copy count of 0 or 1 conflict with the collate
                // feature, while 2 or more does not.
                copiesParm.AddTwoWayConflict(new ParameterConflictWithFeature(collateFeat, x => x < 2));
            }
        }

        /// <summary>
        /// Each booklet option, standard or Japanese, gets one-way conflicts with all three duplex
        /// options. Each booklet option is handled only when present.
        /// </summary>
        private void BuildConflictDuplexBooklet(IFeatureViewModel bindingFeat, IFeatureViewModel duplexFeat)
        {
            if (bindingFeat != null && duplexFeat != null)
            {
                if (bindingFeat.Options["psk:Booklet"] != null)
                {
                    bindingFeat.Options["psk:Booklet"].AddOneWayConflict(new Conflict(duplexFeat.Options["psk:OneSided"], PrintSchemaConstrainedSetting.PrintTicket));
                    bindingFeat.Options["psk:Booklet"].AddOneWayConflict(new Conflict(duplexFeat.Options["psk:TwoSidedLongEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    bindingFeat.Options["psk:Booklet"].AddOneWayConflict(new Conflict(duplexFeat.Options["psk:TwoSidedShortEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                }
                if (bindingFeat.Options["lorriria:JapaneseBooklet"] != null)
                {
                    bindingFeat.Options["lorriria:JapaneseBooklet"].AddOneWayConflict(new Conflict(duplexFeat.Options["psk:OneSided"], PrintSchemaConstrainedSetting.PrintTicket));
                    bindingFeat.Options["lorriria:JapaneseBooklet"].AddOneWayConflict(new Conflict(duplexFeat.Options["psk:TwoSidedLongEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                    bindingFeat.Options["lorriria:JapaneseBooklet"].AddOneWayConflict(new Conflict(duplexFeat.Options["psk:TwoSidedShortEdge"], PrintSchemaConstrainedSetting.PrintTicket));
                }
            }
        }
        private void BuildConflictPrintOnZoom()
        {
            // Applies only when both the standard PageScaling feature and the
            // "lorriria:PageScaling5" feature exist.
            IFeatureViewModel scalingFeat = Features["psk:PageScaling"];
            IFeatureViewModel zoomFeat = Features["lorriria:PageScaling5"];
            if (scalingFeat != null && zoomFeat != null)
            {
                IFeatureViewModel mediaSize = scalingFeat.SubFeatures["lorriria:TargetMediaSize"];
                if (mediaSize != null)
                {
                    foreach (IOptionViewModel mediaOption in mediaSize.Options)
                    {
                        // Every TargetMediaSize option except UsePageMediaSize conflicts one-way
                        // with the CustomSquare zoom option. In return, CustomSquare conflicts
                        // with the whole TargetMediaSize subfeature.
                        if (!mediaOption.Name.Equals("lorriria:UsePageMediaSize"))
                        {
                            mediaOption.AddOneWayConflict(new Conflict(zoomFeat.Options["lorriria:CustomSquare"], PrintSchemaConstrainedSetting.PrintTicket));
                        }
                    }
                    zoomFeat.Options["lorriria:CustomSquare"].AddOneWayConflict(new Conflict(mediaSize, PrintSchemaConstrainedSetting.PrintTicket));
                }
                if (zoomFeat.SelectedOption != null)
                {
                    // Registers conflicts for the current zoom selection so it is checked against
                    // the new rules right away.
                    zoomFeat.SelectedOption.RegisterConflicts();
                }
            }
        }

        /// <summary>
        /// Poster options whose psk:SheetsPerPage scored property is anything other than "1" get a
        /// one-way conflict with the "vm:NupBinding" feature. Options for a single sheet per page
        /// are left free.
        /// </summary>
        private void BuildConflictPosterNupBinding(IFeatureViewModel posterFeat, IFeatureViewModel nupBindingFeat)
        {
            if (nupBindingFeat != null && posterFeat != null)
            {
                foreach (IOptionViewModel o in this.Features["psk:PagePoster"].Options)
                {
                    if (!o.Model.Caps.GetScoredProperty("psk:SheetsPerPage").GetValueElement().Value.Equals("1"))
                    {
                        o.AddOneWayConflict(new Conflict(nupBindingFeat, PrintSchemaConstrainedSetting.PrintTicket));
                    }
                }
            }
        }

        /// <summary>
        /// For each booklet option present, multi-sheet poster options conflict one-way with it,
        /// and the booklet option conflicts one-way with the whole poster feature.
        /// </summary>
        private void BuildConflictPosterBooklet(IFeatureViewModel nupFeat, IFeatureViewModel bindingFeat, IFeatureViewModel posterFeat)
        {
            if (bindingFeat != null && posterFeat != null)
            {
                if (bindingFeat.Options["psk:Booklet"] != null)
                {
                    foreach (IOptionViewModel o in posterFeat.Options)
                    {
                        if (!o.Model.Caps.GetScoredProperty("psk:SheetsPerPage").GetValueElement().Value.Equals("1"))
                        {
                            o.AddOneWayConflict(new Conflict(bindingFeat.Options["psk:Booklet"], PrintSchemaConstrainedSetting.PrintTicket));
                        }
                    }
                    bindingFeat.Options["psk:Booklet"].AddOneWayConflict(new Conflict(posterFeat, PrintSchemaConstrainedSetting.PrintTicket));
                }
                if (bindingFeat.Options["lorriria:JapaneseBooklet"] != null)
                {
                    foreach (IOptionViewModel o in posterFeat.Options)
                    {
                        if (!o.Model.Caps.GetScoredProperty("psk:SheetsPerPage").GetValueElement().Value.Equals("1"))
                        {
                            o.AddOneWayConflict(new Conflict(bindingFeat.Options["lorriria:JapaneseBooklet"], PrintSchemaConstrainedSetting.PrintTicket));
                        }
                    }
                    bindingFeat.Options["lorriria:JapaneseBooklet"].AddOneWayConflict(new Conflict(posterFeat, PrintSchemaConstrainedSetting.PrintTicket));
                }
            }
        }

        /// <summary>
        /// Example: an N-up option with value "2" conflicts with the poster feature, while value
        /// "1" does not. Likewise, poster options whose SheetsPerPage is not "1" conflict with the
        /// whole N-up feature.
        /// </summary>
        private void BuildConflictPosterNup(IFeatureViewModel nupFeat, IFeatureViewModel posterFeat)
        {
            if (nupFeat != null && posterFeat != null)
            {
                foreach (IOptionViewModel o in nupFeat.Options)
                {
                    if (!o.Value.Equals("1"))
                    {
                        o.AddOneWayConflict(new Conflict(posterFeat, PrintSchemaConstrainedSetting.PrintTicket));
                    }
                }
                foreach (IOptionViewModel o in posterFeat.Options)
                {
                    if (!o.Model.Caps.GetScoredProperty("psk:SheetsPerPage").GetValueElement().Value.Equals("1"))
                    {
                        o.AddOneWayConflict(new Conflict(nupFeat, PrintSchemaConstrainedSetting.PrintTicket));
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there is no user bag or the "ConverterUnit" property is missing. It
        /// never returns null, so the ConverterChecked getter loads at most once.
        /// </summary>
        private bool? GetSavedConverterUnit()
        {
            bool? converterChecked = new bool?(false);
            IPrinterPropertyBag propertyBag = this.GetPropertyBag(PropertyBagType.User);
            try
            {
                if (propertyBag != null)
                {
                    converterChecked = new bool?(propertyBag.GetBool("ConverterUnit"));
                }
            }
            catch (PropertyNotFoundException)
            {
            }
            return converterChecked;
        }
        #endregion
    }

}
