using Pridavex.CoreSocial.API.Model;

namespace Pridavex.CoreSocial.API
{
    /// <summary>
    /// The player's answer to the terms at the server's terms page, kept with SecureDataStore
    /// like the session (one file per game); nothing is accepted until Accept is called.
    /// </summary>
    public sealed class LicenseGuard : ILicenseGuard
    {
        private readonly CryptoKeySource m_keySource;

        public LicenseGuard(Game game)
        {
            m_keySource = new CryptoKeySource(game);
            IsLicenseAccepted = SecureDataStore.ReadLicense(m_keySource);
        }

        public bool IsLicenseAccepted { get; private set; }
        public string URL { get { return PridavexClient.ServerAddress() + StringResources.PATH_TERMS; } }

        public void Accept()
        {
            IsLicenseAccepted = true;
            SecureDataStore.SaveLicense(m_keySource, true);
        }

        public void Reject()
        {
            IsLicenseAccepted = false;
            SecureDataStore.SaveLicense(m_keySource, false);
        }
    }
}
