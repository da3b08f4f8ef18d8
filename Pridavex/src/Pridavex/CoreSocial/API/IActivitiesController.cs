/*
 * Declares a list controller that loads activities for an ActivitiesList, up to a uint limit, and
 * exposes the loaded array together with the list used.
 */
using Pridavex.CoreSocial.API.Model;
using System;
namespace Pridavex.CoreSocial.API
{
	public interface IActivitiesController : IRequestController, IRequestListController
	{
		event EventHandler<RequestControllerEventArgs<IActivitiesController>> ActivitiesLoaded;
		
		Activity[] Activities
		{
			get;
		}
		
		ActivitiesList List
		{
			get;
		}
		
		void LoadActivities(ActivitiesList list, uint limit);
	}
}
