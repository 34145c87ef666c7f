/*
 * Manages one profile's feed subscriptions, creating a fresh ChannelsRepository on each call.
 * AddWebFeed looks for a stored feed record with the exact URL. Only when none exists does it read
 * the feed from that URL, reject it if it has no channels, and store a new record. It then refuses
 * a second subscription of the profile to that feed before creating one. RemoveWebFeed deletes a
 * subscription only when the held profile owns it, and the two exception types carry fixed
 * messages for AddWebFeed's refusals.
 */
using System;
using System.Collections;
using Channels.Classes;
using MyValletra.Classes;

namespace Channels.Business
{
	public class Aggregator
	{
		private DnProfile _profile;

		public Aggregator( DnProfile profile )
		{
			_profile = profile;
		}	

		public IList GetWebFeeds()
		{
			ChannelsRepository repository = new ChannelsRepository();
			return repository.GetSubscriptions( _profile );
		}	

		public DnWebFeedSubscription AddWebFeed( string strURL )
		{
			ChannelsRepository repository = new ChannelsRepository();

			IList webFeedList = repository.FindMatchingWebFeeds( strURL );

			if( webFeedList.Count > 1 ) repository.LogWarn( "Warning @ WebFeedSubscriptionRepository.CreateSubscription(DnProfile profile, String strUrl).  Duplicate webfeed in DnWebFeed." );

			DnWebFeed webFeed;
			if( webFeedList.Count == 0 )
			{
                // The network read happens only for a URL not yet stored, so a stored feed is
                // reused without being read again.
                Rss.RssFeed feedContents = Rss.RssFeed.Read( strURL );
                if ( feedContents.Channels.Count == 0 )
                    throw new EmptyWebFeedException();

				webFeed = repository.CreateWebFeed( strURL );
			}
			else
			{
				// One match or several, the first entry of the list is the feed used.
				webFeed = webFeedList[ 0 ] as DnWebFeed;
			}

			IList subList = repository.FindMatchingWebFeedSubscriptions( _profile, webFeed );

			// A non-empty list means this profile already follows the feed, so no second
			// subscription row is made.
			if( subList.Count > 0 ) throw new AlreadySubscribedToWebFeedException();

			return repository.CreateSubscription( _profile, webFeed );
		}

		public void RemoveWebFeed( int webFeedSubID )
		{
			ChannelsRepository repository = new ChannelsRepository();
			DnWebFeedSubscription webFeedSubscription = repository.GetSubscription( webFeedSubID );
			// A missing subscription, a null profile, or one owned by another profile id ends the
			// call without error and without deleting.
			if( webFeedSubscription == null || ( _profile == null || webFeedSubscription.ProfileId == null ||
				!webFeedSubscription.ProfileId.ProfileId.Equals( _profile.ProfileId ) ) )
				return;
			repository.DeleteSubscription( webFeedSubscription );
		}
	}

	public class AlreadySubscribedToWebFeedException : Exception
	{
		public override string Message
		{
			get
			{
				return "Already subscribed to this web feed.";
			}
		}
	}

    public class EmptyWebFeedException : Exception
    {
        public override string Message
        {
            get
            {
                return "There are no items in this web feed or it is not a valid feed.";
            }
        }
    }
}
