/*
 * Tests the repository's log wrappers by capturing standard error. Messages below the configured
 * level are dropped, and each written line carries the level, the repository's session name and
 * the message.
 */
using System;
using System.IO;
using Channels.Business;
using Xunit;

namespace Channels.Tests
{
	public class LogTests
	{
		private static string CaptureStandardError( Action action )
		{
			// The real writer is restored in the finally block, so a failing action cannot leave
			// later tests writing into the capture.
			TextWriter standardError = Console.Error;
			StringWriter captured = new StringWriter();
			Console.SetError( captured );
			try
			{
				action();
			}
			finally
			{
				Console.SetError( standardError );
			}
			return captured.ToString();
		}

		[Fact]
		public void LogWritesTheMessagesAtOrAboveTheLevelOfTheSettings()
		{
			ChannelsRepository repository = new ChannelsRepository( "session-7" );
			string log = CaptureStandardError( () =>
			{
				repository.LogDebug( "debug message" );
				repository.LogInfo( "info message" );
				repository.LogWarn( "warn message" );
				repository.LogError( "error message", new Exception( "error cause" ) );
				repository.LogFatal( "fatal message", new Exception( "fatal cause" ) );
			} );

			// Info is written but debug is not, so the test settings' LogLevel is INFO.
			Assert.DoesNotContain( "debug message", log );
			Assert.Contains( ";session-7;info message", log );
			Assert.Contains( "WARN ;", log );
			Assert.Contains( "error cause", log );
			Assert.Contains( "FATAL ;", log );
		}

		[Fact]
		public void ARepositoryErrorIsLoggedBeforeItIsRethrown()
		{
			string log = CaptureStandardError( () =>
				Assert.ThrowsAny<Exception>( () => new ChannelsRepository().DeleteSubscription( null ) ) );

			Assert.Contains( "ERROR ;", log );
			Assert.Contains( "Error @ ChannelsRepository.DeleteSubscription", log );
		}
	}
}
