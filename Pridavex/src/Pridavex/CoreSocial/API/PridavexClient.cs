/*
 * Creates and holds the parts a game needs to talk to the server. It checks its arguments,
 * installs the event dispatcher, works out the server URL, builds the key source, processor and
 * session, and starts the request queue. Controllers are never cached: each GetService call builds
 * a new one over this client, and the generic overloads cast the result or set its Tag. Internal
 * getters hand the shared queue, key source, processor and payment factory to the rest of the SDK.
 */
using System;
using Pridavex.CoreSocial.API.Model;

namespace Pridavex.CoreSocial.API
{
    /// <summary>
    /// The SDK's entry: the game, its session, the license guard, the request queue and the
    /// server address (environment variable PRIDAVEX_SERVER_URL, else this machine on DefaultPort).
    /// Events reach the game through the IEventDispatcher given here.
    /// </summary>
    public sealed partial class PridavexClient : IServiceProviderExt
    {
        public const int DefaultPort = 8642;
        public const string ServerUrlVariable = "PRIDAVEX_SERVER_URL";

        private readonly ILicenseGuard m_licenseGuard;
        private readonly CryptoKeySource m_keySource;
        private readonly LoggingOperation m_processor;
        private readonly OperationQueue m_queue = new OperationQueue();
        private readonly PaymentMethodFactory m_paymentMethods = new PaymentMethodFactory();

        public PridavexClient(Game game, ILicenseGuard licenseGuard, IEventDispatcher dispatcher)
        {
            if (game == null)
            {
                throw new ArgumentNullException("game");
            }
            if (licenseGuard == null)
            {
                throw new ArgumentNullException("licenseGuard");
            }
            Game = game;
            m_licenseGuard = licenseGuard;
            // Unlike game and licenseGuard, dispatcher is not checked for null.
            EventDispatcher.Dispatcher = dispatcher;
            // The address is resolved once, here; ServerUrl does not follow later changes to the
            // environment variable.
            ServerUrl = ServerAddress();
            m_keySource = new CryptoKeySource(game);
            m_processor = new LoggingOperation(this);
            Session = new Session(this);
            // The queue is started last, after the processor and session exist.
            m_queue.Start();
        }

        public Game Game { get; private set; }
        public Session Session { get; private set; }
        public string ServerUrl { get; private set; }
        public bool IsLicenseAccepted { get { return m_licenseGuard.IsLicenseAccepted; } }

        internal ILockProvider GetRequestContext() { return m_processor; }
        internal CryptoKeySource GetKeySource() { return m_keySource; }
        internal OperationQueue GetQueue() { return m_queue; }
        internal PaymentMethodFactory GetPaymentProviders() { return m_paymentMethods; }

        public TController GetService<TController>() where TController : class, IRequestController
        {
            // as gives null instead of throwing when GetService has no controller for the type.
            return GetService(typeof(TController)) as TController;
        }

        /// <summary>
        /// The argument becomes the controller's Tag.
        /// </summary>
        public TController GetService<TController>(object argument) where TController : class, IRequestController
        {
            TController controller = GetService<TController>();
            if (controller != null)
            {
                // The Tag is set only when a controller was created; for a type that is not
                // served, null comes back and the argument is dropped.
                controller.Tag = argument;
            }
            return controller;
        }

        /// <summary>
        /// A new controller for the interface asked for; null for one the SDK does not provide.
        /// </summary>
        public object GetService(Type serviceType)
        {
            // Types are matched exactly, so asking for a derived or a base interface returns null.
            if (serviceType == typeof(IScoresController))
            {
                return new ScoreSearchController(this);
            }
            if (serviceType == typeof(ISocialNetworkController))
            {
                return new SocialProviderAuthenticator(this);
            }
            if (serviceType == typeof(ISessionController))
            {
                return new SessionController(this);
            }
            if (serviceType == typeof(IUserController))
            {
                return new UserController(this);
            }
            if (serviceType == typeof(IScoreController))
            {
                return new ScoreController(this);
            }
            return null;
        }
    }
}
