/*
 * Event payload that carries one AggregateException; the private setter means only the constructor
 * assigns it.
 */
using System;

namespace System.Threading.Tasks {
  public class UnobservedTaskExceptionEventArgs : EventArgs {
    public UnobservedTaskExceptionEventArgs(AggregateException exception) {
      Exception = exception;
    }
    public AggregateException Exception { get; private set; }
  }
}
