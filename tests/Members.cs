using System;
using MyValletra.Business.Registration;
using MyValletra.Classes;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Channels.Tests
{
	// Members are registered by the site, not by this library: tests save them through the data layer.
	public static class Members
	{
		public static DnProfile Register( string firstName )
		{
			DnProfile profile = new DnProfile { FirstName = firstName, LastName = "Tester", Email = Guid.NewGuid().ToString( "N" ) + "@example.com" };
			new RegistrationRepository().Session.Save( profile );
			return profile;
		}
	}
}
