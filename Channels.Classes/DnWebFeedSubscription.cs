/*
 * Ties one member's profile to one stored web feed, under the subscription's own id.
 */
using MyValletra.Classes;

namespace Channels.Classes
{
	public class DnWebFeedSubscription
	{
		public int WebFeedSubscriptionId { get; set; }
		public DnProfile ProfileId { get; set; }
		public DnWebFeed WebFeedId { get; set; }
	}
}
