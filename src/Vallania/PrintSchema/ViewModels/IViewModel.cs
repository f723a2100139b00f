using Vallania.Conflicts;
using Vallania.PrintSchema.Models;
using System;
using System.ComponentModel;

namespace Vallania.PrintSchema.ViewModels {
    /// <summary>
    /// Interface all view model classes that are grouped into this one should implement.
    /// </summary>
    public interface IViewModel : IModifiableViewModel, IConflictable, INamedItem, IDisposable, IEquatable<IViewModel>, INotifyPropertyChanged
    {
        /// <summary>
        /// Event handler delegate added to allow override over view model operations like
        /// the commit operation.
        /// </summary>
        event CancelEventHandler Committing;

        /// <summary>
        /// Event handler delegate added to allow override over view model operations like
        /// the commit operation.
        /// </summary>
        event EventHandler Enabled;

        /// <summary>
        /// THe overall "view" context
        /// </summary>
        IContext Context { get; }
        
        /// <summary>
        /// The human readable friendly name.
        /// </summary>
        string DisplayName { get; }

        /// <summary>
        /// The optionally generated object presenting the display name from the original print queue.
        /// </summary>
        object DisplayNameObject { get; set; }

        /// <summary>
        /// Whether the current settings are capable of being committed.
        /// </summary>
        bool IsValid { get; set; }

        /// <summary>
        /// The human readable friendly help text.
        /// </summary>
        string HelpText { get; }

        /// <summary>
        /// The optionally generated help text object from a matching OCM resource.
        /// </summary>
        object HelpTextObject { get; set; }

        /// <summary>
        /// An identifier for an icon resource associated with this view model.
        /// </summary>
        string IconResourceID { get; set; }

        /// <summary>
        /// The object that holds information about the icon resource.
        /// </summary>
        object IconResourceIDObject { get; set; }

        /// <summary>
        /// Method to notify the view model that the settings have been committed.
        /// </summary>
        bool Commit(bool committing);
    }

    /// <summary>
    /// Interface for view models.
    /// </summary>
    /// <typeparam name="V">The particular type of view model.</typeparam>
    /// <typeparam name="M">The type of property bag which the view model represents.</typeparam>
    public interface IViewModel<V, M> : IViewModel
        where V : IViewModel
        where M : ICapsTicketModel
    {
        /// <summary>
        /// The property bag model this view model represents.
        /// </summary>
        M Model { get; }

        /// <summary>
        /// The parent property bag model this view model represents.
        /// </summary>
        V Parent { get; }

        void Initialize(M model);
        void Initialize(M model, V parent);
        void Initialize(M model, string name);
        void Initialize(M model, V parent, IContext context);
        void Initialize(M model, V parent, string name, object displayNameObj);
        void Initialize(M model, V parent, string name, object displayNameObj, IContext context);
        void Initialize(M model, V parent, string name, object displayNameObj, IContext context, object helpTextObj,
            string iconId=null);
    }
}
