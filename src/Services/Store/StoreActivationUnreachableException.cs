using System;

namespace StoryCADLib.Services.Store;

/// <summary>
/// Thrown when the store's licensing/auth endpoints cannot be reached,
/// as opposed to access being denied.
/// </summary>
public sealed class StoreActivationUnreachableException : Exception
{
    /// <summary>
    /// Omit inner when no underlying failure exists; InnerException then stays null.
    /// </summary>
    public StoreActivationUnreachableException(string message, Exception inner = null)
        : base(message, inner) { }
}
