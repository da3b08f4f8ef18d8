using System;
using Pridavex.CoreSocial.API;

/// <summary>
/// Raises events through the client's IEventDispatcher when one is set (so handlers run on the
/// game's thread), else directly.
/// </summary>
internal static class EventDispatcher
{
    internal static IEventDispatcher Dispatcher;

    public static void DoCallback<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
    {
        if (handler == null)
        {
            return;
        }
        IEventDispatcher dispatcher = Dispatcher;
        if (dispatcher != null)
        {
            dispatcher.Invoke<T>(handler, sender, e);
        }
        else
        {
            handler(sender, e);
        }
    }

    public static void Raise<T>(EventHandler<T> handler, object sender, T e) where T : EventArgs
    {
        DoCallback<T>(handler, sender, e);
    }
}
