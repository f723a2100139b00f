using System;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A view model that reports when it becomes modified and when that modification is undone.
    /// </summary>
    public interface IModifiableViewModel
    {
        event EventHandler ModificationUndone;
        event EventHandler Modified;

        bool IsModified { get; }
    }
}
