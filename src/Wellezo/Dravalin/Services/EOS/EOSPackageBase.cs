/*
 * Abstract base for a package that exposes an EOS service instance and is disposable; subclasses
 * supply both.
 */
using System;
using Wellezo.Core.Util;

namespace Wellezo.Dravalin.Services.EOS
{
    public abstract class EOSPackageBase : IDisposable, IEOSPackage
    {
        public abstract EOSServiceBase Service { get; }

        #region IDisposable implementation

        public abstract void Dispose();

        #endregion
    }
}
