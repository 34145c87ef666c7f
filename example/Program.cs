/*
 * Walks two members through the library from end to end. It fetches or saves both members,
 * subscribes the first to the feed named by the first command-line argument, then lists the
 * subscriptions and drops one. Next the first member invites the second by mail, and the second
 * accepts if the invitation is still pending. Finally it prints each member's friends.
 */
using System;
using System.Collections;
using System.IO;
using Channels.Business;
using Channels.Classes;
using MyValletra.Business.Registration;
using MyValletra.Classes;

namespace Channels.Example
{
	/// <summary>
	/// Runs the library as the site's pages do: feeds, an invitation and friends of two members.
	/// </summary>
	public class Program
	{
		public static void Main( string[] args )
		{
			DnProfile ann = GetMember( "Ann", "Smith", "ann.smith@example.com" );
			DnProfile bob = GetMember( "Bob", "Jones", "bob.jones@example.com" );

			Aggregator aggregator = new Aggregator( ann );
			try
			{
				// With no argument, the IndexOutOfRangeException is caught and printed in the same
				// way as a refused feed.
				Console.WriteLine( "Subscribed to " + aggregator.AddWebFeed( args[ 0 ] ).WebFeedId.Url );
			}
			catch( Exception e )
			{
				Console.WriteLine( e.Message );
			}
			IList feeds = aggregator.GetWebFeeds();
			foreach( DnWebFeedSubscription feed in feeds )
			{
				Console.WriteLine( "Feed " + feed.WebFeedSubscriptionId + ": " + feed.WebFeedId.Url );
			}
			if( feeds.Count > 0 )
			{
				// Drops the first listed subscription, so the count printed next is one lower.
				aggregator.RemoveWebFeed( ( (DnWebFeedSubscription)feeds[ 0 ] ).WebFeedSubscriptionId );
				Console.WriteLine( "Unsubscribed; feeds left: " + aggregator.GetWebFeeds().Count );
			}

			Invitation invitation = new Invitation( ann );
			try
			{
				invitation.Send( bob.Email, Path.Combine( AppContext.BaseDirectory, "invitation.txt" ) );
				Console.WriteLine( "Invitation sent to " + bob.Email );
			}
			catch( Exception e )
			{
				Console.WriteLine( e.Message );
			}
			// The lookup goes by member and address, so an invitation stored by an earlier run is
			// found even when Send threw.
			DnInvitation sent = invitation.GetInvitation( ann, bob.Email );
			if( sent.Status == Invitation.INVITATION_STATUS_PENDING )
			{
				// Accepting through the invitee's Invitation makes a friendship each way, so both
				// members print the other.
				new Invitation( bob ).Accept( sent );
				Console.WriteLine( "Invitation accepted by " + bob.FirstName );
			}
			PrintFriends( ann );
			PrintFriends( bob );
		}

		// The site registers its members; the example saves its two through the data layer.
		private static DnProfile GetMember( string firstName, string lastName, string email )
		{
			RegistrationRepository repository = new RegistrationRepository();
			// The addresses are fixed, so a member saved by an earlier run is reused.
			DnProfile profile = repository.GetProfileByEmail( email );
			if( profile == null )
			{
				profile = new DnProfile { FirstName = firstName, LastName = lastName, Email = email };
				// Save flushes at once, so the profile is stored before the library uses it.
				repository.Session.Save( profile );
			}
			return profile;
		}

		private static void PrintFriends( DnProfile profile )
		{
			foreach( DnFriendship friendship in new Community( profile ).GetFriends() )
			{
				Console.WriteLine( profile.FirstName + "'s friend: " + friendship.FriendProfileId.FirstName + " " + friendship.FriendProfileId.LastName );
			}
		}
	}
}
