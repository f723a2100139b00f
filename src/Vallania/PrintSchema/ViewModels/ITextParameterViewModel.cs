namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Interface presenting a view model that holds information about a generated text option.
    /// </summary>
    public interface ITextParameterViewModel : IParameterViewModel<string>
    {
        /// <summary>
        /// The maximum length of the text.
        /// </summary>
        int MaxLength { get; }

        /// <summary>
        /// The minimum length of the text
        /// </summary>
        int MinLength { get; }
    }

    public interface IStringParameterViewModel : ITextParameterViewModel
    {
    }

    public interface IQNameParameterViewModel : ITextParameterViewModel
    {
    }
}
