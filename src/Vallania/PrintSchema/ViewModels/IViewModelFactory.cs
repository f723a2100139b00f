using System.Collections.Generic;
using System.Xml.Linq;

using Vallania.Overrides;
using Vallania.PrintSchema.Models;

namespace Vallania.PrintSchema.ViewModels {
    /// <summary>
    /// Interface for a class that builds view models.
    /// </summary>
    public interface IViewModelFactory
    {
        IFeatureViewModel BuildExtendedViewModel(XElement capElement, XElement ptElement, IFeatureViewModel parentFeature,
			IContext context);

        /// <summary>
        /// Builds a feature view model from a feature model.
        /// </summary>
        /// <param name="parent">The parent view model, if any.</param>
        /// <param name="model">The model from which to build the feature view model.</param>
        /// <param name="context">The view context in which to build the view model.</param>
        /// <returns>A newly built and initialized feature view model.</returns>
        IFeatureViewModel BuildFeature(IFeatureViewModel parent, IFeatureModel model, IContext context);

        /// <summary>
        /// Builds a new option view model.
        /// </summary>
        /// <param name="parentViewModel">The parent feature view model.</param>
        /// <param name="optionModel">The model holding the settings about the new option view model being built.</param>
        /// <param name="context">The view context in which to build the view model.</param>
        /// <returns>A newly built option view model for viewing and allowing changes to the option.</returns>
        IOptionViewModel BuildOptionViewModel(IFeatureViewModel parentViewModel, IOptionModel optionModel,
            IContext context);

        /// <summary>
        /// Builds a parameter view model from a parameter model.
        /// </summary>
        /// <param name="parentViewModel">The parent view model, if any.</param>
        /// <param name="model">The model from which to build the parameter view model.</param>
        /// <param name="context">The view context in which to build the view model.</param>
        /// <returns>A newly build and initialized parameter view model.</returns>
        IParameterViewModel BuildParameter(IFeatureViewModel parentViewModel, IParameterModel model, IContext context);

        /// <summary>
        /// Builds feature view models for custom features in the print queue.
        /// </summary>
        /// <param name="context">The view context in which to build the view model.</param>
        IEnumerable<IFeatureViewModel> BuildCustomFeaturesViewModel(IContext context);

        /// <summary>
        /// Gets the view model overrides 
        /// </summary>
        /// <param name="context">The view context from which to retrieve the overrides.</param>
        /// <param name="model">The cap model with the conflict rules.</param>
        IViewModelOverrideObjects GetOverrideObjects(IContext context, ICapsModel model);
    }
}
