/*
 * Tests Invitation and ChannelEncryptionTools. It covers sending, which stores a pending
 * invitation and mails it through a local SMTP server on port 25. It also covers lookups by id, by
 * member and by address, as well as accepting, rejecting and cancelling. Last, it checks that the
 * invitation key round-trips.
 */
using System;
using System.Web;
using Channels.Business;
using Channels.Classes;
using MyValletra.Business.Registration;
using MyValletra.Classes;
using netDumbster.smtp;
using Xunit;

namespace Channels.Tests
{
	public class InvitationTests
	{
		[Fact]
		public void SendStoresAPendingInvitationAndMailsTheTemplateOnce()
		{
			DnProfile ann = Members.Register( "Ann" );
			// A fresh mixed-case address for each run lets the test check both the lowering of
			// stored emails and the one-send rule.
			string address = "Friend." + Guid.NewGuid().ToString( "N" ) + "@Example.com";
			Invitation invitation = new Invitation( ann );
			// netDumbster's SimpleSmtpServer receives the sent mail on port 25, so what was mailed
			// can be inspected.
			using( SimpleSmtpServer server = SimpleSmtpServer.Start( 25 ) )
			{
				invitation.Send( address, "invitation.txt" );
				// A second send to the same address is refused, and the server still holds a
				// single mail.
				Assert.Throws<AlreadySentInvitation>( () => invitation.Send( address, "invitation.txt" ) );

				DnInvitation stored = invitation.GetInvitation( ann, address );
				// The address is stored in lower case.
				Assert.Equal( address.ToLower(), stored.Email );
				Assert.Equal( Invitation.INVITATION_STATUS_PENDING, stored.Status );
				SmtpMessage mail = Assert.Single( server.ReceivedEmail );
				Assert.Equal( ann.Email, mail.FromAddress.Address );
				Assert.Equal( address, Assert.Single( mail.ToAddresses ).Address, true );
				// The subject and body name the member by first and last name, and Tester is the
				// last name that Members gives every test member.
				Assert.Equal( "Invitation from Ann Tester", mail.Subject );
				string body = mail.MessageParts[ 0 ].BodyData;
				Assert.StartsWith( "Ann Tester invites you", body );
				// 37 is the length of the link prefix, so the remainder, trimmed, is the
				// URL-encoded key.
				string key = body.Substring( body.IndexOf( "http://localhost/Invitation.aspx?key=" ) + 37 ).Trim();
				int id;
				// Decoding the key gives back the stored invitation's id.
				new ChannelEncryptionTools().parseSendInvitationKey( HttpUtility.UrlDecode( key ), out id );
				Assert.Equal( stored.InvitationId, id );
			}
		}

		[Fact]
		public void InvitationsAreListedAndLookedUp()
		{
			DnProfile ann = Members.Register( "Ann" );
			DnProfile bob = Members.Register( "Bob" );
			int id = new ChannelsRepository().CreateInvitation( ann, bob.Email ).InvitationId;
			Invitation invitation = new Invitation( ann );

			Assert.Equal( id, Assert.IsType<DnInvitation>( Assert.Single( invitation.GetInvitations() ) ).InvitationId );
			// The static lookup by id finds the same invitation.
			Assert.Equal( bob.Email, Invitation.GetInvitaion( id ).Email );
			Assert.Equal( id, invitation.GetInvitation( ann, bob.Email ).InvitationId );
			// Bob sent nothing, so the lookup for his invitations to that address gives null
			// rather than throwing.
			Assert.Null( invitation.GetInvitation( bob, bob.Email ) );
			// The invited address leads back to the member registered under it.
			Assert.Equal( bob.ProfileId, invitation.GetFriendProfile( bob.Email ).ProfileId );
		}

		[Fact]
		public void AcceptMakesAFriendshipEachWay()
		{
			DnProfile ann = Members.Register( "Ann" );
			DnProfile bob = Members.Register( "Bob" );
			int id = new ChannelsRepository().CreateInvitation( ann, bob.Email ).InvitationId;

			// Bob, the invitee, accepts the invitation, while the invitation's own profile is Ann.
			new Invitation( bob ).Accept( Invitation.GetInvitaion( id ) );

			Assert.Equal( Invitation.INVITATION_STATUS_ACCEPTED, Invitation.GetInvitaion( id ).Status );
			Assert.Equal( bob.ProfileId, Assert.IsType<DnFriendship>( Assert.Single( new Community( ann ).GetFriends() ) ).FriendProfileId.ProfileId );
			Assert.Equal( ann.ProfileId, Assert.IsType<DnFriendship>( Assert.Single( new Community( bob ).GetFriends() ) ).FriendProfileId.ProfileId );
		}

		[Fact]
		public void RejectAndCancelSaveTheirStatus()
		{
			DnProfile ann = Members.Register( "Ann" );
			ChannelsRepository repository = new ChannelsRepository();
			DnInvitation rejected = repository.CreateInvitation( ann, "rejecting@example.com" );
			DnInvitation cancelled = repository.CreateInvitation( ann, "cancelled@example.com" );

			// Reject works without any member being given.
			new Invitation().Reject( rejected );
			new Invitation( ann ).Cancel( cancelled );

			Assert.Equal( Invitation.INVITATION_STATUS_REJECT, Invitation.GetInvitaion( rejected.InvitationId ).Status );
			Assert.Equal( Invitation.INVITATION_STATUS_CANCEL, Invitation.GetInvitaion( cancelled.InvitationId ).Status );
		}

		[Fact]
		public void TheInvitationKeyGivesBackItsIdAndAKeyOfAnotherKindGivesZero()
		{
			ChannelEncryptionTools tools = new ChannelEncryptionTools();
			int id;
			tools.parseSendInvitationKey( tools.encodeSendInvitationKey( 42 ), out id );
			Assert.Equal( 42, id );

			// A token made by the same encryption but not by encodeSendInvitationKey parses to id
			// 0 rather than throwing.
			tools.parseSendInvitationKey( UserAuthentication.Encrypt2String( "Y:42" ), out id );
			Assert.Equal( 0, id );
		}
	}
}
