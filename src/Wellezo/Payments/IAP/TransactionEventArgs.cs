/*
 * Event payload wrapping one Transaction, stored as given; the private setter leaves it readable
 * but not reassignable from outside.
 */
using System;

namespace Wellezo.Payments.IAP {
  public class TransactionEventArgs : EventArgs {
    public TransactionEventArgs(Transaction transaction) {
      Transaction = transaction;
    }
    public Transaction Transaction { get; private set; }
  }
}
