namespace Vallania.PrintSchema.ViewModels
{
   using System.Globalization;

   /// <summary>
   /// ViewModel for psk:PageMediaSize.
   /// </summary>
   public class PageMediaSizeViewModel : FeatureViewModelBase
   {
      /// <summary>
      /// Initializes default settings
      /// </summary>
      protected override void InitializeSettings()
      {
         base.InitializeSettings();

         string cultureName = CultureInfo.CurrentUICulture.Name;
         if (cultureName == "en-US")
         {
            // If the OS is US then default the option to US Letter
            DefaultOption = Options["psk:NorthAmericaLetter"];
         }
         else
         {
            // Otherwise default the option to A4
            DefaultOption = Options["psk:ISOA4"];
         }

      } // End of Method: InitializeSettings
   } // End of class: PageMediaSizeViewModel
}
