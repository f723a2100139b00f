/*
 * Overrides of an element's display name and help text, found by element path through the
 * IOverrides indexer. Every part is initialized with the IContext through IOverrideContext.
 */
using System.Collections.Generic;

namespace Vallania.Overrides
{
    public interface IOverride : IOverrideContext
    {
        IOverrideObject DisplayNameOverride { get; }
        IOverrideObject HelpOverride { get; }
        string ElementPath { get; }
    }

    public interface IOverrideContext
    {
        void Initialize(IContext context);
    }

    public interface IOverrideObject : IOverrideContext
    {
        /// <summary>
        /// The override value is untyped, and the caller decides how to read it.
        /// </summary>
        object Object { get; }
    }

    public interface IOverrides : IOverrideContext
    {
        IList<IOverride> Overrides { get; }
        IOverride this[string xPath] { get; }
    }

    public interface IViewModelOverrideObjects
    {
        /// <summary>
        /// Untyped slots a view model uses to hold its display name and help overrides.
        /// </summary>
        object DisplayNameObj { get; set; }
        object HelpTextObj { get; set; }
    }
}
