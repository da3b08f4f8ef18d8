/*
 * Identity contracts for message targets, which may require a game, and for message receivers,
 * which report whether they are connected.
 */
namespace Pridavex.CoreSocial.API.Model
{
	#region IMessageTarget

	public interface IMessageTarget
	{
		string ID   { get; }
		string Name { get; }

		bool RequiresGame { get; }
	}

	#endregion

	#region IMessageReceiver

	public interface IMessageReceiver
	{
		string ID { get; }

		bool IsConnected { get; }
	}

	#endregion
}
