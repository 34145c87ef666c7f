namespace MyValletra.Classes
{
	/// <summary>
	/// A member of the site.
	/// </summary>
	public class DnProfile
	{
		public int ProfileId { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Email { get; set; }
	}
}
