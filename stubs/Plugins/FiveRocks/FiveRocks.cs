// Stand-in for the FiveRocks analytics plug-in (namespace FiveRocksUnity): nothing is sent and no
// event or purchase is tracked anywhere.
namespace FiveRocksUnity
{
	/// <summary>
	/// Analytics calls; each does nothing here.
	/// </summary>
	public class FiveRocks
	{
		public static void TrackEvent(string name)
		{
		}

		public static void TrackEvent(string name, long value)
		{
		}

		public static void TrackEvent(string category, string name, long value)
		{
		}

		public static void TrackPurchase(string productName, string currencyCode, double productPrice, string campaignId = null)
		{
		}
	}
}
