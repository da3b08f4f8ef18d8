using System;

namespace Pridavex.CoreSocial.API
{
    /// <summary>
    /// The terms step of the registration job: TermsRequested asks the game to show the license
    /// at LicenseUrl; the player's AcceptTerms or DeclineTerms answers it.
    /// </summary>
    public sealed partial class PridavexClient
    {
        private TermsAcceptanceAction m_termsAction;

        public event EventHandler<EventArgs> TermsRequested;

        public string LicenseUrl { get { return m_licenseGuard.URL; } }

        public void AcceptTerms()
        {
            m_licenseGuard.Accept();
            m_termsAction.OnTermsAccepted();
        }

        public void DeclineTerms()
        {
            m_licenseGuard.Reject();
            m_termsAction.OnTermsCancelled();
        }

        internal void OnTermsRequested(object sender, EventArgs e)
        {
            m_termsAction = (TermsAcceptanceAction) sender;
            EventHandler<EventArgs> requested = TermsRequested;
            if (requested != null)
            {
                requested(this, e);
            }
        }

        internal static string ServerAddress()
        {
            string url = Environment.GetEnvironmentVariable(ServerUrlVariable);
            return string.IsNullOrEmpty(url) ? "http://127.0.0.1:" + DefaultPort + "/" : (url.EndsWith("/") ? url : url + "/");
        }
    }
}
