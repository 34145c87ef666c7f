/*
 * A stored web feed, made of an id and the URL it is read from.
 */
namespace Channels.Classes
{
	public class DnWebFeed
	{
		public int WebFeedId { get; set; }
		public string Url { get; set; }
	}
}
