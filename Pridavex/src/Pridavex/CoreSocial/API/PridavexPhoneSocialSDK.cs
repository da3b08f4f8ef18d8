/*
 * Defines ActionCallback, the parameterless void delegate that IEventDispatcher.Invoke accepts.
 */
using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Pridavex.CoreSocial.API
{
	public delegate void ActionCallback();
}
