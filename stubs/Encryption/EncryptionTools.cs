// Stand-in for the outside Encryption library: the base of ChannelEncryptionTools, of which nothing is called.
namespace Encryption
{
	public class EncryptionTools
	{
	}
}
