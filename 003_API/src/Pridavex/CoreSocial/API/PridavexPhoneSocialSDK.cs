using System.IO.IsolatedStorage;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Resources;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Info;
using Microsoft.Phone.Net.NetworkInformation;
using Microsoft.Phone.Tasks;

namespace Pridavex.CoreSocial.API
{
	/// <summary>
	/// Parameterless callback used where a plain action must be queued or dispatched, for example
	/// through IEventDispatcher.Invoke.
	/// </summary>
	public delegate void ActionCallback();
}
