/*
 * Wraps a string identifier in a value type that compares, hashes and prints by that string, and
 * converts to or from Zid through the string.
 */
using System;

namespace Wellezo.Dravalin.Services.Common
{
    public struct Pid
    {
        private string pid;

        public Pid(string pid)
        {
            this.pid = pid;
        }

        public Zid ToZid()
        {
            return new Zid(this.pid);
        }

        public static Pid FromZid(Zid zid)
        {
            return new Pid(zid.ToString());
        }

        public override string ToString()
        {
            // A default Pid holds null, so it prints "not set" and hashes to 0.
            return this.pid ?? "not set";
        }

        public override int GetHashCode()
        {
            return this.pid == null ? 0 : this.pid.GetHashCode();
        }

        public override bool Equals(object o)
        {
            // String == compares ordinally and case-sensitively, and two unset Pids are equal.
            return o != null && o is Pid && ((Pid) o).pid == pid;
        }

        public static bool operator ==(Pid o1, Pid o2)
        {
            return o1.Equals(o2);
        }

        public static bool operator !=(Pid o1, Pid o2)
        {
            return !o1.Equals(o2);
        }
    }
}
