/*
 * Declares an internal class whose only member is an empty parameterless constructor.
 */
namespace Wellezo.Dravalin.Services.Common
{
    internal class ServiceUtilsLog
    {
        public ServiceUtilsLog()
        {
        }
    }
}
