using System;

namespace Channels.Business
{
	/// <summary>
	/// Summary description for InvalidAuthenticationToken.
	/// </summary>
	public class InvalidAuthenticationToken:Exception
	{
		/// <summary>
		/// Fixed message. Only the default constructor exists, so no inner exception is carried.
		/// </summary>
		public override string Message
		{
			get
			{
				return "Invalid authentication token.";
			}
		}
	}
}
