namespace Pridavex.CoreSocial.API.Model
{
    /// <summary>
    ///   <para>A type that can present a <see cref="Context" />.</para>
    /// </summary>
    public abstract class EntityWithContext : Entity
    {
        #region Variables

        private Context m_context;
        #endregion


        internal EntityWithContext(string identifier)
            : base(identifier)
        {
        }

        internal EntityWithContext(PaymentProviderContext providerContext)
            : base(providerContext)
        {
        }

        internal EntityWithContext(string identifier, PaymentProviderContext providerContext)
            : base(identifier, providerContext)
        {
        }

        /// <summary>
        ///   <para>The context that restricts the visibility for this entity.</para>
        /// </summary>
        public Context Context
        {
            get
            {
                // Created on first read, so this getter never returns null; a null assigned by a
                // subclass is replaced with a new default on the next read.
                if (m_context == null)
                {
                    m_context = new Context(1);
                }
                return m_context;
            }
            // Only subclasses can replace the context.
            protected set
            {
                m_context = value;
            }
        }
    }
}
