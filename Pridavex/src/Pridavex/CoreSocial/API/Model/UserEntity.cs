/*
 * A user built from a payload node, holding the login, the email and whether the current session
 * belongs to this user.
 */
namespace Pridavex.CoreSocial.API.Model
{
    public sealed class User : EntityWithContext
    {
        internal User(PaymentProviderContext node, bool ownsCurrentSession) : base(node)
        {
            OwnsCurrentSession = ownsCurrentSession;
            // A null node leaves Login and Email null. A node without these keys gives null too,
            // through the null defaults.
            if (node != null)
            {
                Login = node.GetValue(StringResources.KEY_LOGIN, (string) null).StringValue();
                Email = node.GetValue(StringResources.KEY_EMAIL, (string) null).StringValue();
            }
        }

        public string Login { get; internal set; }
        public string Email { get; internal set; }

        /// <summary>
        /// True for the user the session is authenticated as.
        /// </summary>
        public bool OwnsCurrentSession { get; private set; }
    }
}
