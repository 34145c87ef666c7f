/*
 * Lists, removes and creates friendship records for a profile through a new ChannelsRepository per
 * call. Each record is one-way, from ProfileId to FriendProfileId.
 */
using System.Collections;
using Channels.Classes;
using MyValletra.Classes;

namespace Channels.Business
{
	public class Community
	{
		private DnProfile _profile;
		public Community(DnProfile profile)
		{
			_profile = profile;
		}

		public IList GetFriends()
		{
			ChannelsRepository repository = new ChannelsRepository( );
			return repository.GetFriendships (_profile);
		}

		public void RemoveFriend (int friendshipId)
		{
			ChannelsRepository repository = new ChannelsRepository( );
			DnFriendship friendship = repository.GetFriendship (friendshipId);
			// Deletes only a friendship owned by the held profile, and any other case returns
			// without error.
			if (friendship == null || (_profile == null || friendship.ProfileId == null ||
				!friendship.ProfileId.ProfileId.Equals (_profile.ProfileId)))
				return;
			repository.DestroyFriendship (friendship);
		}

		public void CreateFriendship( DnProfile profile, DnProfile friendProfile)
		{
			ChannelsRepository repository = new ChannelsRepository( );
			repository.CreateFriendship(profile, friendProfile);
		}
	}
}
