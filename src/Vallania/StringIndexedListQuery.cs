/*
 * Answers whether a string key names an element of a wrapped IStringIndexedList; Initialize must
 * supply the collection before the indexer is read, or the indexer dereferences a null field.
 */
namespace Vallania
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Simple query utility for a collection that implements IStringIndexedList&lt;T&gt;
    /// </summary>
    /// <typeparam name="T">The collection type to query</typeparam>
    public class StringIndexedListQuery<T> : IStringIndexedListQuery<T>
    {
        #region Fields

        private IStringIndexedList<T> m_collection;

        #endregion

        #region Indexers

        /// <see cref="IStringIndexedListQuery&lt;T&gt; interface" />
        [SuppressMessage(
            "Microsoft.Design",
            "CA1043:UseIntegralOrStringArgumentForIndexers",
            Justification = "The base class is unable to implement the new indexer of the implemented interface")]
        [SuppressMessage(
            "Microsoft.Design",
            "CA1023:IndexersShouldNotBeMultidimensional",
            Justification = "The base class is unable to implement the new indexer of the implemented interface")]
        public bool this[string key]
        {
            // True when the collection's string indexer returns a non-null element; with
            // StringIndexedList that means one element whose ToString equals key, and two such
            // elements make SingleOrDefault throw.
            get { return m_collection[key] != null; }
        }

        #endregion

        #region Methods

        /// <see cref="IStringIndexedListQuery&lt;T&gt; interface" />
        public void Initialize(IStringIndexedList<T> collection)
        {
            // A null collection is refused at once rather than failing later inside the indexer.
            if (collection == null)
            {
                throw new ArgumentNullException("A valid collection must be specified");
            }

            m_collection = collection;
        }

        #endregion
    }
}
