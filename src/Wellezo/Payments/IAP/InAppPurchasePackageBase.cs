/*
 * Abstract disposable package exposing an InAppPurchaserBase and InAppPurchaseSettings; subclasses
 * supply both properties and Dispose.
 */
using System;

namespace Wellezo.Payments.IAP
{
	public abstract class InAppPurchasePackageBase : IDisposable
	{
		public abstract InAppPurchaserBase InAppPurchaser { get; protected set; }
		public abstract InAppPurchaseSettings Settings    { get; protected set; }

		public abstract void Dispose();
	}
}
