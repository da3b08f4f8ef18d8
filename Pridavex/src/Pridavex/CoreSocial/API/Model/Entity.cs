namespace Pridavex.CoreSocial.API.Model
{
    /// <summary>
    /// Something the server knows by an ID, read from a JSON node (the "id" key) or given.
    /// </summary>
    public abstract class Entity
    {
        internal Entity(string identifier) : this(identifier, null)
        {
        }

        internal Entity(PaymentProviderContext providerContext) : this(providerContext == null ? null : providerContext.GetValue(StringResources.KEY_ID, (string) null).StringValue(), providerContext)
        {
        }

        internal Entity(string identifier, PaymentProviderContext providerContext)
        {
            ID = identifier;
            Node = providerContext;
        }

        public string ID { get; private set; }
        internal PaymentProviderContext Node { get; private set; }

        public bool HasIdenticalID(string identifier)
        {
            return ID != null && ID == identifier;
        }

        /// <summary>
        /// The node the entity was read from, or one holding only its ID.
        /// </summary>
        internal PaymentProviderContext ToNode()
        {
            return Node ?? new Payload().Add(StringResources.KEY_ID, ID);
        }
    }
}
