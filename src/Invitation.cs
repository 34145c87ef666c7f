/*
 * Handles a profile's friend invitations. Send stores a pending invitation and emails its
 * encrypted id, while Cancel, Accept and Reject set the status and save it through
 * ChannelsRepository. Accept also links both profiles with two one-way friendship records, finding
 * the invited profile by the stored email. The parameterless constructor leaves the profile null,
 * which suits the status changes and the static lookup because they do not read it.
 */
using System;
using System.Collections;
using Channels.Classes;
using MyValletra.Classes;
using MyValletra.Business.Registration;


namespace Channels.Business
{
	public class Invitation
	{
		private DnProfile _profile;
		/// <summary>
		/// Status values stored on DnInvitation; ChannelsRepository creates new records as pending.
		/// </summary>
		public static readonly int INVITATION_STATUS_PENDING = 0;
		public static readonly int INVITATION_STATUS_ACCEPTED = 1;
		public static readonly int INVITATION_STATUS_REJECT = 2;
		public static readonly int INVITATION_STATUS_CANCEL = 3;
		/// <summary>
		/// Constructor.
		/// </summary>
		public Invitation()
		{
		}
		public Invitation(DnProfile profile)
		{
			_profile = profile;
		}

		public void Cancel (DnInvitation invitation)
		{
			ChannelsRepository repository = new ChannelsRepository( );
			invitation.Status = INVITATION_STATUS_CANCEL;
			repository.ChangeInvitationStatus (invitation);
		}

		public void Accept (DnInvitation invitation)
		{
			ChannelsRepository repository = new ChannelsRepository( );
			invitation.Status = INVITATION_STATUS_ACCEPTED;
			repository.ChangeInvitationStatus (invitation);

			Community community = new Community (invitation.ProfileId);
			// Two records, one in each direction, are needed because a friendship record is
			// one-way and GetFriends lists only those owned by the profile.
			community.CreateFriendship (invitation.ProfileId, GetFriendProfile (invitation.Email));
			community.CreateFriendship (GetFriendProfile (invitation.Email), invitation.ProfileId);
		}

		public void Reject (DnInvitation invitation)
		{
			ChannelsRepository repository = new ChannelsRepository();
			invitation.Status = INVITATION_STATUS_REJECT;
			repository.ChangeInvitationStatus (invitation);
		}

		public void Send( string emailAddress, string templatePath)
		{
			try
			{
				ChannelsRepository repository = new ChannelsRepository();
				// Any earlier invitation to this address blocks a new one, whatever its status,
				// and the email lookup ignores case.
				if (GetInvitation(_profile, emailAddress) == null)
				{
					// The invitation is saved before the email so that its id exists for the
					// encrypted key in the message.
					DnInvitation invitation = repository.CreateInvitation(_profile, emailAddress);
					ChannelEmailer channelEmailer = new ChannelEmailer(_profile);
					channelEmailer.SendInvitationEmail(templatePath, "Invitation from " + _profile.FirstName + " " +
						_profile.LastName, emailAddress, invitation.InvitationId);
				}
				else throw new AlreadySentInvitation();

			}
			catch (Exception e) { throw e;}
		}

		public IList GetInvitations()
		{
			ChannelsRepository repository = new ChannelsRepository( );
			return repository.GetInvitations (_profile);
		}

		public static DnInvitation GetInvitaion(int invitationId)
		{
			ChannelsRepository repository = new ChannelsRepository();
			return repository.GetInvitation(invitationId);
		}

		public DnInvitation GetInvitation(DnProfile profile, string friendEmail)
		{
			ChannelsRepository repository = new ChannelsRepository();
			return repository.GetInvitation(profile, friendEmail);
		}

		/// <summary>
		/// Finds the invited person's profile by email through RegistrationRepository.
		/// </summary>
		public DnProfile GetFriendProfile(string friendEmail)
		{
			RegistrationRepository repository = new RegistrationRepository( );
			return repository.GetProfileByEmail (friendEmail);
		}
	}
}
