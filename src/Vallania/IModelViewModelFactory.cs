using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;

namespace Vallania
{
    /// <summary>
    /// A factory that builds both the models and the view models.
    /// </summary>
    public interface IModelViewModelFactory : IModelFactory, IViewModelFactory
    {
    }
}
