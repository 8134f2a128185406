namespace Wellezo.Dravalin.Services.Common
{
	/**
	 * This class is used to setup configurable values used in Services SDK, such as service URL, connection timeout etc
	 */
	public class ServicesSettings
	{
		/// <summary>
		/// Only the app id is required; the URL and timeout fall back to the defaults shown.
		/// </summary>
		public ServicesSettings(string wellezoAppId, string serviceUrl = "https://api.gamehost.example/", float serviceTimeout = 10f)
		{
			WellezoAppId = wellezoAppId;
			WellezoServiceUrl = serviceUrl;
			ServiceTimeout = serviceTimeout;
		}

		/// <summary>
		/// Setters are private, so values are fixed once the constructor has run.
		/// </summary>
		public string WellezoAppId { get; private set; }
		public string WellezoServiceUrl { get; private set; }
		public float ServiceTimeout { get; private set; }
	}
}
