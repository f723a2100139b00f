namespace Vallania.PrintSchema.ViewModels.NUp
{
    /// <summary>
    /// This view model is used to house psk:NUp options.
    /// </summary>
    public class NUpOptionViewModel : OptionViewModelBase
    {
        /// <summary>
        /// Overrides the base method b/c psk:PagesPerSheet is actually the main
        /// property on psk:NUp (unlike for other features/options) so we use
        /// it to set the option's value.
        /// </summary>
        public override object Value
        {
            get
            {
                return base.Value ?? (base.Value = Model.Caps.GetScoredProperty("psk:PagesPerSheet").GetValueString());
            }
        }
    }
}
