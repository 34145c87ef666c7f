/*
 * Encrypts an invitation id as the text tag:id and turns it back into the id. Parsing gives zero
 * when the decrypted text does not begin with the expected tag.
 */
using System;
using Encryption;
using MyValletra.Business.Registration;

namespace Channels.Business
{
	/// <summary>
	/// Summary description for ChannelEncryptionTools.
	/// </summary>
	public class ChannelEncryptionTools : EncryptionTools
	{
		public ChannelEncryptionTools()
		{
		}
		public const string KEY_SEND_INVITATION = "Z";

		public string encodeSendInvitationKey( int invitationId)
		{
			 string param = string.Format("{0}:{1}", KEY_SEND_INVITATION, invitationId);

			return UserAuthentication.Encrypt2String(param);
		}

		public void parseSendInvitationKey(string key, out int invitationId)
		{
			string param = UserAuthentication.Decrypt(key);
			string[] strParam = param.Split(':');
			parseSendInvitationKey(strParam, out  invitationId);
		}

		private void parseSendInvitationKey(string[] param, out int invitationId)
		{
			invitationId = 0;
			// For id 42 the plain text is Z:42, which splits back into Z and 42; a non-numeric
			// second part makes Convert.ToInt32 throw.
			if (param[0]== KEY_SEND_INVITATION)
				invitationId = Convert.ToInt32(param[1]);
		}
	}
}
