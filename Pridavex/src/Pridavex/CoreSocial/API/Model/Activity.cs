/*
 * Defines the activity lists, the image size variants from Small (0) to Large (2), and the kinds
 * of target an activity refers to.
 */
using Microsoft.Xna.Framework.Graphics;

namespace Pridavex.CoreSocial.API.Model
{
	public enum ActivitiesList {
        General,
        Friends,
        Game,
	}

	public enum ActivityImageVariant
	{
		Small  = 0,
		Medium = 1,
		Large  = 2
	}

	public enum ActivityTargetType {
		None,
		Challenge,
		Score,
		Achievement,
        Friends,
		PromotionPayment,
        Facebook,
        Twitter,
	}
}
