using System.Configuration;
using System.IO;
using MyValletra.Classes;

namespace MyValletra.Business.Membership
{
	/// <summary>
	/// Base of the site's mailers: reads a mail's template and the mail settings.
	/// </summary>
	public class MembershipEmailer
	{
		public MembershipEmailer( DnProfile profile )
		{
		}

		public string GetEmailBody( string templatePath )
		{
			return File.ReadAllText( templatePath );
		}

		public string GetHostName()
		{
			return ConfigurationManager.AppSettings[ "HostName" ];
		}

		public string GetSmtpServerName()
		{
			return ConfigurationManager.AppSettings[ "SmtpServer" ];
		}

		// A mail's subject may hold no line break: those of the subject are folded to spaces.
		public string EmailSubject( string emailText, string subject )
		{
			return subject.Replace( "\r\n", " " ).Replace( '\r', ' ' ).Replace( '\n', ' ' );
		}
	}
}
