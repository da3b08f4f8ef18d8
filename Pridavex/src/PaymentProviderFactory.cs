/*
 * Returns null when payment is unavailable. Otherwise it builds the configured provider type
 * through a (context, factory) constructor, or a DefaultPaymentProvider when no type is
 * configured.
 */
using System;

using Pridavex.CoreSocial.API.Model;

internal sealed partial class PaymentProviderFactory
{
	internal PaymentProvider CreatePaymentProvider(PaymentProviderContext context)
	{
		if (!IsPaymentAvailable())
		{
			Log.Debug(StringResources.Get(268393385));
			return null;
		}
		if (GetProviderType() != null)
		{
			Type providerType = GetProviderType();
			object[] arguments = new object[2];
			arguments[0] = context;
			arguments[1] = this;
			// The as cast yields null if the created object is not a PaymentProvider.
			return Activator.CreateInstance(providerType, arguments) as PaymentProvider;
		}
		return new DefaultPaymentProvider(context, this);
	}
}
