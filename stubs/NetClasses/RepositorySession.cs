// Stand-in for the outside NetClasses.Remoting framework: the repository's session. Its callers never
// commit, so every change is flushed to the database at once.
using System;
using System.Collections;
using NHibernate;

namespace NetClasses.Remoting
{
	public class RepositorySession
	{
		private readonly ISession _session;

		public RepositorySession( ISession session )
		{
			_session = session;
		}

		public IList GetListByQuery( string query, params object[] values )
		{
			IQuery hql = _session.CreateQuery( query );
			for( int i = 0; i < values.Length; i++ )
			{
				hql.SetParameter( i, values[ i ] );
			}
			return hql.List();
		}

		public object Get( Type type, object id )
		{
			return _session.Get( type, id );
		}

		public void Save( object obj )
		{
			_session.Save( obj );
			_session.Flush();
		}

		public void Update( object obj )
		{
			_session.Update( obj );
			_session.Flush();
		}

		public void Delete( object obj )
		{
			_session.Delete( obj );
			_session.Flush();
		}

		public void Close()
		{
			_session.Close();
		}
	}
}
