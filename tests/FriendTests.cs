/*
 * Tests Community's friendships. A friendship that is created shows only in its owner's list, and
 * a member can remove only friendships that belong to them.
 */
using Channels.Business;
using Channels.Classes;
using MyValletra.Classes;
using Xunit;

namespace Channels.Tests
{
	public class FriendTests
	{
		[Fact]
		public void CreateFriendshipShowsInGetFriends()
		{
			DnProfile ann = Members.Register( "Ann" );
			DnProfile bob = Members.Register( "Bob" );
			Community community = new Community( ann );

			community.CreateFriendship( ann, bob );

			DnFriendship friendship = Assert.IsType<DnFriendship>( Assert.Single( community.GetFriends() ) );
			Assert.Equal( bob.ProfileId, friendship.FriendProfileId.ProfileId );
			// A friendship runs one way, so Bob does not see Ann until he makes his own.
			Assert.Empty( new Community( bob ).GetFriends() );
		}

		[Fact]
		public void RemoveFriendRemovesOnlyTheMembersOwnFriendship()
		{
			DnProfile ann = Members.Register( "Ann" );
			DnProfile bob = Members.Register( "Bob" );
			Community annCommunity = new Community( ann );
			Community bobCommunity = new Community( bob );
			annCommunity.CreateFriendship( ann, bob );
			bobCommunity.CreateFriendship( bob, ann );
			DnFriendship own = (DnFriendship)annCommunity.GetFriends()[ 0 ];
			DnFriendship theirs = (DnFriendship)bobCommunity.GetFriends()[ 0 ];

			// Ann passes Bob's friendship id, which must leave it in place.
			annCommunity.RemoveFriend( theirs.FriendshipId );
			annCommunity.RemoveFriend( own.FriendshipId );

			Assert.Empty( annCommunity.GetFriends() );
			Assert.Single( bobCommunity.GetFriends() );
		}
	}
}
