// Stand-in for the outside NetClasses.Remoting framework: the repository's log. It writes to standard
// error every message at or above the level that the setting LogLevel names (DEBUG, INFO, WARN, ERROR, FATAL).
using System;
using System.Configuration;

namespace NetClasses.Remoting
{
	public class RepositoryLog
	{
		private static readonly string[] Levels = { "DEBUG", "INFO", "WARN", "ERROR", "FATAL" };
		private readonly int _level = Array.IndexOf( Levels, ( ConfigurationManager.AppSettings[ "LogLevel" ] ?? "" ).ToUpperInvariant() );

		public bool IsDebugEnabled() { return IsEnabled( 0 ); }
		public bool IsInfoEnabled() { return IsEnabled( 1 ); }
		public bool IsWarnEnabled() { return IsEnabled( 2 ); }
		public bool IsErrorEnabled() { return IsEnabled( 3 ); }
		public bool IsFatalEnabled() { return IsEnabled( 4 ); }

		public void Debug( string msg ) { Write( 0, msg, null ); }
		public void Info( string msg ) { Write( 1, msg, null ); }
		public void Warn( string msg ) { Write( 2, msg, null ); }
		public void Error( string msg, Exception e ) { Write( 3, msg, e ); }
		public void Fatal( string msg, Exception e ) { Write( 4, msg, e ); }

		private bool IsEnabled( int level )
		{
			return level >= _level;
		}

		private void Write( int level, string msg, Exception e )
		{
			if( IsEnabled( level ) )
			{
				Console.Error.WriteLine( Levels[ level ] + " " + msg + ( e == null ? "" : Environment.NewLine + e ) );
			}
		}
	}
}
