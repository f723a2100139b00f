namespace Vallania.PrintSchema.ViewModels
{
   using Vallania.Commands;
   using Vallania.DriverProperties;
   using Vallania.Overlays;
   using Vallania.Overrides;
   using Vallania.PrintSchema.Models;
   using Vallania.PrintSchema.Models.Custom;
   using System;
   using System.Collections.Generic;
   using System.Linq;
   using System.Windows.Input;

   /// <summary>
   /// View Model for the overlay feature.
   /// </summary>
   public class OverlayFeatureViewModel : FeatureViewModelBase, IOverlayFeatureViewModel
   {
      /// <summary>
      /// Backing field for CancelCustomCommand
      /// </summary>
      private ICommand m_cancelCustomCmd;

      /// <summary>
      /// Backing field for CancelOverlayCommand
      /// </summary>
      private ICommand m_cancelOverlayCmd;

      /// <summary>
      /// Backing field for DeleteCommand
      /// </summary>
      private ICommand m_deleteCmd;

      /// <summary>
      /// Backup of the selected overlay, restored on cancel
      /// </summary>
      public OverlaySubOptionViewModel BackUpCustomOverlay { get; set; }

      /// <summary>
      /// The storage that holds the overlays; handing it in loads it and lists its overlays
      /// </summary>
      public IOverlayStore Storage
      {
         get
         {
            return m_storage;
         }
         set
         {
            if ((m_storage = value) != null)
            {
               m_storage.Load();
            }
            (this.SubFeatures["lorriria:Overlay"] as OverlaySubFeatureViewModel).ResetOptions();
            this.Options = null;
         }
      }

      /// <summary>
      /// Backing field for Storage
      /// </summary>
      private IOverlayStore m_storage;
      
      /// <summary>
      /// Backup of the selected layering option, restored on cancel
      /// </summary>
      public IOptionViewModel BackUpOverlayLayering { get; set; }
      
      /// <summary>
      /// Backup of the selected overlay option, restored on cancel
      /// </summary>
      public IOptionViewModel BackUpOverlayOption { get; set; }

      /// <summary>
      /// holds the overlay name string when creating an overlay
      /// </summary>
      private string m_CustomOverlayName = "";

      /// <summary>
      /// Command that cancels the creation of a custom overlay
      /// </summary>
      public virtual ICommand CancelCustomCommand
      {
         get
         {
            return m_cancelCustomCmd ?? (m_cancelCustomCmd = new RelayCommand<Object>(
                  ((o) => {
                     //reset the overlay name in the print ticket property override
                     this.Context.PrintQueueData.Parameters["lorriria:DocumentOverlayName"].Value = CustomOverlayName = "";

                     //set default option back to none
                     this.SelectedOption = this.Options["lorriria:None"];
                     if (CloseWindowAction != null)
                     {
                        CloseWindowAction();
                     }
                  })));
         }
      }

      /// <summary>
      /// Command that restores the backed up overlay settings and closes the window
      /// </summary>
      public virtual ICommand CancelOverlayCommand
      {
         get
         {
            return m_cancelOverlayCmd ?? (m_cancelOverlayCmd = new RelayCommand<Object>(
                  ((o) =>
                  {
					 (SubFeatures["lorriria:Overlay"] as OverlaySubFeatureViewModel).ResetOptions();
					this.Options = null;
                     this.SelectedOption = this.Options.FirstOrDefault(x => x.Name == this.BackUpOverlayOption.Name);
                     this.SubFeatures["lorriria:Overlay"].SelectedOption = this.SubFeatures["lorriria:Overlay"].Options.FirstOrDefault(x => this.BackUpCustomOverlay != null && x.Name == this.BackUpCustomOverlay.Name);
                     SubFeatures["lorriria:Layering"].SelectedOption = BackUpOverlayLayering;
                     if (CloseWindowAction != null)
                     {
                        CloseWindowAction();
                     }
                  })));
         }
      }


      /// <summary>
      /// Gets or sets the action to invoke when the window to be closed
      /// </summary>
      public virtual Action CloseWindowAction { get; set; }

      /// <summary>
      /// get and set the overlay name when creating an overlay
      /// </summary>
      public virtual string CustomOverlayName
      {
         get
         {
            return m_CustomOverlayName;
         }
         set
         {
            if (value != m_CustomOverlayName)
            {
               if (string.IsNullOrWhiteSpace(value))
               {
                  m_CustomOverlayName = string.Empty;
                  OnPropertyChanged("CustomOverlayName");
               }
               else
               {
                  m_CustomOverlayName = value;
                  this.Context.PrintQueueData.Parameters["lorriria:DocumentOverlayName"].Value = GenerateOverlayName();
               }
            }
         }
      }

      /// <summary>
      /// Command that deletes the selected overlay
      /// </summary>
      public ICommand DeleteCommand
      {
         get
         {
            return m_deleteCmd ?? (m_deleteCmd = new RelayCommand<Object>(
                  ((o) =>
                  {
                     OverlaySubFeatureViewModel vm = this.SubFeatures["lorriria:Overlay"] as OverlaySubFeatureViewModel;
                     if (vm != null)
                     {
                        vm.DeleteOverlay();

                        //if the overlay options list is empty
                        if (vm.Options.Count == 0)
                        {
                           //set overlay to none
                           if (this.Options["lorriria:Include"] == this.SelectedOption)
                           {
                              this.SelectedOption = this.Options["lorriria:None"];
                           }
                           //remove the included option
                           this.Options.Remove(this.Options["Include"]);
                           OnPropertyChanged("Options");
                        }
                     }
                  })));
         }
      }

      /// <summary>
      /// Sets and returns the selected option; updates the overlay name and the previewed overlay.
      /// </summary>
      public override IOptionViewModel SelectedOption
      {
         get
         {
            return base.SelectedOption;
         }
         set
         {
            base.SelectedOption = value;
            //if create new overlay is selected, generate the overlay name based on current values, populate the print ticket override with it
            if (this.Options["lorriria:Create"] != null && this.Options["lorriria:Create"].IsSelected)
            {
               if (this.Storage != null)
               {
                  (this.Model as OverlayModel).CreationDirectory = this.Storage.OverlayPath;
               }
               this.Context.PrintQueueData.Parameters["lorriria:DocumentOverlayName"].Value = GenerateOverlayName();
            }


            if (this.SubFeatures["lorriria:Overlay"].SelectedOption == null && this.SubFeatures["lorriria:Overlay"].Options.Count > 0)
            {
               //this is needed to display the preview image of the overlay
               this.SubFeatures["lorriria:Overlay"].SelectedOption = this.SubFeatures["lorriria:Overlay"].Options[0];
            }
         }
      }

      /// <summary>
      /// If create overlay is selected and no name is given, generate the default name
      /// </summary>
      /// <param name="committing"></param>
      /// <returns></returns>
      public override bool Commit(bool committing)
      {
         if (SelectedOption != null && SelectedOption.Name.Equals("lorriria:Create") && string.IsNullOrEmpty(CustomOverlayName))
         {
             CustomOverlayName = string.Format("{0}{1}", DateTime.Now.ToString("MM/dd/yy"), DateTime.Now.ToString("hh:mm:ss tt"));
         }
         return base.Commit(committing);
      }


      /// <summary>
      /// Need to back up the backup options in case user selects cancel
      /// </summary>
      public virtual void CreateBackUp()
      {
         this.BackUpOverlayOption = this.SelectedOption;
         this.BackUpOverlayLayering = this.SubFeatures["lorriria:Layering"].SelectedOption;
         this.BackUpCustomOverlay = this.SubFeatures["lorriria:Overlay"].SelectedOption as OverlaySubOptionViewModel;
      }

      /// <summary>
      /// Populates the overlay viewmodels
      /// </summary>
      protected override void PopulateOptions()
      {
         this.Options = base.BuildOptionList();
         IViewModelFactory factory = this.Context.PrintQueueData.ViewModelFactory;

         if (this.Model != null)
         {
            foreach (var opt in this.Model.Options)
            {
               // Adding the "Create" option only when it is Application Mode
               if (opt.Name.Equals("lorriria:Create"))
               {
                  if (this.Context.PrintQueueData.IsApplicationContext)
                  {
                     IOptionViewModel optVm = factory.BuildOptionViewModel(this, opt, this.Context);
                     this.Options.Add(optVm);
                  }
               }
               else if (opt.Name.Equals("lorriria:Include"))
               {
                  if (this.SubFeatures["lorriria:Overlay"].Options.Count > 0)
                  {
                     IOptionViewModel optVm = factory.BuildOptionViewModel(this, opt, this.Context);
                     this.Options.Add(optVm);
                  }
               }
               else
               {
                  IOptionViewModel optVm = factory.BuildOptionViewModel(this, opt, this.Context);
                  this.Options.Add(optVm);
               }
            }
         }
      }

      /// <summary>
      /// Populates the overlay sub feature viewmodels
      /// </summary>
      protected override void PopulateSubFeatures()
      {
         this.SubFeatures = base.BuildSubFeaturesList();
         IViewModelFactory factory = this.Context.PrintQueueData.ViewModelFactory;

         if (this.Model != null)
         {
            IFeatureViewModel feature = null;
            foreach (var subFeature in this.Model.SubFeatures)
            {
               IViewModelOverrideObjects overrideObjects = this.Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(this.Context, subFeature);
               string overrideImageResourceId = this.Context.PrintQueueData.GetImageResourceIDForModel(this.Context, subFeature, ElementHint.feature);

               //the overlay sub feature has a special view model
               if (subFeature.BaseName == Constants.Features.Overlay)
               {
                  feature = new OverlaySubFeatureViewModel();
                  feature.Initialize(subFeature, this, null, overrideObjects.DisplayNameObj, this.Context, overrideObjects.HelpTextObj, overrideImageResourceId);
               }
               //the remaining features are normal feature view models
               else
               {
                  feature = factory.BuildFeature(this, subFeature, this.Context);
               }
               BindSubFeatureModificationEvents(feature);
               SubFeatures.Add(feature);
            }
         }
      }

      /// <summary>
      /// called when using custom paper, the name of the overlay needs to contain the paper size
      /// </summary>
      /// <returns></returns>
      private string GetPaperVal()
      {
         string val = MediaSizeDMMapping.DMPAPER_FORCECUSTOM_MIN.ToString();
         Dictionary<int, string> orderByKey = MediaSizeDMMapping.GetDMValPaperMapping(this.Context.PrintQueueData.Features["psk:PageMediaSize"].Options);

         if (orderByKey.ContainsValue(this.Context.PrintQueueData.Features["psk:PageMediaSize"].SelectedOption.Name))
         {
            val = orderByKey.Where(x => x.Value.Equals(this.Context.PrintQueueData.Features["psk:PageMediaSize"].SelectedOption.Name)).Select(x => x.Key).First().ToString();
         }

         return val;
      }

      /// <summary>
      /// called when using custom paper, the name of the overlay needs to contain the paper orientation
      /// </summary>
      /// <returns></returns>
      private string GetOrientationVal()
      {
         string val = "0";

         if (this.Context.PrintQueueData.Features["psk:PageOrientation"].SelectedOption.Name.Equals("psk:Portrait"))
         {
            val = "1";
         }

         return val;
      }

      /// <summary>
      /// Get the overlay resolution
      /// </summary>
      /// <returns></returns>
      private string GetResVal()
      {
         string val = string.Empty;

         IFeatureModel res = this.Context.PrintQueueData.Features["psk:PageResolution"].Model;

         if (res != null && res.UserTicket != null)
         {
             val = res.UserTicket.GetOptions().First().GetScoredProperty("psk:ResolutionX").GetValueString();
         }
                                       
         return val;
      }

      /// <summary>
      /// Get the overlay color value
      /// </summary>
      /// <returns></returns>
      private string GetColorVal()
      {
         string val = "0";

         if (this.Context.PrintQueueData.Features["psk:PageOutputColor"].SelectedOption.Name.Equals("psk:Color"))
         {
            val = "1";
         }

         return val;
      }

      /// <summary>
      ///The overlay name has to be generated based on the current driver settings
      /// </summary>
      /// <returns>the generated name</returns>
      private string GenerateOverlayName()
      {
         return "," +
            "," +    //paper name
            this.GetPaperVal() + "," +
            this.GetOrientationVal() + "," +
            this.GetResVal() + "," +
            this.GetColorVal() + "," +
            this.m_CustomOverlayName;
      }
   }
} // End of Namespace : Vallania.PrintSchema.ViewModels
