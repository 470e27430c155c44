// Stand-in for the Google Analytics plugin (Google.analytics): prints what it would send.
namespace Google
{
	public static class analytics
	{
		public static void logPageView(string page) { System.Console.WriteLine("Analytics page view: " + page); }

		public static void logEvent(string category, string action, string label, string value) { System.Console.WriteLine("Analytics event: " + category + ", " + action + ", " + label + ", " + value); }
	}
}
