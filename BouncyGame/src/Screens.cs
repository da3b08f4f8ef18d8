using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Bouncy.Library;
using Microsoft.Phone.Tasks;

namespace Bouncy.Game
{
	#region IScreenFactory
	/// <summary>
	/// Creates screen instances of a given type.
	/// </summary>
	public interface IScreenFactory
	{
		/// <summary>
		/// Called with the concrete screen type, so an implementation can build a screen that has
		/// no public parameterless constructor.
		/// </summary>
		GameScreen CreateScreen(Type screenType);
	}
	#endregion

	#region ScreenState
	/// <summary>
	/// Enum describes the screen transition state.
	/// </summary>
	public enum ScreenState
	{
		TransitionOn,
		Active,
		TransitionOff,
		Hidden,
	}
	#endregion
}
