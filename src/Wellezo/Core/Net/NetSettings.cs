namespace Wellezo.Core.Net
{
	/// <summary>
	/// Plain mutable fields with defaults, so callers can override any value after construction;
	/// times are in seconds.
	/// </summary>
	public class NetSettings
	{
		#region Public variable decalarations
		public string ActiveCheckUrl = "api.gamehost.example";
		public int ActiveCheckPort = 80;
		public float PeriodicCheckDelay = 10f;
		public float ActiveCheckTimeout = 10f;
		/// <summary>
		/// Used as a fraction, so 0.5 of a 10 second timeout gives 5 seconds.
		/// </summary>
		public float LagSignalThresholdFraction = 0.5f;
		public float DefaultTimeout = 15;
		/// <summary>
		/// Defaults to 0 because no value is assigned.
		/// </summary>
		public float DefaultProgressTimeout; // In seconds, inactivity timeout that resets when progress is made
		public int MaxInternalErrorRetries = 3; // Number of times we should retry in case of INTERNAL_ERROR (i.e. does not include retries as a result of generic exceptions, http errors, etc.)
		public int MaxConcurrentRequests = 10; // Number of max web requests to be made at a time
		public float WebQueueWaitForInternetTimeout = 5; // Max time to wait (in seconds) for an internet check to finish before re-queuing an item
		#endregion
	}
}
