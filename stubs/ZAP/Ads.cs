// Stand-in for the ZAP ad service's managed ad classes (an ad service is not rebuilt here). Each
// takes the message the native side sent and reports it with its type on the console, so
// NativeMessageReceiver's routing can be seen.
using System;

namespace Wellezo.ZAP
{
	public class BannerAd
	{
		public enum NativeMessageType { AdDisplayed, AdClicked, AdFailedToDisplay }

		public static void RaiseEventForNativeMessage( string message, NativeMessageType messageType )
		{
			Console.WriteLine( "[ads] BannerAd " + messageType + ": " + message );
		}
	}

	public class InterstitialAd
	{
		public enum NativeMessageType { AdLoaded, AdDisplayed, AdClicked, AdDismissed, AdSkipped, AdFailedToLoad, AdFailedToDisplay }

		public static void RaiseEventForNativeMessage( string message, NativeMessageType messageType )
		{
			Console.WriteLine( "[ads] InterstitialAd " + messageType + ": " + message );
		}
	}

	public class PrestitialAd
	{
		public enum NativeMessageType { AdLoaded, AdDisplayed, AdClicked, AdDismissed, AdSkipped, AdFailedToLoad, AdFailedToDisplay }

		public static void RaiseEventForNativeMessage( string message, NativeMessageType messageType )
		{
			Console.WriteLine( "[ads] PrestitialAd " + messageType + ": " + message );
		}
	}

	public class RewardedAd
	{
		public enum NativeMessageType { AdLoaded, AdDisplayed, AdClicked, AdDismissed, AdFailedToLoad, AdFailedToDisplay }

		public static void RaiseEventForNativeMessage( string message, NativeMessageType messageType )
		{
			Console.WriteLine( "[ads] RewardedAd " + messageType + ": " + message );
		}
	}

	public class Credit
	{
		public enum NativeMessageType { CreditAvailable, ValidationComplete }

		public static void RaiseEventForNativeMessage( string message, NativeMessageType messageType )
		{
			Console.WriteLine( "[ads] Credit " + messageType + ": " + message );
		}

		// The message is passed on as the event's parameter.
		public static void RaiseEventWithParameterForNativeMessage( string message, NativeMessageType messageType )
		{
			Console.WriteLine( "[ads] Credit " + messageType + " with parameter: " + message );
		}
	}
}
