/*
 * Disposable wrapper that exposes the underlying COM object as ComRef.
 */
using System;

namespace Vallania.PrintConfig.Types
{
    public interface IComWrapper : IDisposable
    {
        object ComRef { get; }
    }
}
