/*
 * Declares an empty internal class with no members or behavior.
 */
namespace Wellezo.Payments.IAP.Impl
{
	internal class RetryHelper 
	{
	}
}
