/*
 * Sends a plain-text invitation email from the profile's own address to one recipient. The
 * template text read by the inherited GetEmailBody is filled by ReplaceTextTokens. The inherited
 * EmailSubject and GetSmtpServerName then supply the subject and the SMTP host.
 */
using System;
using MyValletra.Classes;
using MyValletra.Business.Membership;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace Channels.Business
{
	/// <summary>
	/// Summary description for ChannelEmailer.
	/// </summary>
	public class ChannelEmailer : MembershipEmailer
	{
		private DnProfile _profile;
		public ChannelEmailer(DnProfile profile):base(profile)
		{
			_profile = profile;
		}

		protected string ReplaceTextTokens(string emailText, int invitaionId)
		{
			// Each token is replaced at every place it appears, and tokens missing from the
			// template leave the text unchanged.
			emailText = emailText.Replace("{FirstName}", _profile.FirstName);
			emailText = emailText.Replace("{LastName}", _profile.LastName);
			emailText = emailText.Replace("{Host}", GetHostName());

			ChannelEncryptionTools tools = new ChannelEncryptionTools();
			// The invitation id is encrypted by ChannelEncryptionTools and URL-encoded so the
			// result can stand inside a URL in the template.
			emailText = emailText.Replace("{EncryptedSendInvitationID}", HttpUtility.UrlEncode(tools.encodeSendInvitationKey(invitaionId)));

			return emailText;
		}

		public void SendInvitationEmail(string templatePath, string emailSubject, string toMailAddress, int invitaionId)
		{
			string emailtext = ReplaceTextTokens(GetEmailBody(templatePath), invitaionId);

			try
			{
				using MailMessage msg = new MailMessage(_profile.Email, toMailAddress);

				// The subject is taken from the filled text and the given default subject by the
				// inherited EmailSubject.
				msg.Subject = EmailSubject(emailtext, emailSubject);
				msg.BodyEncoding = Encoding.UTF8;
				msg.Body = emailtext;
				msg.IsBodyHtml = false;

				using SmtpClient client = new SmtpClient(GetSmtpServerName());
				client.Send(msg);
			}
			catch(Exception e)
			{
				throw e;
			}
		}
	}
}
