/*
 * Declares a checkout controller. DoCheckout takes an item, an int price index and an IWebBrowser,
 * and separate events are declared for success, a pending payment and a failed verification.
 */
using System;
using Pridavex.CoreSocial.API.Model;

namespace Pridavex.CoreSocial.API
{
	public interface IPaymentProviderController : IRequestController
	{
		event EventHandler<RequestControllerEventArgs<IPaymentProviderController>> CheckoutSucceeded;
		event EventHandler<RequestControllerEventArgs<IPaymentProviderController>> CheckoutFinishedWithPendingPayment;
		event EventHandler<RequestControllerEventArgs<IPaymentProviderController>> CheckoutVerificationFailed;

		/// <summary>
		/// Browser progress uses PaymentBrowserEventArgs rather than RequestControllerEventArgs.
		/// </summary>
		event EventHandler<PaymentBrowserEventArgs> BrowserStatusChanged;

		PaymentMethod PaymentMethod { get; }
		PaymentProvider PaymentProvider { get; }
		Money Price { get; }
		Money[] AvailablePrices { get; }
		GameItem GameItem { get; }

		bool IsBrowserRequired { get; }
		void DoCheckout(GameItem item, int priceIndex, IWebBrowser webBrowser);
		/// <summary>
		/// This call takes no arguments, so the payment it retries can only come from state the
		/// controller already holds.
		/// </summary>
		void RetryPendingPayment();
	}
}
