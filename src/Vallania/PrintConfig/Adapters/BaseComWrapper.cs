namespace Vallania.PrintConfig.Adapters
{
    using System;
    using System.Runtime.InteropServices;
    using Vallania.PrintConfig.Types;

    /// <summary>
    /// The base of every adapter over a PrintConfigLib COM object.
    /// </summary>
    public abstract class BaseComWrapper : IComWrapper
    {
        #region Fields

        private object m_comRef;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseComWrapper"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to wrap.</param>
        /// <exception cref="ArgumentNullException"><paramref name="comRef"/> is null.</exception>
        protected BaseComWrapper(object comRef)
        {
            if (comRef == null)
            {
                throw new ArgumentNullException(nameof(comRef));
            }

            m_comRef = comRef;
        }

        #endregion

        #region IComWrapper

        /// <summary>
        /// Gets the wrapped COM reference; null once the wrapper is disposed.
        /// </summary>
        public object ComRef
        {
            get { return m_comRef; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the wrapped COM reference as the COM interface <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">The COM interface.</typeparam>
        /// <returns>The reference cast to <typeparamref name="T"/>.</returns>
        /// <exception cref="ObjectDisposedException">The wrapper is disposed.</exception>
        protected T GetRefAs<T>()
        {
            if (m_comRef == null)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            return (T)m_comRef;
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the wrapped COM reference.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the wrapped COM reference (the runtime callable wrapper, when it is one).
        /// </summary>
        /// <param name="disposing">true when called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            object comRef = m_comRef;
            m_comRef = null;

            if (comRef != null && OperatingSystem.IsWindows() && Marshal.IsComObject(comRef))
            {
                Marshal.ReleaseComObject(comRef);
            }
        }

        #endregion
    }
}
