using System;

namespace Channels.Business
{
	/// <summary>
	/// Summary description for AlreadySentInvitation.
	/// </summary>
	public class AlreadySentInvitation:Exception
	{
		/// <summary>
		/// Thrown by Invitation.Send when this profile already has an invitation for the address.
		/// </summary>
		public override string Message
		{
			get
			{
				return "You are already sent an invitation to this friend";
			}
		}
	}
}
