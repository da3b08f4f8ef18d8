/*
 * Adapts ILogProvider to the static Log, tracing every message or exception under this adapter's
 * m_category.
 */
using System;
using Pridavex.CoreSocial.API;

internal sealed partial class LogProviderAdapter : ILogProvider
{
    public void WriteLine(string aMessage)
    {
        Log.WriteTrace(this.m_category, aMessage);
    }

    public void WriteLine(Exception aException)
    {
        Log.WriteTrace(this.m_category, aException);
    }
}
