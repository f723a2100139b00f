/*
 * A list that can also be indexed by a string name and raises collection-change notifications. The
 * query type answers true or false for a key after Initialize binds it to a list.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Vallania
{
    public interface IStringIndexedListQuery<T>
    {
        bool this[string key] { get; }

        void Initialize(IStringIndexedList<T> collection);
    }

    public interface IStringIndexedList<T> : IList<T>, INotifyCollectionChanged
    {
        /// <summary>
        /// Lookup by name, alongside the int indexer inherited from IList.
        /// </summary>
        T this[string name] { get; }

        T Find(Predicate<T> match);
    }
}
