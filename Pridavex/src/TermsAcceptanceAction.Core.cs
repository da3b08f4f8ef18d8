using System;

/// <summary>
/// The registration job's first step: unless the license is accepted, it asks the game (through
/// termsRequested) and waits for OnTermsAccepted or OnTermsCancelled.
/// </summary>
internal sealed partial class TermsAcceptanceAction
{
    private readonly EventHandler<EventArgs> m_termsRequested;

    internal TermsAcceptanceAction(ILockProvider lockProvider, EventHandler<EventArgs> termsRequested) : base(null, null, lockProvider)
    {
        m_termsRequested = termsRequested;
    }
}
