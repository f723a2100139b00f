using System.ComponentModel;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Handler for cancellable events that receive System.ComponentModel.CancelEventArgs.
    /// </summary>
    public delegate void CancelEventHandler(object sender, CancelEventArgs e);
}
