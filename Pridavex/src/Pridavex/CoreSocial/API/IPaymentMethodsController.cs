/*
 * Declares a list controller that loads payment methods for a GameItem, optionally in a given
 * currency, and exposes the item and the currency as properties.
 */
using Pridavex.CoreSocial.API.Model;
using System;

namespace Pridavex.CoreSocial.API
{
	public interface IPaymentMethodsController : IRequestController, IRequestListController
	{
		event EventHandler<RequestControllerEventArgs<IPaymentMethodsController>> PaymentMethodsLoaded;
		PaymentMethod[] PaymentMethods { get; }

		GameItem GameItem { get; }
		string Currency
		{
			get;
		}
		void LoadMethods(GameItem item);
		void LoadMethods(GameItem item, string currency);
	}
}
