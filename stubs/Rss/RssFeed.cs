// Stand-in for the outside Rss library: loads the XML document at a URL or file path and holds its
// channel elements; a document that is not a feed has none.
using System.Xml;

namespace Rss
{
	public class RssFeed
	{
		private readonly XmlNodeList _channels;

		private RssFeed( XmlDocument document )
		{
			_channels = document.GetElementsByTagName( "channel", "*" );
		}

		public XmlNodeList Channels
		{
			get
			{
				return _channels;
			}
		}

		public static RssFeed Read( string url )
		{
			XmlDocument document = new XmlDocument();
			document.Load( url );
			return new RssFeed( document );
		}
	}
}
