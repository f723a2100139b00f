namespace Vallania
{
    using System;
    using System.Collections.Generic;
    using System.Collections;

    /// <summary>
    /// A simple enumerator that uses a position to determine 
    /// if the collection is past the end
    /// </summary>
    /// <typeparam name="T">Type of the collection to enumerate.</typeparam>
    public abstract class BaseEnumerator<T> : DisposableObject, IEnumerator<T>, IDisposable
    {
        #region Fields

        /// <summary>
        /// Starts before the first element, so MoveNext must be called once before Current is
        /// valid.
        /// </summary>
        private int m_position = -1;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        public BaseEnumerator() { }

        #endregion

        #region Properties

        protected abstract bool PastCollection { get; }

        /// <see cref="System.Collections.Generic.IEnumerator&lt;T&gt; interface" />
        public T Current
        {
            get
            {
                // Rejects reads both before the first MoveNext (negative position) and after the
                // end, so GetCurrent only sees in-range positions.
                if (PastCollection || Position < 0)
                {
                    throw new InvalidOperationException("Invalid position on collection");
                }

                return this.GetCurrent();
            }
        }

        /// <see cref="System.Collections.Generic.IEnumerator&lt;T&gt; interface" />
        object IEnumerator.Current
        {
            get
            {
                return this.Current;
            }
        }

        #endregion


        #region Methods

        protected abstract T GetCurrent();

        #endregion


        /// <see cref="System.Collections.Generic.IEnumerator&lt;T&gt; interface" />
        public bool MoveNext()
        {
            // Keeps advancing even past the end, so PastCollection must stay true for every
            // position beyond the last element.
            m_position++;

            return !PastCollection;
        }

        /// <see cref="System.Collections.Generic.IEnumerator&lt;T&gt; interface" />
        public void Reset()
        {
            m_position = -1;
        }

        protected int Position
        {
            get { return m_position; }
            set { m_position = value; }
        }

        protected override void DisposeResources(bool disposing)
        {
            // Disposal rewinds to the same start state as Reset.
            m_position = -1;
        }
    }
}
