/*
 * Extends IServiceProvider with generic lookups limited to reference types that implement
 * IRequestController, optionally passing an argument object.
 */
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IServiceProviderExt : IServiceProvider
	{
		TController GetService<TController>() where TController : class, IRequestController;
		TController GetService<TController>(object argument) where TController : class, IRequestController;
	}
}
