using System.Collections.ObjectModel;
using System.Linq;
using Wellezo.Core.Util;

namespace Wellezo.Payments.IAP {
  /**
  * \brief Represents the result of fetching products from the underlying platform, for
  * the purpose of displaying them in a Cataloug.
  */
  public class FetchProductsResult : Result<FetchProductsError> {
    /**
    * \brief A successful result, containing a collection of purchasable IAP products.
    */
    public FetchProductsResult(ReadOnlyCollection<PurchasableItem> purchasableItems,
        ReadOnlyCollection<string> invalidProductIds = null)
          : base() {
      // Success constructor: no error is set, and the items collection is stored as passed,
      // including null.
      PurchasableItems = purchasableItems;
      // A missing invalid-ID list becomes an empty read-only collection, so callers can enumerate
      // it without a null check.
      InvalidProductIds = invalidProductIds ?? 
          new ReadOnlyCollection<string>(new string[0]);
    }

    /**
    * \brief A failed result, specify which error permuation this is.
    */
    public FetchProductsResult(FetchProductsError fetchProductsError,
        string message = null, ErrorInfo innerError = null, System.Exception e = null)
        : base(new ErrorInfo<FetchProductsError>(fetchProductsError,
         message, innerError, e)) {
    }

    /**
    * \brief The purchasable items, refelecting the Verified Catalogue
    * fetched from the underlying platform.
    */
    public ReadOnlyCollection<PurchasableItem> PurchasableItems { get; private set; }

    /**
    * \brief The list of invalid product IDs; IDs that were requested for FetchProducts but the platform report they do not exist.
    */
    public ReadOnlyCollection<string> InvalidProductIds { get; private set; }
  }
}
