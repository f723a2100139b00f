namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Defines the view model for the media size of the scaling feature.
    /// </summary>
    public class PageScaleMediaSizeViewModel : SubMediaSizeViewModel
    {
        /// <summary>
        /// Gets or sets the selected option of the submedia size feature.
        /// Keeps the option of the parent scaling feature in sync with the selected target media size.
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {                
                if (this.Parent != null)
                {
                    // Special work to keep things in sync.
                    if (value == Options["lorriria:UsePageMediaSize"])
                    {
                        if (Parent.Options["lorriria:PrintOn"].IsSelected
                            || Parent.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"].IsSelected)
                        {
                            Parent.SelectedOption = Parent.Options["psk:None"];
                        }
                    }
                    else
                    {
                        PageScaleViewModel p = Parent as PageScaleViewModel;
                        if (p != null && (!p.FitToPage))
                        {
                            Parent.SelectedOption = Parent.Options["lorriria:PrintOn"];
                        }
                    }
                }
                
                base.SelectedOption = value;
            }
        }
    }
}
