/*
 * Abstract service base whose two async operations both take an optional user and return result
 * objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Wellezo.Dravalin.Services.Common;

namespace Wellezo.Dravalin.Services.EOS
{
    public abstract class EOSServiceBase : IEOSService
    {
        /// <summary>
        /// The user may be null; this declaration leaves the null case to each implementation.
        /// </summary>
        public abstract Task<AssignmentsResult> Assignments(IEnumerable<string> experiments, Dictionary<string, string> attributes, Zid? user);
        
        public abstract Task<LogEventsResult> LogEvents(IEnumerable<EOSEvent> events, Zid? user);
    }
}
