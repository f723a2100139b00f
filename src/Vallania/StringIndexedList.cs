namespace Vallania
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// A generic collection that adds a string based this[string name] 
    /// Indexer which assumes the object identifies itself with ToString()
    /// </summary>
    public class StringIndexedList<T> : ObservableCollection<T>, IStringIndexedList<T>
    {
        /// <see cref="IStringIndexedList&lt;T&gt; interface" />
        [SuppressMessage(
            "Microsoft.Design",
            "CA1043:UseIntegralOrStringArgumentForIndexers",
            Justification = "The base class is unable to implement the new indexer of the implemented interface")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1023:IndexersShouldNotBeMultidimensional",
            Justification = "The base class is unable to implement the new indexer of the implemented interface")]
        public virtual T this[string name]
        {
            get
            {
                // This is a linear scan using case-sensitive ordinal equality on each item's
                // ToString. It returns default(T) when nothing matches and throws
                // InvalidOperationException when two items share the same text.
                return this.Where(v => v.ToString() == name).SingleOrDefault();
            }
        }

        /// <see cref="IStringIndexedList&lt;T&gt; interface" />
        public virtual T Find(Predicate<T> match)
        {
            // Unlike the string indexer, this throws InvalidOperationException when no item
            // matches as well as when more than one does.
            return this.Where(v => match(v)).Single();
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the StringIndexedList class that is empty 
        /// and has default initial capacity.
        /// </summary>
        public StringIndexedList()
            : base()
        { }

        /// <summary>
        /// Initializes a new instance of the StringIndexedList class as a wrapper 
        /// for the specified list.
        /// </summary>
        /// <param name="collection">The list that is wrapped by the new collection.</param>
        public StringIndexedList(IEnumerable<T> collection)
            : base(collection)
        { }

        #endregion
    }
}
