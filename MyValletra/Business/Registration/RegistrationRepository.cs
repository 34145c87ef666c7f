/*
 * Looks up member profiles through the data layer of the MyValletra.dll classes assembly.
 */
using System.Collections;
using MyValletra.Classes;
using NetClasses.Remoting;

namespace MyValletra.Business.Registration
{
	public class RegistrationRepository : BaseRepository
	{
		public RegistrationRepository() : base( "MyValletra.dll" )
		{
		}

		public DnProfile GetProfileByEmail( string email )
		{
			IList list = Session.GetListByQuery( "from DnProfile p where lower(p.Email) = ?", email.ToLower() );
			// An unknown email gives null.
			return list.Count > 0 ? list[ 0 ] as DnProfile : null;
		}
	}
}
