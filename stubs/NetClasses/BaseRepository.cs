// Stand-in for the outside NetClasses.Remoting framework: a repository base that hands on to NHibernate,
// with one session factory per classes assembly, built from the settings file and the mappings embedded
// in that assembly and in the assemblies it references.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using NHibernate;
using NHibernate.Cfg;

namespace NetClasses.Remoting
{
	public class BaseRepository
	{
		private static readonly Dictionary<string, ISessionFactory> _factories = new Dictionary<string, ISessionFactory>();
		private static readonly RepositoryLog _log = new RepositoryLog();
		private readonly string _classesAssemblyFile;
		private RepositorySession _session;

		public BaseRepository( string classesAssemblyFile )
		{
			_classesAssemblyFile = classesAssemblyFile;
		}

		public RepositorySession Session
		{
			get
			{
				if( _session == null )
				{
					_session = new RepositorySession( GetFactory( _classesAssemblyFile ).OpenSession() );
				}
				return _session;
			}
		}

		public RepositoryLog Log
		{
			get
			{
				return _log;
			}
		}

		public object Create( Type type )
		{
			return Activator.CreateInstance( type );
		}

		public void Delete( object obj )
		{
			Session.Delete( obj );
		}

		public void Close()
		{
			if( _session != null )
			{
				_session.Close();
				_session = null;
			}
		}

		private static ISessionFactory GetFactory( string classesAssemblyFile )
		{
			lock( _factories )
			{
				ISessionFactory factory;
				if( !_factories.TryGetValue( classesAssemblyFile, out factory ) )
				{
					Assembly classes = Assembly.Load( Path.GetFileNameWithoutExtension( classesAssemblyFile ) );
					Configuration configuration = new Configuration().Configure();
					configuration.AddAssembly( classes );
					foreach( AssemblyName referenced in classes.GetReferencedAssemblies() )
					{
						configuration.AddAssembly( Assembly.Load( referenced ) );
					}
					factory = configuration.BuildSessionFactory();
					_factories[ classesAssemblyFile ] = factory;
				}
				return factory;
			}
		}
	}
}
