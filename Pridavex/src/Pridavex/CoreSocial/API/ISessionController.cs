/*
 * Declares Authenticate and a SessionAuthenticated event that carries SessionEventArgs.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface ISessionController : IRequestController
	{
		event EventHandler<SessionEventArgs> SessionAuthenticated;

		void Authenticate();
		
	}
}
