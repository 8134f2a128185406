/*
 * Owns one Coroutines instance built from a thread dispatcher and any adapters passed in;
 * disposing the package disposes that instance too.
 */
using System;
using Wellezo.Core.Util;

namespace Wellezo.Core.CustomCoroutines
{
	public class CoroutinesPackage : IDisposable, ICoroutinesPackage 
	{
		public CoroutinesPackage (IThreadDispatcher threadDispatcher, params ICoroutineAdapter[] coroutineAdapters)
		{
			Coroutines = new Coroutines (threadDispatcher, coroutineAdapters);
		}

		public Coroutines Coroutines { get; private set; }

		public void Dispose ()
		{
			Coroutines.Dispose ();
		}
	}
}
