/*
 * Writes a log line from either a message string or an Exception.
 */
using System;
namespace Pridavex.CoreSocial.API
{
	public interface ILogProvider
	{
		void WriteLine(string message);
		void WriteLine(Exception ex);
	}
}
