/*
 * Tests Aggregator's feed subscriptions against the database. The feeds are XML files written to
 * fresh temp paths, so each test's URL is new and the tests do not share feed rows.
 */
using System.IO;
using Channels.Business;
using Channels.Classes;
using MyValletra.Classes;
using Xunit;

namespace Channels.Tests
{
	public class FeedTests
	{
		private static string WriteFeed( string xml )
		{
			string path = Path.GetTempFileName();
			File.WriteAllText( path, xml );
			return path;
		}

		private static string NewFeed()
		{
			// The single channel element is what makes the file count as a feed; the test without
			// one is refused.
			return WriteFeed( "<rss version=\"2.0\"><channel><title>News</title></channel></rss>" );
		}

		[Fact]
		public void GetWebFeedsListsTheSubscriptionsWithTheirFeed()
		{
			string url = NewFeed();
			Aggregator aggregator = new Aggregator( Members.Register( "Ann" ) );
			aggregator.AddWebFeed( url );

			DnWebFeedSubscription subscription = Assert.IsType<DnWebFeedSubscription>( Assert.Single( aggregator.GetWebFeeds() ) );
			Assert.Equal( url, subscription.WebFeedId.Url );
		}

		[Fact]
		public void AddWebFeedReusesAStoredUrlAndRefusesASecondSubscription()
		{
			string url = NewFeed();
			Aggregator first = new Aggregator( Members.Register( "Ann" ) );
			Aggregator second = new Aggregator( Members.Register( "Bob" ) );

			DnWebFeedSubscription mine = first.AddWebFeed( url );
			DnWebFeedSubscription theirs = second.AddWebFeed( url );

			// Bob's subscription points to the same stored feed row as Ann's, and only one row
			// holds that URL.
			Assert.Equal( mine.WebFeedId.WebFeedId, theirs.WebFeedId.WebFeedId );
			Assert.Single( new ChannelsRepository().FindMatchingWebFeeds( url ) );
			// The same member subscribing twice to one URL is refused.
			Assert.Throws<AlreadySubscribedToWebFeedException>( () => first.AddWebFeed( url ) );
		}

		[Fact]
		public void AddWebFeedRefusesADocumentWithNoChannel()
		{
			string url = WriteFeed( "<html><body>no feed</body></html>" );
			Assert.Throws<EmptyWebFeedException>( () => new Aggregator( Members.Register( "Ann" ) ).AddWebFeed( url ) );
			// A refused document leaves no feed row behind.
			Assert.Empty( new ChannelsRepository().FindMatchingWebFeeds( url ) );
		}

		[Fact]
		public void RemoveWebFeedDeletesOnlyTheMembersOwnSubscription()
		{
			string url = NewFeed();
			DnProfile other = Members.Register( "Bob" );
			Aggregator mine = new Aggregator( Members.Register( "Ann" ) );
			DnWebFeedSubscription own = mine.AddWebFeed( url );
			DnWebFeedSubscription theirs = new Aggregator( other ).AddWebFeed( url );

			// Ann passes Bob's subscription id, and his subscription must stay; only her own id is
			// deleted.
			mine.RemoveWebFeed( theirs.WebFeedSubscriptionId );
			mine.RemoveWebFeed( own.WebFeedSubscriptionId );

			Assert.Empty( mine.GetWebFeeds() );
			Assert.Single( new Aggregator( other ).GetWebFeeds() );
		}
	}
}
