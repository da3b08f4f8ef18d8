/*
 * Builds payment methods for this operation's purchase item from each child of the response data
 * that carries a payment key. The session client's payment providers create each method.
 */
using System.Collections;
using System.Collections.Generic;
using Pridavex.CoreSocial.API.Model;

internal sealed partial class PaymentMethodsLoader : RangedListOperation
{
    protected override IList LoadItems(RequestInfo aContext)
    {
        List<PaymentMethod> list = new List<PaymentMethod>();
        Log.WriteInfo(StringResources.InfoPaymentMethodsRetrieving);
        if ((aContext != null) && (aContext.GetData() != null))
        {
            foreach (PaymentProviderContext entry in aContext.GetData().GetChildren())
            {
                if (entry.ContainsKey(StringResources.REQUEST_PARAM_PAYMENT_KEY))
                {
                    PaymentMethod item = this.GetSession().GetClient().GetPaymentProviders().CreatePaymentMethod(this.GetPurchaseItem(), entry.GetValue(StringResources.REQUEST_PARAM_PAYMENT_KEY));
                    // Null results and methods with no prices are dropped; the Length check reads
                    // Prices on every non-null method.
                    if ((item != null) && (item.Prices.Length > 0))
                    {
                        list.Add(item);
                    }
                }
            }
        }
        return list;
    }
}
