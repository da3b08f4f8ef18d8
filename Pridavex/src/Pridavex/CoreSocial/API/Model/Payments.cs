/*
 * Describes how an item can be paid for. A provider holds its payload context and the factory that
 * made it, and creates controllers. A payment method reads its prices from its payload node into
 * Money values.
 */
using System.Collections.Generic;

namespace Pridavex.CoreSocial.API.Model
{
    public abstract class PaymentProvider
    {
        internal PaymentProvider(PaymentProviderContext context, PaymentProviderFactory factory)
        {
            Context = context;
            Factory = factory;
        }

        internal PaymentProviderContext Context { get; private set; }
        internal PaymentProviderFactory Factory { get; private set; }

        /// <summary>
        /// Each concrete provider supplies the controller that carries out a payment with the given
        /// method.
        /// </summary>
        internal abstract IPaymentProviderController CreateProviderController(PridavexClient client, PaymentMethod paymentMethod);
    }

    /// <summary>
    /// A way to pay for an item: its provider and its prices (the node's "prices" entries).
    /// </summary>
    public sealed class PaymentMethod : Entity
    {
        internal PaymentMethod(PaymentProvider provider, PaymentProviderContext context) : base(context)
        {
            Provider = provider;
            List<Money> prices = new List<Money>();
            // A node without a prices entry gives an empty Prices array, never null.
            PaymentProviderContext entries = context.GetValue(StringResources.KEY_PRICES);
            if (entries != null)
            {
                foreach (PaymentProviderContext price in entries.GetChildren())
                {
                    // A missing amount becomes 0.0 and a missing currency null. For example,
                    // amount 4.99 with currency "EUR" gives Money(4.99, "EUR").
                    prices.Add(new Money(price.GetValue(StringResources.KEY_AMOUNT, 0).GetDouble(), price.GetValue(StringResources.KEY_CURRENCY, (string) null).StringValue()));
                }
            }
            Prices = prices.ToArray();
        }

        public PaymentProvider Provider { get; private set; }
        public Money[] Prices { get; private set; }
    }

    public sealed class Money
    {
        internal Money(double amount, string currency)
        {
            Amount = amount;
            Currency = currency;
        }

        public double Amount { get; private set; }
        public string Currency { get; private set; }
    }
}
