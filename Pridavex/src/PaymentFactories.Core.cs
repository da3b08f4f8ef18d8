using System;
using System.Collections.Generic;

internal sealed partial class PaymentMethodFactory
{
    private readonly Dictionary<string, PaymentProviderFactory> m_factories = new Dictionary<string, PaymentProviderFactory>();

    internal PaymentMethodFactory()
    {
        Register(new PaymentProviderFactory(PaymentProviderFactory.DefaultName, null));
    }

    private void Register(PaymentProviderFactory factory)
    {
        m_factories[factory.Name] = factory;
    }

    /// <summary>
    /// Null when no factory has the connector name.
    /// </summary>
    private PaymentProviderFactory CreateWithName(string connectorName)
    {
        PaymentProviderFactory factory;
        return connectorName != null && m_factories.TryGetValue(connectorName, out factory) ? factory : null;
    }
}

/// <summary>
/// Makes the payment providers of one connector; a null provider type means DefaultPaymentProvider.
/// </summary>
internal sealed partial class PaymentProviderFactory
{
    internal const string DefaultName = "default";
    private readonly Type m_providerType;

    internal PaymentProviderFactory(string name, Type providerType)
    {
        Name = name;
        m_providerType = providerType;
    }

    internal string Name { get; private set; }

    /// <summary>
    /// No billing host exists on this platform, so payment is never available.
    /// </summary>
    private bool IsPaymentAvailable()
    {
        return false;
    }

    private Type GetProviderType()
    {
        return m_providerType;
    }
}
