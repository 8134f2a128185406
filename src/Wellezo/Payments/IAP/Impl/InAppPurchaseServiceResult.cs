/*
 * Holds a purchase service reply: either a response dictionary, or an ErrorInfo passed to the
 * Result base.
 */
namespace Wellezo.Payments.IAP.Impl
{
	using Wellezo.Core.Util;
	using System.Collections.Generic;

	public class InAppPurchaseServiceResult : Result
	{
		public Dictionary<string, object> Response
		{
			get; private set;
		}

		public InAppPurchaseServiceResult(Dictionary<string, object> response) 
		{
			this.Response = response;
		}

		/// <summary>
		/// Response stays null on this path.
		/// </summary>
		public InAppPurchaseServiceResult(ErrorInfo error) : base(error)
		{ }
	}
}
