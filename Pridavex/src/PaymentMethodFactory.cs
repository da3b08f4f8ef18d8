/*
 * Builds a PaymentMethod for an item from provider state. The connector name stored in the state
 * picks a PaymentProviderFactory by name, and that factory builds the provider from the same
 * state.
 */
using System;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class PaymentMethodFactory
{
	internal PaymentMethod CreatePaymentMethod(GameItem item, PaymentProviderContext state)
	{
		if (item == null)
		{
			throw new ArgumentNullException("item");
		}
		if (state == null)
		{
			throw new ArgumentNullException("state");
		}
		if (!state.ContainsKey(Consts.ConnectorFieldKey))
		{
			throw new InvalidOperationException("Missing Field 'Key' .");
		}
		string connectorName = state[Consts.ConnectorFieldKey].StringValue();
		PaymentProviderFactory connector = CreateWithName(connectorName);
		// An unknown connector name and a factory that yields no provider both return null, but
		// only the first is logged.
		if (connector == null)
		{
			Log.WriteError(string.Concat("Cannot create Payment Provider with name:", connectorName, StringResources.Get(268384629)));
			return null;
		}
		PaymentProvider provider = connector.CreatePaymentProvider(state);
		if (provider == null)
		{
			return null;
		}	
		return new PaymentMethod(provider, state);
	}
}
