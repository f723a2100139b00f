/*
 * Extends the watermark feature view model with the state the watermark dialog binds to: the
 * Add/OK caption, edit and delete enablement, a cap of 32 options, and OK-button enablement.
 * EditNewText and EditNewImage append a new option and select it, keeping the previous selection
 * in BackupWatermark. EditCancel then either removes the new entry or restores the edited one from
 * that backup. Deleting and saving predefined watermarks both read the queue's stored watermark
 * XML, change the matching entry, and write the whole list back through a PowerShell property
 * setter. TemplatedWatermark and TemplatedOption are XML-serializable holders whose option strings
 * come from string resources keyed by the option id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Input;
using Vallania.PrintConfig.Exceptions;
using static Vallania.Watermarks.WatermarkStore;
using Vallania.PrinterExtension.Serialization;
using System.ComponentModel;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Targets the Watermarks schema.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class TemplatedWatermark
    {

        /// <summary>
        /// The getter creates an empty list when this is null, so readers never get null even after
        /// the setter is given null.
        /// </summary>
        private List<TemplatedOption> m_templatedInfos;

        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable = false)]
        public List<TemplatedOption> TemplatedOptions
        {
            get
            {
                if (m_templatedInfos == null)
                    m_templatedInfos = new List<TemplatedOption>();
                return this.m_templatedInfos;
            }
            set
            {
                this.m_templatedInfos = value;
            }
        }
    }
    
    /// <remarks/>
    public class TemplatedOption
    {

        private string m_name;
        private string m_displayString;
        /// <summary>
        /// Set only by Initialize, where it also builds the command text and the resource keys.
        /// </summary>
        private string m_id;
        private string m_command;
        private string m_description;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string Name
        {
            get
            {
                return this.m_name;
            }
            set
            {
                this.m_name = value;
            }
        }

        /// <remarks/>
        public string Description
        {
            // Read-only. Stays null until Initialize runs, as do Command and DisplayString.
            get
            {
                return m_description;
            }
        }

        /// <remarks/>
        public string Command
        {
            get
            {
                return this.m_command;
            }
        }

        /// <remarks/>
        public string DisplayString
        {
            get
            {
                return this.m_displayString;
            }
        }

        /// <summary>
        /// This is our special initialise function that we use only for the templated Options
        /// </summary>
        /// <param name="id">The id of the templated option</param>
        /// <param name="context">Context required for string lookup on the temnplated strings</param>
        public void Initialize(string id, IContext context)
        {
            m_id = id;
            // Example: id WM1 gives the command {WM1}.
            m_command = "{" + m_id + "}";
            // Both lookups block on .Result. The description uses the id with "_Description"
            // appended as its key.
            m_displayString = context.StringResources.GetStringResourceAsync(m_id).Result;
            m_description = context.StringResources.GetStringResourceAsync(m_id + "_Description").Result;
        }
    }

    /// <summary>
    /// a class that wraps and encapsulates a Watermark FeatureModel
    ///         
    /// The ViewModel's purpose is to expose the model objects in a hierarchical way. It does not contain a SelectedModelIndex 
    /// directly. Events are propogated up to the ViewModel from the Model by the View through databinding.
    /// </summary>
    public class WatermarkFeatureViewModelVer2 : WatermarkFeatureViewModel
    {
        /// <summary>
        /// Holds the latest watermark created by EditNewText or EditNewImage, so SetSelectedWM can
        /// select it again.
        /// </summary>
        private WatermarkOptionViewModelver2 DirtyNewWM
        {
            get;
            set;
        }

        #region Properties

        /// <summary>
        /// Button captions cached on first use. A lookup that returns an empty string is repeated
        /// on every read, because IsNullOrEmpty treats it as not loaded.
        /// </summary>
        string m_Addtxt;
        string m_Oktxt;

        /// <summary>
        /// Property: Return the text to display in Add/OK button
        /// </summary>
        public string AddOkSwitchingText
        {
            get
            {
                string rtnString = null;

                // Shows PB_ADD while a newly created watermark is in progress, otherwise PB_OK.
                if (IsNewWMCreated)
                {
                    if( string.IsNullOrEmpty(m_Addtxt))
                    {
                        m_Addtxt = Context.StringResources.GetStringResourceAsync("PB_ADD").Result;
                    }

                    rtnString = m_Addtxt;
                }
                else
                {
                    if (string.IsNullOrEmpty(m_Oktxt))
                    {
                        m_Oktxt = Context.StringResources.GetStringResourceAsync("PB_OK").Result;
                    }

                    rtnString = m_Oktxt;
                }

                return rtnString;
            }
        }

        ICommand m_selectedWMCancelCmd;
        /// <summary>
        /// Defines a command for show watermark
        /// </summary>
        public virtual ICommand CancelSelectedWM
        {
            get
            {
                // Created on first read and reused. It reverts the selection and first-page usage
                // to their snapshots, then invokes CloseAction if one is set.
                return m_selectedWMCancelCmd ??
                    (m_selectedWMCancelCmd = new Vallania.Commands.RelayCommand<object>(param =>
                            {
                                RevertChanges();
                                if (CloseAction != null)
                                    CloseAction.Invoke();
                            }));
            }
        }

        /// <summary>
        /// Variable to enable/disable Delete button
        /// </summary>
        public bool CanDeleteSelected
        {
            get
            {
                bool rtnVal = false;

                // Delete needs a mutable selection and no delete already running. The
                // IsDeleteOperationInProgress setter raises the change notification for this
                // property.
                if ((SelectedOption != null) && ((SelectedOption as WatermarkOptionViewModelver2).IsMutable) && (!m_IsDeleteOperationInProgress))
                {
                    rtnVal = true;
                }

                return rtnVal;
            }
        }

        /// <summary>
        /// Property: To enable/disable 'edit' button.
        /// </summary>
        public bool CanEditSelected
        {
            get
            {
                bool rtnVal = false;

                // Edit needs only a mutable selection. IsMutable is false for excluded watermarks.
                if ((SelectedOption != null) && ((SelectedOption as WatermarkOptionViewModelver2).IsMutable))
                {
                    rtnVal = true;
                }

                return rtnVal;
            }
        }

        /// <summary>
        /// Property: Holds the action to be taken when dialog closes.
        /// </summary>
        public System.Action CloseAction
        {
            get;
            set;
        }

        /// <summary>
        /// Property: Flag to show Delete operation is in progress.
        /// </summary>
        bool m_IsDeleteOperationInProgress;
        public bool IsDeleteOperationInProgress
        {
            get { return m_IsDeleteOperationInProgress; }
            set
            {
                // Notifies only on a real change, and raises CanDeleteSelected because that getter
                // reads this flag.
                if (value != m_IsDeleteOperationInProgress)
                {
                    m_IsDeleteOperationInProgress = value;
                    OnPropertyChanged("CanDeleteSelected");
                }
            }
        }

        /// <summary>
        /// Property: When new watermark is created
        /// </summary>
        public bool IsNewWMCreated
        {
            get;
            set;
        }

        /// <summary>
        /// Counts every entry in Options. Example: at 31 options IsNewCreationPermitted is true; at
        /// 32 it is false.
        /// </summary>
        private const int MAXWMCOUNT = 32;
        /// <summary>
        /// Property: To enable 'Add' button
        /// A max of 32 WMs are allowed
        /// </summary>
        public bool IsNewCreationPermitted
        {
            get
            {
                bool rtnVal = false;
                if (Options.Count < MAXWMCOUNT)
                {
                    rtnVal = true;
                }
                return rtnVal;
            }
        }

        /// <summary>
        /// Checks if save operation is not in progress
        /// </summary>
        bool m_IsSaveIsInProgress;
        public bool IsSaveIsInProgress
        {
            get { return m_IsSaveIsInProgress; }
            set
            {
                // Raises IsSaveOKEnabled because that getter reads this flag.
                if (value != m_IsSaveIsInProgress)
                {
                    m_IsSaveIsInProgress = value;
                    OnPropertyChanged("IsSaveOKEnabled");
                }
            }
        }

        /// <summary>
        /// Property: To check Ok button enabled/disabled
        /// </summary>
        public bool IsSaveOKEnabled
        {
            get
            {
                bool rtnVal = false;
                // Needs a non-empty title and no save running. An image also needs a non-empty
                // file name and IsValidImagePath true, while text passes on the title alone.
                // Example: an image titled Logo with no file name gives false.
                if ((SelectedWatermark != null) && (!string.IsNullOrEmpty(SelectedWatermark.Title)) && (!m_IsSaveIsInProgress))
                {
                    if ((SelectedWatermark.IsImage) && (!string.IsNullOrEmpty((SelectedWatermark.ImageFileName))) && ((SelectedWatermark as WatermarkOptionViewModelver2).IsValidImagePath == true))
                    {
                        rtnVal = true;
                    }
                    else if (SelectedWatermark.IsText)
                    {
                        rtnVal = true;
                    }
                }
                return rtnVal;
            }
            // The assigned value is ignored; assigning anything just asks bound views to re-read
            // the computed getter.
            set
            {
                OnPropertyChanged("IsSaveOKEnabled");
            }
        }

        /// <summary>
        /// Variable to know which radiobutton of texttab is selected
        /// </summary>
        bool m_IsTextWMSelected = true;
        /// <summary>
        /// Plain flag with no change notification.
        /// </summary>
        public bool IsTextWMSelected
        {
            get { return m_IsTextWMSelected; }
            set { m_IsTextWMSelected = value; }
        }

        /// <summary>
        /// Property to backup the last selected WaterMark view model
        /// </summary>
        public IWatermarkOptionViewModel LastSelectedWaterMark
        {
            // RevertChanges restores the selection from this value. It and LastUsageValue must be
            // captured before the dialog changes anything for the revert to restore the earlier
            // state.
            get;
            set;
        }

        /// <summary>
        /// Property to backup the last Usage first page selected value
        /// </summary>
        public bool LastUsageValue
        {
            get;
            set;
        }

        /// <summary>
        /// Property to populate the selected watermark options
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }

            set
            {
                // Assigning the current selection again does nothing and raises no notification.
                // Otherwise edit and delete enablement are re-announced, since both read the
                // selection.
                if (SelectedOption != value)
                {
                    base.SelectedOption = value;
                    OnPropertyChanged("CanEditSelected");
                    OnPropertyChanged("CanDeleteSelected");
                }
            }
        }

        public System.Action UpdateAction
        {
            get;
            set;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Gets the type used for the option view models
        /// </summary>
        protected override Type OptionViewModelType
        {
            get
            {
                // The casts to WatermarkOptionViewModelver2 in CanDeleteSelected, CanEditSelected
                // and IsSaveOKEnabled rely on options being of this type.
                return typeof(WatermarkOptionViewModelver2);
            }
        }

        /// <summary>
        /// Selects the newly created watermark
        /// </summary>
        public void SetSelectedWM()
        {
            // Announces IsNewCreationPermitted because a new entry changed the option count, then
            // selects DirtyNewWM. DirtyNewWM is null if no new watermark was created.
            OnPropertyChanged("IsNewCreationPermitted");
            SelectedWatermark = DirtyNewWM;
        }

        /// <summary>
        /// Cancel Changes of WaterMark by EditCancel
        /// </summary>
        public void CancelChanges(object sender = null, CancelEventArgs e = null)
        {
            // Does nothing unless an edit is in progress. The (object, CancelEventArgs) signature
            // lets it be attached to a closing event.
            if (this.IsEditing)
            {
                this.EditCancel();
            }
        }

        /// <summary>
        /// Deletes an existing watermark
        /// </summary>
        public override void DeleteSelectedWatermark()
        {
            // Set first so CanDeleteSelected turns false during the operation; both branches below
            // clear it again.
            IsDeleteOperationInProgress = true;
            IWatermarkOptionViewModel wmOption = null;
            IWatermarkOptionViewModel selectThisOption = null;

            IWatermarkOptionViewModel selWatermark = SelectedWatermark;

            wmOption = selWatermark;
            // Empty or immutable watermarks are not deleted; for them only the flag is cleared.
            if ((selWatermark != null) && (!wmOption.IsEmpty) && (wmOption.IsMutable))
            {
                // With more than two options, the first entry is captured before removal as the
                // next selection. Otherwise the first entry remaining after removal is used.
                if (Options.Count > 2)
                {
                    int ndx = Options.IndexOf(wmOption as OptionViewModelBase);
                    selectThisOption = Options[0] as IWatermarkOptionViewModel;
                }
                else
                {
                    selectThisOption = null;
                }

                // The stored list is re-read from the queue on each delete. Entries are matched by
                // comparing the option Name with the stored ID's string form.
                List<StoredWatermark> list = LoadWaterMarkFromQueuePropertyBag();

                bool isSelectedMarkListed = false;

                foreach (StoredWatermark watermark in list)
                {
                    if (wmOption.Name.Equals(watermark.ID.ToString()))
                    {
                        // Removing during foreach works only because the loop breaks at once;
                        // enumerating a List on after a change throws.
                        list.Remove(watermark);
                        isSelectedMarkListed = true;
                        break;
                    }
                }

                // The queue is rewritten only when a stored entry matched, but the option is
                // removed from Options either way.
                if (isSelectedMarkListed)
                {
                    ModifyWatermarkIntoQueue(list);
                }

                Options.Remove(wmOption);
                IsDeleteOperationInProgress = false;
                if (selectThisOption != null)
                {
                    SelectedWatermark = selectThisOption;
                }
                else
                {
                    SelectedWatermark = Options[0] as IWatermarkOptionViewModel;
                }

                // Both notifications are needed because the option count changed.
                OnPropertyChanged("Options");
                OnPropertyChanged("IsNewCreationPermitted");
            }
            else
            {
                IsDeleteOperationInProgress = false;
            }
        }

        /// <summary>
        /// Cancels the edit session
        /// </summary>
        public override void EditCancel()
        {
            // Without a backup, cancelling deletes the selected watermark instead of restoring
            // anything.
            if (null != BackupWatermark)
            {
                if (Options.Contains(SelectedWatermark as OptionViewModelBase)) 
                {
                    // For a new watermark, the selection moves to the backup first, so the new
                    // entry is no longer selected when it is disposed and removed by index.
                    if (IsNewWMCreated)
                    {
                        int idx = Options.IndexOf(SelectedWatermark as OptionViewModelBase);
                        SelectedWatermark = BackupWatermark;//To make sure newWM is deselected
                        Options[idx].Dispose();
                        Options.RemoveAt(idx);
                    }
                    else
                    {
                        // For an edited existing watermark, its content becomes a copy of the
                        // backup's content and it is re-initialized from the backup's model. The
                        // selection then passes through the backup and back to this list entry.
                        IWatermarkOptionViewModel restoredWM = SelectedWatermark;
                        SelectedWatermark.Content = BackupWatermark.Content.Copy(); 
                        SelectedWatermark.Initialize(BackupWatermark.Model, this, null, null, Context, null, null);
                        SelectedWatermark = BackupWatermark;//To bring the ticket back
                        SelectedWatermark = restoredWM;//The restored WM is the one in the list
                    }
                }
                BackupWatermark = null;
                OnPropertyChanged("SelectedWatermark");
                OnPropertyChanged("SelectedOption");
            }
            else
            {
                DeleteSelectedWatermark();
            }
            // Cleared on every path, including the delete fallback.
            IsEditing = false;
        }

        /// <summary>
        /// Provides watermark text fields
        /// </summary>
        public override void EditNewText(string title, string text)
        {
            WatermarkOptionViewModelver2 viewModel = new WatermarkOptionViewModelver2();
            
            // The new text option is built from the OptionText model with stored text content.
            // Defaults are applied and the text is emptied before it is added and selected.
            viewModel.Initialize(PageWatermarkFeatureModel.OptionText, this, null, null, Context, null, null);
            viewModel.Content = Storage.CreateText(title, text);
            viewModel.Default();
            viewModel.TextString = "";         
            Options.Add(viewModel);
            DirtyNewWM = viewModel;
            // If the previous selection is not a WatermarkOptionViewModelver2, the backup is null.
            // EditCancel then deletes this new entry through DeleteSelectedWatermark.
            BackupWatermark = SelectedWatermark as WatermarkOptionViewModelver2;
            SelectedWatermark = viewModel;
            IsEditing = true;
        }

        /// <summary>
        /// Provides watermark image fields
        /// </summary>
        public override void EditNewImage(string title, string filename)
        {
            WatermarkOptionViewModelver2 viewModel = new WatermarkOptionViewModelver2();
            
            // Same sequence as EditNewText but with image content, and without clearing
            // TextString.
            viewModel.Initialize(PageWatermarkFeatureModel.OptionImage, this, null, null, Context, null, null);
            viewModel.Content = Storage.CreateImage(title, filename);
            viewModel.Default();
            Options.Add(viewModel);
            DirtyNewWM = viewModel;
            BackupWatermark = SelectedWatermark as WatermarkOptionViewModelver2;
            SelectedWatermark = viewModel;
            IsEditing = true;
        }

        /// <summary>
        /// Saves all the watermark fields
        /// </summary>
        public override void EditSave()
        {
            // Offsets are clamped into their parameter's Min/Max before the base save. Example:
            // with a maximum of 1000 and an offset of 1500, 1000 is saved.
            if (SelectedWatermark.OffsetHeight > SelectedWatermark.OffsetHeightParam.MaxValue)
            {
                SelectedWatermark.OffsetHeight = SelectedWatermark.OffsetHeightParam.MaxValue;
            }
            else if (SelectedWatermark.OffsetHeight < SelectedWatermark.OffsetHeightParam.MinValue)
            {
                SelectedWatermark.OffsetHeight = SelectedWatermark.OffsetHeightParam.MinValue;
            }

            if (SelectedWatermark.OffsetWidth > SelectedWatermark.OffsetWidthParam.MaxValue)
            {
                SelectedWatermark.OffsetWidth = SelectedWatermark.OffsetWidthParam.MaxValue;
            }
            else if (SelectedWatermark.OffsetWidth < SelectedWatermark.OffsetWidthParam.MinValue)
            {
                SelectedWatermark.OffsetWidth = SelectedWatermark.OffsetWidthParam.MinValue;
            }


            base.EditSave();
        }


        /// <summary>
        /// Revert the last selected watermark and Use() first page option
        /// </summary>
        public virtual void RevertChanges()
        {
            // Restores the selection and the first-page-only usage toggle from the values captured
            // earlier.
            SelectedWatermark = LastSelectedWaterMark;
            SubFeatures["lorriria:Usage"].Options["lorriria:FirstPageOnly"].IsSelectedToggle = LastUsageValue;
        }


        public virtual void SavePredefinedWMs()
        {
            // Turns OK off while the save runs; it is turned back on at the end.
            IsSaveIsInProgress = true;

            List<StoredWatermark> list = LoadWaterMarkFromQueuePropertyBag();

            bool isSelectedMarkListed = false;
            foreach (StoredWatermark watermark in list)
            {
                // The selected watermark's placement, border, offset, title, resource and
                // transparency values are copied onto the stored entry with the same ID. Font,
                // color, angle and text are copied only when that entry is a text watermark. If no
                // entry matches, nothing is written.
                if (SelectedWatermark.Name.Equals(watermark.ID.ToString()))
                {
                    watermark.Border = SelectedWatermark.Border;
                    watermark.BorderOffset = SelectedWatermark.BorderOffset;
                    watermark.BorderWidth = SelectedWatermark.BorderWidth;
                    watermark.BorderDashLength = SelectedWatermark.BorderDashLength;
                    watermark.Placement = SelectedWatermark.Placement;
                    watermark.OffsetHeight = SelectedWatermark.OffsetHeight;
                    watermark.OffsetWidth = SelectedWatermark.OffsetWidth;

                    // Update the Text info
                    watermark.ResourceID = SelectedWatermark.Content.ResourceID;
                    watermark.Title = SelectedWatermark.Title;
                    watermark.TitleResourceID = SelectedWatermark.Content.TitleResourceID;
                    watermark.TransparencyPercent = SelectedWatermark.TransparencyPercent;
                    if (watermark is StoredTextWatermark)
                    {
                        (watermark as StoredTextWatermark).Angle = SelectedWatermark.TextAngle;
                        (watermark as StoredTextWatermark).Color = SelectedWatermark.TextColor;
                        (watermark as StoredTextWatermark).FontData = SelectedWatermark.TextFontData;
                        (watermark as StoredTextWatermark).FontName = SelectedWatermark.TextFontName;
                        (watermark as StoredTextWatermark).FontSize = SelectedWatermark.TextFontSize;
                        (watermark as StoredTextWatermark).IsBold = SelectedWatermark.IsBold;
                        (watermark as StoredTextWatermark).IsItalic = SelectedWatermark.IsItalic;
                        (watermark as StoredTextWatermark).IsOutline = SelectedWatermark.IsOutline;
                        (watermark as StoredTextWatermark).TextString = SelectedWatermark.TextString;
                    }


                    isSelectedMarkListed = true;
                    break;
                }
            }

            if (isSelectedMarkListed)
                ModifyWatermarkIntoQueue(list);

            IsSaveIsInProgress = false;
        }



        #endregion

        #region Additional Helpers

        /// <summary>
        /// Reads the queue's watermark stream and deserializes it into StoredWatermarks, tagging
        /// each entry with Queue as its source. Returns an empty list, never null, when the stream
        /// is missing or empty, the property is not found, or the list is null.
        /// </summary>
        List<StoredWatermark> LoadWaterMarkFromQueuePropertyBag()
        {
            List<StoredWatermark> rtnList = null;
            StoredWatermarks values = null;
            try
            {
                Stream wmContent = null;
                // Storage is cast to WatermarkStore to reach its stream manager. The using block
                // disposes the stream after deserializing.
                using (wmContent = (this.Storage as Vallania.Watermarks.WatermarkStore).WatermarkStreamManager.FetchStream(Vallania.Watermarks.StorageOperation.Load, PropertyBagType.Queue))
                {
                    if ((wmContent != null) && (wmContent.Length > 0))
                    {
                        values = XmlSerialization.Deserialize<StoredWatermarks>(wmContent, null);
                    }
                }
            }
            catch (PropertyNotFoundException e)
            {
                string.Format("Could not load {0} marks\n\nError: {1}\n Stack: {2}", PropertyBagType.Queue.ToString(), e.ToString(), e.StackTrace);
            }
            
            if ((values != null) && (values.List != null))
            {
                foreach (StoredWatermark wm in values.List)
                {
                    wm.Source = PropertyBagType.Queue;
                }

                rtnList = values.List;
            }
            else
            {
                rtnList = new List<StoredWatermark>();
            }

            return rtnList;
        }

        /// <summary>
        /// Copies the given list into a new StoredWatermarks, serializes it to an XML string and
        /// stores it as the Watermarks property. Any exception from serializing or writing is
        /// caught and ignored, so the caller gets no result either way.
        /// </summary>
        void ModifyWatermarkIntoQueue(List<StoredWatermark> listofWatermarks)
        {
            PowerShellAPIs powershell = new PowerShellAPIs(this.Context);

            if (powershell != null)
            {
                StoredWatermarks values = new StoredWatermarks();
                if (values != null)
                {
                    values.List = new List<StoredWatermark>();
                    string result = null;
                    foreach (StoredWatermark storedWM in listofWatermarks)
                    {
                        values.List.Add(storedWM);
                    }


                    try
                    {
                        result = XmlSerialization.SerializeToString(values, (string)null);
                        powershell.SetPropertyValueOf("Watermarks", result);
                    }
                    catch (Exception)
                    {
                    }


                }
            }

        }

        #endregion
    }
}
