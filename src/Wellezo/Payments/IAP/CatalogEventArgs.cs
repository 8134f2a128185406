/*
 * Event payload holding two read-only collections of PurchasableItem, labelled old and new; the
 * constructor stores both references without checking them.
 */
using System;
using System.Collections.ObjectModel;

namespace Wellezo.Payments.IAP {
  public class CatalogEventArgs : EventArgs {
    /// <summary>
    /// These are public fields rather than properties, so any holder can replace either reference
    /// after construction, even though the collections themselves allow no changes.
    /// </summary>
    public ReadOnlyCollection<PurchasableItem> OldPurchasableItems;
    public ReadOnlyCollection<PurchasableItem> NewPurchasableItems;

    public CatalogEventArgs(ReadOnlyCollection<PurchasableItem> oldPurchasableItems,
        ReadOnlyCollection<PurchasableItem> newPurchasableItems) {
      OldPurchasableItems = oldPurchasableItems;
      NewPurchasableItems = newPurchasableItems;
    }
  }
}
