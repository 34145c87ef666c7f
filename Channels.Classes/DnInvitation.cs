/*
 * An invitation record that holds the inviting member's profile, the invited email address and a
 * status number.
 */
using MyValletra.Classes;

namespace Channels.Classes
{
	public class DnInvitation
	{
		public int InvitationId { get; set; }
		public DnProfile ProfileId { get; set; }
		public string Email { get; set; }
		public int Status { get; set; }
	}
}
