using System;
using System.Security.Cryptography;
using System.Text;

namespace Pridavex.CoreSocial.API.Model
{
    /// <summary>
    /// This machine as registered with the server: its unique ID and the password the server gave it.
    /// </summary>
    public sealed class Device : Entity
    {
        internal static readonly string HostPlatform = Environment.OSVersion.Platform.ToString();

        /// <summary>
        /// The unique ID is this machine's; without a new password the previous device's is kept.
        /// </summary>
        internal Device(Device previous, PaymentProviderContext password, int secondsSinceLastAction, string platform) : base(HostUniqueId())
        {
            Password = password != null ? password.StringValue() : (previous != null ? previous.Password : null);
            SecondsSinceLastAction = secondsSinceLastAction;
            m_platform = platform;
        }

        private readonly string m_platform;
        internal string Password { get; private set; }
        public int SecondsSinceLastAction { get; private set; }

        public string GetPlatform() { return m_platform; }
        public string GetUniqueId() { return ID; }
        public bool HasIdenticalUniqueID(string uniqueId) { return ID == uniqueId; }

        /// <summary>
        /// A device is valid once registered, i.e. it has a password.
        /// </summary>
        public bool IsValid() { return !string.IsNullOrEmpty(Password); }

        private static string HostUniqueId()
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return BitConverter.ToString(hash, 0, 16).Replace("-", string.Empty).ToLowerInvariant();
            }
        }
    }
}
