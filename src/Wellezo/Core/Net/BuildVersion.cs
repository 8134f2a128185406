using System;

namespace Wellezo.Core.Net
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Core.Net";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.1.12";
	}
}

namespace Wellezo.Core.Tasks
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Core.Tasks";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.0.14";
	}
}

namespace Wellezo.Core.UnityUtil
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Core.UnityUtil";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.0.20";
	}
}

namespace Wellezo.Core.Util
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Core.Util";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.1.18";
	}
}

namespace Wellezo.Metrics.UserAcquisition
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Metrics.UserAcquisition";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"2.5.7";
	}
}

namespace Wellezo.Payments.IAP
{
	/// <summary>The In-App Purchase interface</summary>
	[Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	public interface IInAppPurchase
	{
	    /// <summary>Occurs when IAP framework is ready</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<OnReadyEventArgs> OnReady;

	    /// <summary>Occurs when warnings occured during purchase</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<TransactionEventArgs> OnPurchaseWarning;

	    /// <summary>Occurs when a purchase has been completed successfully</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<TransactionEventArgs> OnPurchaseCompleted;

	    /// <summary>Occurs when a purchase has failed</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<TransactionEventArgs> OnPurchaseFailed;

	    /// <summary>Occurs when a purchase has been cancelled by user</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<TransactionEventArgs> OnPurchaseCancelled;

	    /// <summary>Occurs when a purchase has been restored successfully</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<PurchaseRestoredEventArgs> OnPurchaseRestored;

	    /// <summary>Occurs when a purchase is waiting for approval</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<TransactionEventArgs> OnPurchasePendingApproval;

	    /// <summary>Occurs when a GetProducts completes</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<GetProductsEventArgs> OnGetProducts;

	    /// <summary>Occurs when a GetTransactionHistory completes</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    event EventHandler<GetTransactionHistoryEventArgs> OnGetTransactionHistory;

	    /// <summary>Read-only list of invalid product ids</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.ObjectModel.ReadOnlyCollection<string> InvalidProductIds { get; }

	    /// <summary>Read-only list of purchasable items</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.ObjectModel.ReadOnlyCollection<PurchasableItem> PurchasableItems { get; }

	    /// <summary>Read-only dictionary of purchasable items indexed by id</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    Wellezo.Core.Util.ReadOnlyDictionary<string, PurchasableItem> PurchasableItemsById { get; }

	    /// <summary>Read-only dictionary of purchasable items indexed by product id</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    Wellezo.Core.Util.ReadOnlyDictionary<string, PurchasableItem> PurchasableItemsByProductId { get; }

	    /// <summary>Whether the IAP framework has been initialized</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    bool IsInitialized { get; }

	    /// <summary>Initialize the IAP framework</summary>
	    /// <returns>This implements the C# iterator pattern.</returns>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.IEnumerator Initialize();

	    /// <summary>Destroy the IAP framework; the framework will need to be re-initialized before use.</summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    void Destroy();

	    /// <summary>Notify the framework that the application has resumed</summary>
	    /// <returns>This implements the C# iterator pattern.</returns>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.IEnumerator OnResume();

	    /// <summary>Notify the framework that the application has paused</summary>
	    /// <returns>This implements the C# iterator pattern.</returns>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.IEnumerator OnPause();

	    /// <summary>
        /// Retrieve Products from the platform-specific store.
        /// </summary>
        /// <returns>This implements the C# iterator pattern.</returns>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.IEnumerator GetProducts();

	    /// <summary>
        /// Purchase the supplied item using the platform store.
        /// </summary>
        /// <param name="purchasableItem">The item to purchase.</param>
        /// <returns>This implements the C# iterator pattern.</returns>
        [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.IEnumerator Purchase(PurchasableItem purchasableItem);

	    /// <summary>
        /// Purchase the supplied item using the platform store.
        /// </summary>
        /// <param name="purchaseRequest">Describes the item to purchase.</param>
        /// <returns>This implements the C# iterator pattern.</returns>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.IEnumerator Purchase(PurchaseRequest purchaseRequest);

	    /// <summary>
        /// Calls the platform store to request a History of previously completed transactions.
        /// </summary>
        /// <param name="transactionHistoryRequest">The transaction history request.</param>
        /// <returns>This implements the C# iterator pattern.</returns>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    System.Collections.IEnumerator GetTransactionHistory(TransactionHistoryRequest transactionHistoryRequest);
	    
	    /// <summary>
	    /// Some platforms may require that you restore your purchase to unlock the content.
	    /// </summary>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    void RestorePurchases();

	    /// <summary>Marks the transaction as finished.</summary>
	    /// <param name="transaction">The transaction to finish.</param>
	    [Obsolete("The coroutine-based API for IAP has been deprecated.  Please use InAppPurchaserBase instead.")]
	    void FinishTransaction(Transaction transaction);
	    
	    /// <summary>
        /// Confirm whether IAP is supported.
        /// </summary>
        /// <returns>TRUE if IAP is supported and FALSE otherwise.</returns>
        bool IsBillingSupported();
	}
}

namespace Wellezo.Dravalin.Misocial.Anonymous
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Dravalin.Misocial.Anonymous";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.2.9";
	}
}

namespace Wellezo.Dravalin.Misocial.Common
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Dravalin.Misocial.Common";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.3.10";
	}
}

namespace Wellezo.Dravalin.Misocial.Facebook
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Dravalin.Misocial.Facebook";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.4.8";
	}
}

namespace Wellezo.Dravalin.Services.Auth
{
	/// <summary>Convenience class to get the name and version of our package.</summary>
	public static class PackageInfo
	{
		/// <summary>The name of the package.</summary>
		public const string PackageName = @"Wellezo.Dravalin.Services.Auth";

		/// <summary>The version of the package.</summary>
		public const string PackageVersion = @"1.1.11";
	}
}
