/*
 * A friendship record that links a member's profile to one friend's profile, under its own id.
 */
using MyValletra.Classes;

namespace Channels.Classes
{
	public class DnFriendship
	{
		public int FriendshipId { get; set; }
		public DnProfile ProfileId { get; set; }
		public DnProfile FriendProfileId { get; set; }
	}
}
