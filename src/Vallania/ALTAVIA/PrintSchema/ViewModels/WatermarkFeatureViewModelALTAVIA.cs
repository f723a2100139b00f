/*
 * Drives the watermark list and editor: it decides which buttons are enabled, creates, edits,
 * cancels and deletes watermark options, and writes deletions back to the print queue's stored
 * watermark list. EditNewText and EditCurrent keep the previous or pre-edit watermark in
 * BackupWatermark, which EditCancel uses to restore the prior state. EditNewText also keeps the
 * new text watermark in DirtyNewTextWM for AddToList. Deletion reads the serialized list from the
 * queue property bag, removes the matching ID and serializes the list back. Selection changes
 * raise the notices that the Can* properties depend on.
 */
using System;
using System.Collections.Generic;
using Vallania.PrintSchema.ViewModels;
using Vallania.Watermarks;
using Vallania.PrintConfig.Exceptions;
using static Vallania.Watermarks.WatermarkStore;
using Vallania.PrinterExtension.Serialization;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    public class WatermarkFeatureViewModelALTAVIA : WatermarkFeatureViewModelVer2
    {

        private bool m_IsDeleteButtonClicked;
        private bool m_IsSaveOKButtonClicked;

        /// <summary>
        /// Upper bound on list size: the New button stays enabled only while Options has fewer than
        /// 32 entries.
        /// </summary>
        private const int MAXWMCOUNT = 32;

        public bool CanEditSelected
        {
            get
            {
                bool canedit = false;
                if (this.Context != null)
                {
                    WatermarkOptionViewModelALTAVIA option = this.SelectedOption as WatermarkOptionViewModelALTAVIA;
                    if ((option != null) && (option.Content != Vallania.PrintSchema.ViewModels.WatermarkOptionViewModel.NullWatermark.Instance) && (option.IsMutable))
                    {
                        canedit = true;
                        // A watermark whose BaseName matches one of these fixed identifiers can be
                        // selected but never edited, and through CanDeleteSelected it cannot be
                        // deleted either.
                        if (option.BaseName.Equals("2311bee9-60a1-4a13-9083-9381d5deadd9") ||
                            option.BaseName.Equals("41882cd2-50bc-4f4e-9bd1-a6f1a25b8fab") ||
                            option.BaseName.Equals("5e903e8c-34ee-4171-9c18-6baeb196b35a") ||
                            option.BaseName.Equals("46acb7c8-9a58-4ee1-80a4-f604fff92c12") ||
                            option.BaseName.Equals("74bab23b-f06e-49ae-96b3-de9496408396") ||                            
                            option.BaseName.Equals("a9b31483-36c5-4419-bce2-27949e7e069a") ||
                            option.BaseName.Equals("958fc8f2-3131-472f-a5ea-32a69f4d4ad1"))
                        {
                            canedit = false;
                        }
                    }
                }
                return canedit;
            }
        }

        /// <summary>
        /// Same test as CanEditSelected without the fixed-identifier exclusion, so those watermarks
        /// still allow the first-page-only choice.
        /// </summary>
        public bool Can1stPageOnlySelected
        {
            get
            {
                bool canedit = false;
                if (this.Context != null)
                {
                    WatermarkOptionViewModelALTAVIA option = this.SelectedOption as WatermarkOptionViewModelALTAVIA;
                    if ((option != null) && (option.Content != Vallania.PrintSchema.ViewModels.WatermarkOptionViewModel.NullWatermark.Instance) && (option.IsMutable))
                    {
                        canedit = true;
                    }
                }
                return canedit;
            }
        }

        public bool CanDeleteSelected
        {
            get
            {
                bool candel = false;
                // Delete is offered only for editable watermarks and is hidden while a delete
                // runs, because DeleteSelectedWatermark sets IsDeleteButtonClicked for its
                // duration.
                if (CanEditSelected == true)
                {                                        
                    if (m_IsDeleteButtonClicked == false)
                    {
                        candel = true;
                    }
                }
                return candel;
            }
        }

        public bool IsSaveOKButtonEnabled
        {
            get
            {
                bool IsSaveOKButtonEnabled = false;
                var currentOption = this.SelectedWatermark;
                if ((currentOption != null) &&
                     (currentOption.Content != Vallania.PrintSchema.ViewModels.WatermarkOptionViewModel.NullWatermark.Instance))
                {
                    if (!String.IsNullOrEmpty(currentOption.TextString))
                    {
                        if (this.IsSaveIsInProgress == false)
                        {
                            IsSaveOKButtonEnabled = true;
                        }
                    }
                }
                return IsSaveOKButtonEnabled;
            }
            // The assigned value is ignored; setting this only raises the change notice so
            // bindings re-read the getter, which WatermarkOptionViewModelALTAVIA does when its
            // text changes.
            set
            {
                OnPropertyChanged("IsSaveOKButtonEnabled");
            }
        }

        public bool IsDeleteButtonClicked
        {
            get
            {
                return m_IsDeleteButtonClicked;
            }
            set
            {
                if (value != m_IsDeleteButtonClicked)
                {
                    m_IsDeleteButtonClicked = value;
                    OnPropertyChanged("CanDeleteSelected");
                }
            }
        }

        public bool IsNewButtonClicked { get; set; }

        public string AddOkButtonText
        {
            get
            {
                string retText;
                if (IsNewButtonClicked == true)
                {

                    // Result blocks the calling thread until the string resource lookup completes.
                    retText = Context.StringResources.GetStringResourceAsync("IDS_Watermark_Add").Result;
                }
                else
                {
                    retText = Context.StringResources.GetStringResourceAsync("IDS_Watermark_Ok").Result;
                }
                return retText;
            }
        }

        public bool IsNewButtonEnabled
        {
            get
            {
                bool IsNewButtonEnabled = false;
                if  (Options.Count  < MAXWMCOUNT)
                {
                    IsNewButtonEnabled = true;
                }
                return IsNewButtonEnabled;
            }
        }

        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                // Notices go out only on an actual change, and only after base.SelectedOption is
                // stored, so the Can* getters see the new option.
                if (base.SelectedOption != value)
                {
                    base.SelectedOption = value;
                    OnPropertyChanged("CanEditSelected");
                    OnPropertyChanged("CanDeleteSelected");
                    OnPropertyChanged("Can1stPageOnlySelected");
                }
            }
        }

        public override void DeleteSelectedWatermark()
        {
            // The flag disables delete while the removal runs and is reset on both paths below.
            IsDeleteButtonClicked = true;
            IWatermarkOptionViewModel resetWatermark = null;
            var selectedWatermark = this.SelectedWatermark;
            if ((selectedWatermark != null) && (!selectedWatermark.IsEmpty && selectedWatermark.IsMutable))
            {
                // With more than two options the first one becomes the fallback selection; both
                // branches below end up selecting Options[0].
                if (Options.Count > 2)
                {
                    resetWatermark = (IWatermarkOptionViewModel)Options[0];
                }
                else
                {
                    resetWatermark = null;
                }

                List<StoredWatermark> listofWatermarks = this.LoadWaterMarkFromQueuePropertyBag();
                bool  IsFoundInQueue = false;
                // Only the first stored entry whose ID string equals the option's Name is removed.
                // Breaking right after Remove keeps the enumerator from advancing over the
                // modified list, which would throw.
                foreach (StoredWatermark temp in listofWatermarks)
                {
                    if (selectedWatermark.Name.Equals(temp.ID.ToString()))
                    {
                        listofWatermarks.Remove(temp);
                        IsFoundInQueue = true;
                        break;
                    }
                }

                // The queue is rewritten only when an entry was actually removed, so options that
                // exist only locally cause no write.
                if (IsFoundInQueue == true)
                {
                    ModifyWatermarkIntoQueue(listofWatermarks);
                }

                IsDeleteButtonClicked = false;

                // Remove from the Options

                if (resetWatermark != null)
                {
                    // The selection is set before the option is taken out of Options.
                    SelectedWatermark = resetWatermark;
                }
                else
                {
                    SelectedWatermark = Options[0] as IWatermarkOptionViewModel;
                }
                Options.Remove(selectedWatermark);
                OnPropertyChanged("Options");
                OnPropertyChanged("IsNewButtonEnabled");
            }
            else
            {
                IsDeleteButtonClicked = false;
            }
        }

        public void AddToList()
        {
            OnPropertyChanged("IsNewButtonEnabled");
            // Selects the watermark that EditNewText created; it is already in Options, so this
            // only refreshes the New button state and the selection.
            SelectedWatermark = DirtyNewTextWM;
        }


        public override void EditCurrent()
        {
            // Create backup of watermark
            BackupWatermark = new WatermarkOptionViewModelALTAVIA();
            // The backup holds a copy of the content and the same model, so later edits to the
            // selected watermark do not reach it; SelectedWatermark must be non-null here.
            BackupWatermark.Content = this.SelectedWatermark.Content.Copy();
            BackupWatermark.Initialize(this.SelectedWatermark.Model, this, context: this.Context);
            IsEditing = true;
        }

        public override void EditCancel()
        {
            IsEditing = false;
            if (BackupWatermark != null)
            {
                int prevIndex = 0;
                IWatermarkOptionViewModel restoredWatermark = null;
                // For a new watermark only its index is recorded, so it can be removed after the
                // selection has moved away; for an existing one the backup content is copied back
                // into the list entry.
                if (this.Options.Contains(SelectedWatermark))
                {
                    if (IsNewButtonClicked == true)
                    {
                        prevIndex = Options.IndexOf(SelectedWatermark);
                    }
                    else
                    {
                        SelectedWatermark.Content = BackupWatermark.Content.Copy();
                        SelectedWatermark.Initialize(BackupWatermark.Model, this, context: this.Context);
                        restoredWatermark = SelectedWatermark;
                    }
                }
                // After cancelling a new watermark, the backup is the watermark selected before
                // EditNewText, so selecting it returns to that earlier choice.
                this.SelectedWatermark = BackupWatermark;
                // The backup brings the ticket back; the restored watermark is the one in the list
                if (restoredWatermark != null)
                {
                    this.SelectedWatermark = restoredWatermark;
                }
                BackupWatermark = null;
                OnPropertyChanged("SelectedWatermark");
                OnPropertyChanged("SelectedOption");
                // The new watermark is disposed and removed only after the selection has moved off
                // it.
                if (IsNewButtonClicked == true)
                {
                    Options[prevIndex].Dispose();
                    Options.RemoveAt(prevIndex);
                }
            }
            else
            {
                // Without a backup there is nothing to restore, so the selected watermark is
                // deleted instead.
                DeleteSelectedWatermark();
            }
        }

        public override void EditNewText(string title, string text)
        {
            WatermarkOptionViewModelALTAVIA newTextWatermark = new WatermarkOptionViewModelALTAVIA();
            // The new option is built on the feature's text option model, and its content comes
            // from the store's CreateText.
            newTextWatermark.Initialize(this.PageWatermarkFeatureModel.OptionText, this, context: this.Context);

            // Create text resource
            newTextWatermark.Content = this.Storage.CreateText(title, text);
            // Use defaults

            newTextWatermark.Default();
            // After Default the option's TextString is empty, since
            // WatermarkOptionViewModelALTAVIA.Default clears it whenever the content is not empty.
            this.Options.Add(newTextWatermark);
            DirtyNewTextWM = newTextWatermark;
            // The previous selection becomes the backup, or null when it is not a
            // WatermarkOptionViewModelALTAVIA; with a null backup, EditCancel deletes the new
            // watermark instead of restoring.
            BackupWatermark = SelectedWatermark as WatermarkOptionViewModelALTAVIA;
            this.SelectedWatermark = newTextWatermark;
            IsEditing = true;            
        }

        
        /// <summary>
        /// Names WatermarkOptionViewModelALTAVIA as the option type, matching the casts to that
        /// type throughout this class.
        /// </summary>
        protected override Type OptionViewModelType
        {
            get
            {
                return (typeof(WatermarkOptionViewModelALTAVIA));
            }
        }

        private WatermarkOptionViewModelALTAVIA BackupWatermark { get; set; }
        private WatermarkOptionViewModelALTAVIA DirtyNewTextWM { get; set; }

        private void ModifyWatermarkIntoQueue(List<StoredWatermark> listofWatermarks)
        {
            PowerShellAPIs queue = new PowerShellAPIs(this.Context);
            if (queue != null)
            {
                // Every entry of the passed list is copied into a fresh StoredWatermarks, which is
                // serialized as a whole to replace the queue's Watermarks property.
                var watermarks = new StoredWatermarks();
                if (watermarks != null)
                {
                    watermarks.List = new List<StoredWatermark>();

                   
                    string value = null;

                    foreach (var wm in listofWatermarks)
                    {
                        watermarks.List.Add(wm);
                    }

                    // Serialize the values and store them in PrintTicket properties
                    try
                    {
                        // Any exception from serialization or the property write is caught and
                        // dropped, so the caller continues as if the list had been stored.
                        value = XmlSerialization.SerializeToString(watermarks);
                        queue.SetPropertyValueOf("Watermarks", value);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private List <StoredWatermark> LoadWaterMarkFromQueuePropertyBag()
        {
            List<StoredWatermark> watermarkList = null;
            StoredWatermarks watermarks = null;

            System.IO.Stream inStream = null;
            try
            {
                // The using block disposes the stream. An empty or missing stream leaves
                // watermarks null, and PropertyNotFoundException is treated the same as no stored
                // list.
                using (inStream = (this.Storage as Vallania.Watermarks.WatermarkStore).WatermarkStreamManager.FetchStream(StorageOperation.Load, PropertyBagType.Queue))
                {
                    if ((inStream != null) && (inStream.Length > 0))
                    {
                        watermarks = XmlSerialization.Deserialize<StoredWatermarks>(inStream);
                    }
                }
            }
            catch (PropertyNotFoundException)
            {
            }

            // Each loaded entry is tagged as coming from the queue bag; the method never returns
            // null, only an empty list when nothing was stored.
            if ((watermarks != null) && (watermarks.List != null))
            {
                foreach (var wm in watermarks.List)
                {
                    wm.Source = PropertyBagType.Queue;
                }
                watermarkList = watermarks.List;
            }
            else
            {
                watermarkList = new List<StoredWatermark>();
            }
            return watermarkList;            
        }

    }
}
