/*
 * Event payload pairing a Result with a StackTrace supplied by the caller; both are assigned once
 * in the constructor and stored as given.
 */
using System;
using System.Diagnostics;

namespace Wellezo.Core.Util {
  public class UncheckedErrorEventArgs : EventArgs {
    public UncheckedErrorEventArgs(Result result, StackTrace trace) {
      StackTrace = trace;
      Result = result;
    }

    public StackTrace StackTrace { get; private set; }
    public Result Result { get; private set; }

    public override string ToString() {
      // A null Result or StackTrace formats as empty text; the embedded newline puts the trace on
      // lines of its own.
      return string.Format("[Result: {0}, Stack trace on creation: \n{1}]",
          Result, StackTrace);
    }
  }
}
