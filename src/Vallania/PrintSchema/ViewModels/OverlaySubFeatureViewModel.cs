namespace Vallania.PrintSchema.ViewModels
{
   using Vallania.PrintSchema.Models.Custom;
   using System.IO;
   using System.Linq;

   /// <summary>
   /// View Model for the overlay sub feature.
   /// </summary>
   public class OverlaySubFeatureViewModel : FeatureViewModelBase
   {
      /// <summary>
      /// Sets and returns the overlay's selected option
      /// </summary>
      public override IOptionViewModel SelectedOption
      {
         get
         {
            if (m_selectedOption == null)
            {
               if (Options.Count == 0 || Parent == null || Parent.Options == null || Parent.Options.Count == 0 || !Parent.Options["lorriria:Include"].IsSelected)
               {
                  return null;
               }

               IOptionViewModel selOption = null;
               OverlaySubFeatureModel mdl = this.Model as OverlaySubFeatureModel;

               if (mdl != null && mdl.SelectedOverlayPath != null)
               {
                     string name = Path.GetFileName(mdl.SelectedOverlayPath);
                     selOption = Options.Where<IOptionViewModel>(v => v.Name == name).SingleOrDefault<IOptionViewModel>();
               }
               if (selOption == null)
               {
                     selOption = Options[0];
               }

               if (selOption != null)
               {
                  SelectedOption = selOption;
               }
            }

            return m_selectedOption;
         }

         set
         {
            // Check updated option
            if (this.m_selectedOption != value)
            {
                base.SelectedOption = value;

                OverlaySubFeatureModel mdl = this.Model as OverlaySubFeatureModel;
                if (mdl != null && this.m_selectedOption != null)
                {
                    mdl.SelectedOverlayPath = (this.Parent as OverlayFeatureViewModel).Storage.OverlayPath + @"\" + (this.m_selectedOption as OverlaySubOptionViewModel).Content.FileName;
               }
            }
         }
      }

      /// <summary>
      /// Allows overlay feature to commit overlay changes to disk as well.
      /// </summary>
      /// <param name="committing"></param>
      /// <returns></returns>
      public override bool Commit(bool committing)
      {
         if (this.Options != null)
         {
            OverlayFeatureViewModel o = this.Parent as OverlayFeatureViewModel;
            if (o.Storage != null)
            {
               o.Storage.Store(Options.Select((x) => { return (x as OverlaySubOptionViewModel).Content; }));
            }
         }

         return base.Commit(committing);
      }

      /// <summary>
      /// Removes the selected overlay.
      /// </summary>
      public void DeleteOverlay()
      {
         //first remove the overlay from the collection
         Options.Remove(SelectedOption);
         SelectedOption = (Options.Count > 0) ? Options[0] : null;

         OnPropertyChanged("Options");
      }

      /// <summary>
      /// Populates the overlay viewmodels by reading the storage directory that the overlays are stored in.
      /// </summary>
      protected override void PopulateOptions()
      {
         this.Options = base.BuildOptionList();

         OverlayFeatureViewModel f = this.Parent as OverlayFeatureViewModel;
         if (f.Storage != null)
         {
            foreach (var storedObj in f.Storage.Overlays)
            {
               OverlaySubOptionViewModel overlay = new OverlaySubOptionViewModel();
               overlay.Content = storedObj;
               overlay.Initialize(null, this, storedObj.FileName, storedObj.Description, this.Context, null, null);
               Options.Add(overlay);
            }
         }
      } // End of Method: PopulateOptions

	  public void ResetOptions() 
	  {
		  this.Options = null;
	  }
   }
}
