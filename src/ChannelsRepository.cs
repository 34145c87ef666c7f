/*
 * Reads and writes web feeds, subscriptions, invitations and friendships through the inherited
 * Session, and logs lines tagged with a per-instance GUID and a session id. Lookups by profile
 * build query strings with the numeric profile id, and they return null without querying when the
 * profile is null. String values go through EscapeLiteral. Methods with a catch call Close, log
 * and rethrow, while the two FindMatching methods let errors pass untouched. Invitation emails are
 * stored lowercased and the email lookup lowercases its argument, so matching ignores case.
 */
using System;
using System.Collections;
using Channels.Classes;
using MyValletra.Classes;
using NetClasses.Remoting;

namespace Channels.Business
{
	public class ChannelsRepository : BaseRepository
	{
		// Session GUID for logs
		private Guid _guid;
		/// <summary>
		/// Set to NONE by the parameterless constructor; every log line this class writes carries
		/// it after the GUID.
		/// </summary>
		private string _sSessionId;


		public ChannelsRepository() : base( "Channels.Classes.dll" )
		{
			// A new GUID per repository instance, so log lines from one instance can be grouped;
			// callers that build a repository per call get one GUID per call.
			_guid = Guid.NewGuid();
			_sSessionId = "NONE";
		}

		public ChannelsRepository( string sSessionId ) : base( "Channels.Classes.dll" )
		{
			_guid = Guid.NewGuid();
			_sSessionId = sSessionId;
		}

		private string SessionGuid
		{
			get
			{
				return _guid.ToString();
			}
		}

		/// <summary>
		/// Doubles single quotes so the value can sit inside a quoted literal in a query: O'Brien
		/// becomes O''Brien. Null passes through as null.
		/// </summary>
		private static string EscapeLiteral( string value )
		{
			return value == null ? null : value.Replace( "'", "''" );
		}

		public IList GetSubscriptions( DnProfile profile )
		{
			try
			{
				IList list = null;

				if( profile != null )
				{


					// The profile id goes in unquoted as a number, so no escaping is applied to
					// it.
					string query = string.Format( "from DnWebFeedSubscription fs where fs.ProfileId.ProfileId = {0}",
						profile.ProfileId );

					list = Session.GetListByQuery( query );

				}

				return list;
			}
			catch( Exception e )
			{
				// Close is called before logging and rethrowing, and every catch in this class
				// keeps that same order.
				Close();
				LogError( "Error @ ChannelsRepository.GetSubscriptions(DnProfile profile)", e );
				throw e;
			}
		}

		public DnWebFeedSubscription GetSubscription( int iWebFeedSubscriptionId )
		{
			try
			{

				DnWebFeedSubscription dnWebFeedSubscription = Session.Get( typeof( DnWebFeedSubscription ), iWebFeedSubscriptionId ) as DnWebFeedSubscription;

				return dnWebFeedSubscription;
			}
			catch( Exception e )
			{
				Close();
				LogError( "Error @ ChannelsRepository.GetSubscription(int iWebFeedSubscriptionId)", e );
				throw e;
			}
		}

		public DnWebFeedSubscription CreateSubscription( DnProfile profile, DnWebFeed feed )
		{
			try
			{
				DnWebFeedSubscription dnWebFeedSubscription = Create( typeof( DnWebFeedSubscription ) ) as DnWebFeedSubscription;

				// Both references are set before Save, so the stored subscription links the
				// profile to the feed.
				dnWebFeedSubscription.ProfileId = profile;
				dnWebFeedSubscription.WebFeedId = feed;

				Session.Save( dnWebFeedSubscription );

				return dnWebFeedSubscription;
			}
			catch( Exception e )
			{
				Close();
				LogError( "Error @ ChannelsRepository.CreateSubscription(DnProfile profile, String strUrl)", e );
				throw e;
			}
		}

		public void DeleteSubscription( DnWebFeedSubscription webFeedSubscription )
		{
			try
			{
				Delete( webFeedSubscription );
			}
			catch( Exception e )
			{
				Close();
				LogError( "Error @ ChannelsRepository.DeleteSubscription(DnWebFeedSubscription webFeedSubscription)", e );
				throw e;
			}
		}

		public DnWebFeed CreateWebFeed( string strUrl )
		{
			try
			{
				DnWebFeed dnWebFeed = Create( typeof( DnWebFeed ) ) as DnWebFeed;
				dnWebFeed.Url = strUrl;

				Session.Save( dnWebFeed );

				return dnWebFeed;
			}
			catch( Exception e )
			{
				Close();
				LogError( "Error @ ChannelsRepository.CreateWebFeed(String strUrl)", e );
				throw e;
			}
		}

		public IList FindMatchingWebFeeds( string url )
		{
			// Matching compares the whole URL text as given; this code does no normalisation.
			string query = string.Format( "from DnWebFeed wf where wf.Url = '{0}'", EscapeLiteral( url ) );
			return Session.GetListByQuery( query );
		}

		public IList FindMatchingWebFeedSubscriptions( DnProfile profile, DnWebFeed feed )
		{
			// Both arguments must be non-null because their ids are read directly.
			string query = string.Format( "from DnWebFeedSubscription wfSub where wfSub.ProfileId.ProfileId = {0} " +
				"and wfSub.WebFeedId.WebFeedId = {1}",
				profile.ProfileId, feed.WebFeedId );
			return Session.GetListByQuery( query );
		}
		public DnInvitation CreateInvitation(DnProfile profile, string emailAddress)
		{
			try
			{
				DnInvitation dnInvitation = Create(typeof(DnInvitation)) as DnInvitation;
				dnInvitation.ProfileId = profile;
				// Lowercasing here pairs with the lowercased lookup in GetInvitation(profile,
				// friendEmail); a null address makes ToLower throw, which is caught, logged and
				// rethrown.
				dnInvitation.Email = emailAddress.ToLower();
				// New invitations start pending; Invitation changes the status later.
				dnInvitation.Status = Invitation.INVITATION_STATUS_PENDING;
				Session.Save(dnInvitation);

				return dnInvitation;
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.CreateInvitation(DnProfile profile, string emailAddress)", e);
				throw e;
			}
		}
		public IList GetInvitations(DnProfile profile)
		{
			try
			{
				IList list = null;

				if(profile != null)
				{

					string query = string.Format("from DnInvitation invitation " +
						"where invitation.ProfileId.ProfileId = {0} ",
						profile.ProfileId);

					list = Session.GetListByQuery(query);
				}

				return list;
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.GetInvitations(DnProfile profile)", e);
				throw e;
			}
		}

		public DnInvitation GetInvitation(int invitationId)
		{
			try
			{
				DnInvitation dnInvitation = Session.Get(typeof(DnInvitation), invitationId) as DnInvitation;

				return dnInvitation;
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.GetInvitation(int invitationId)", e);
				throw e;
			}
		}
		/// <summary>
		/// Returns the first invitation from this profile to this address, whatever its status, or
		/// null when none exists or the profile is null.
		/// </summary>
		public DnInvitation GetInvitation( DnProfile profile, string friendEmail )
		{
			try
			{
				IList list = null;
				if (profile != null)
				{
					string query = string.Format("from DnInvitation invitation where " +
						"invitation.ProfileId.ProfileId = {0} and invitation.Email = '{1}'", profile.ProfileId, EscapeLiteral(friendEmail.ToLower()));

					list = Session.GetListByQuery(query);
				}

				if (list != null && list.Count > 0)
				{
					return list[0] as DnInvitation;
				}
				else return null;
			}
			catch (Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.GetInvitation(DnProfile profile, string friendEmail)", e);
				throw e;
			}
		}

		public void ChangeInvitationStatus(DnInvitation invitation)
		{
			try
			{
				// The caller sets Status first; this method only passes the object to
				// Session.Update.
				Session.Update(invitation);
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.ChangeInvitationStatus(DnInvitation invitation)", e);
				throw e;
			}
		}

		public void CreateFriendship( DnProfile profile, DnProfile friendProfile )
		{
			try
			{
				DnFriendship dnFriendship = Create(typeof(DnFriendship)) as DnFriendship;

				dnFriendship.ProfileId = profile;
				dnFriendship.FriendProfileId = friendProfile;

				Session.Save (dnFriendship);
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.CreateFriendship(DnProfile profile, DnProfile friendProfile)", e);
				throw e;
			}
		}

		public void DestroyFriendship(DnFriendship friendship)
		{
			try
			{
				Delete( friendship );
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.DestroyFriendship(DnFriendship friendship)", e);
				throw e;
			}
		}

		public IList GetFriendships(DnProfile profile)
		{
			try
			{
				IList list = null;

				if(profile != null)
				{

					string query = string.Format("from DnFriendship fs where fs.ProfileId.ProfileId = {0} ",
						profile.ProfileId);

					list = Session.GetListByQuery(query);
				}

				return list;
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.GetFriendships(DnProfile profile)", e);
				throw e;
			}
		}

		public DnFriendship GetFriendship(int friendshipId)
		{
			try
			{
				DnFriendship dnFriendship = Session.Get(typeof(DnFriendship), friendshipId) as DnFriendship;

				return dnFriendship;
			}
			catch(Exception e)
			{
				Close();
				LogError("Error @ ChannelsRepository.GetFriendship(int friendshipId)", e);
				throw e;
			}
		}

		public void LogInfo( string msg )
		{
			try
			{
				if( Log.IsInfoEnabled() )
				{
					// Each line has the form ;guid;sessionId;message, and the empty catch keeps a
					// logging failure from reaching the caller.
					Log.Info( ";" + SessionGuid + ";" + _sSessionId + ";" + msg );
				}
			}
			catch( Exception ){}
		}

		public void LogDebug( string msg )
		{
			try
			{
				if( Log.IsDebugEnabled() )
				{
					Log.Debug( ";" + SessionGuid + ";" + _sSessionId + ";" + msg );
				}
			}
			catch( Exception ){}
		}

		public void LogWarn( string msg )
		{
			try
			{
				if( Log.IsWarnEnabled() )
				{
					Log.Warn( ";" + SessionGuid + ";" + _sSessionId + ";" + msg );
				}
			}
			catch( Exception ){}
		}

		public void LogError( string msg, Exception e )
		{
			try
			{
				if( Log.IsErrorEnabled() )
				{
					Log.Error( ";" + SessionGuid + ";" + _sSessionId + ";" + msg, e );
				}
			}
			catch( Exception ){}
		}

		public void LogFatal( string msg, Exception e )
		{
			try
			{
				if( Log.IsFatalEnabled() )
				{
					Log.Fatal( ";" + SessionGuid + ";" + _sSessionId + ";" + msg, e );
				}
			}
			catch( Exception ){}
		}
	}
}
