using System;

namespace Vallania
{
    /// <summary>
    /// Base of the objects that release resources on Dispose and tell listeners
    /// before and after they do.
    /// </summary>
    public abstract class DisposableObject : IDisposableObject
    {
        public event EventHandler Disposed;
        public event EventHandler Disposing;

        /// <summary>
        /// Gets whether this instance has been disposed. It is still false while
        /// DisposeResources runs.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Raises Disposing, releases the resources through DisposeResources, then raises Disposed.
        /// </summary>
        /// <param name="disposing">True when called from Dispose().</param>
        protected virtual void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            EventHandler handler = Disposing;
            if (disposing && handler != null)
            {
                handler(this, EventArgs.Empty);
            }

            DisposeResources(disposing);
            IsDisposed = true;

            handler = Disposed;
            if (disposing && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Releases the resources of this instance; overridden by derived classes,
        /// which call base.DisposeResources(disposing).
        /// </summary>
        /// <param name="disposing">True when called from Dispose().</param>
        protected virtual void DisposeResources(bool disposing)
        {
        }
    }
}
