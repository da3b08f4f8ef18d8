/*
 * Defines a payment provider that passes its context and factory straight to the base class and
 * returns null instead of a controller for every client and payment method.
 */
using Pridavex.CoreSocial;
using Pridavex.CoreSocial.API;
using Pridavex.CoreSocial.API.Model;

internal sealed class DefaultPaymentProvider : Pridavex.CoreSocial.API.Model.PaymentProvider
{
	public DefaultPaymentProvider(PaymentProviderContext context, PaymentProviderFactory factory) : base(context, factory)
	{
	}
	internal override Pridavex.CoreSocial.API.IPaymentProviderController CreateProviderController(Pridavex.CoreSocial.API.PridavexClient client, Pridavex.CoreSocial.API.Model.PaymentMethod paymentMethod)
	{
		return null;
	}
}
