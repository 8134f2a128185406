/*
 * Wraps a string identifier in a value type that compares, hashes and prints by that string, like
 * Pid but without Zid conversion.
 */
using System;

namespace Wellezo.Dravalin.Services.Common
{
    public struct Snuid
    {
        private string snuid;

        public Snuid(string snuid)
        {
            this.snuid = snuid;
        }

        public override string ToString()
        {
            return this.snuid ?? "not set";
        }

        public override int GetHashCode()
        {
            // Null hashes to 0, so every default Snuid lands in one bucket.
            return this.snuid == null ? 0 : this.snuid.GetHashCode();
        }

        public override bool Equals(object o)
        {
            return o != null && o is Snuid && ((Snuid) o).snuid == snuid;
        }

        public static bool operator ==(Snuid o1, Snuid o2)
        {
            return o1.Equals(o2);
        }

        public static bool operator !=(Snuid o1, Snuid o2)
        {
            return !o1.Equals(o2);
        }
    }
}
