/*
 * A disposable object that reports disposal through Disposing, Disposed and IsDisposed.
 */
using System;

namespace Vallania
{
    public interface IDisposableObject : IDisposable
    {
        event EventHandler Disposed;
        event EventHandler Disposing;

        bool IsDisposed { get; }
    }
}
