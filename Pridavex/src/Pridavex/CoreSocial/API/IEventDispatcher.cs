/*
 * Declares three ways to run a callback: with no arguments, with one typed argument, or by raising
 * an EventHandler with a sender and EventArgs.
 */
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IEventDispatcher
	{
		void Invoke(ActionCallback action);
		void Invoke<T>(T e, Action<T> action);
		void Invoke<T>(EventHandler<T> eventHandler, object sender, T e) where T : EventArgs;
	}
}
