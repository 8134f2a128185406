/*
 * Forwards string messages to the ad and credit classes. Each handler passes its message
 * unchanged, plus the NativeMessageType member matching its own name, to a static method on
 * BannerAd, InterstitialAd, PrestitialAd, RewardedAd or Credit. The receiver keeps no state, so
 * any ordering of events is left to those classes. Every handler is private and called nowhere
 * here, but Unity's by-name message dispatch to a MonoBehaviour can still reach it, so renaming a
 * handler changes which message name it answers.
 */
using UnityEngine;
using Wellezo.ZAP;

namespace Wellezo.ZAP.Unity
{
	internal class NativeMessageReceiver : MonoBehaviour
	{
		private void Awake ()
		{
			// Keeps this GameObject, and so these handlers, alive through scene loads; without it
			// a scene change would destroy the receiver and later messages would find no target.
			// Unity applies this only to root GameObjects.
			GameObject.DontDestroyOnLoad(this.gameObject);
		}

		// Banner Ads

		private void OnBannerAdDisplayed (string message)
		{
			// Banner ads get only three handlers, so no load, dismiss or skip messages are
			// forwarded for them.
			BannerAd.RaiseEventForNativeMessage (message, BannerAd.NativeMessageType.AdDisplayed);
		}

		private void OnBannerAdClicked (string message)
		{
			BannerAd.RaiseEventForNativeMessage (message, BannerAd.NativeMessageType.AdClicked);
		}

		private void OnBannerAdFailedToDisplay (string message)
		{
			BannerAd.RaiseEventForNativeMessage (message, BannerAd.NativeMessageType.AdFailedToDisplay);
		}

		// Interstitial Ads

		private void OnInterstitialAdLoaded (string message)
		{
			InterstitialAd.RaiseEventForNativeMessage (message, InterstitialAd.NativeMessageType.AdLoaded);
		}

		private void OnInterstitialAdDisplayed (string message)
		{
			InterstitialAd.RaiseEventForNativeMessage (message, InterstitialAd.NativeMessageType.AdDisplayed);
		}

		private void OnInterstitialAdClicked (string message)
		{
			InterstitialAd.RaiseEventForNativeMessage (message, InterstitialAd.NativeMessageType.AdClicked);
		}

		private void OnInterstitialAdDismissed (string message)
		{
			InterstitialAd.RaiseEventForNativeMessage (message, InterstitialAd.NativeMessageType.AdDismissed);
		}

		private void OnInterstitialAdSkipped (string message)
		{
			// AdSkipped is forwarded for interstitial and prestitial ads but has no rewarded
			// counterpart below.
			InterstitialAd.RaiseEventForNativeMessage (message, InterstitialAd.NativeMessageType.AdSkipped);
		}

		private void OnInterstitialAdFailedToLoad (string message)
		{
			InterstitialAd.RaiseEventForNativeMessage (message, InterstitialAd.NativeMessageType.AdFailedToLoad);
		}

		private void OnInterstitialAdFailedToDisplay (string message)
		{
			InterstitialAd.RaiseEventForNativeMessage (message, InterstitialAd.NativeMessageType.AdFailedToDisplay);
		}

		// Prestitial Ads

		private void OnPrestitialAdLoaded (string message)
		{
			PrestitialAd.RaiseEventForNativeMessage (message, PrestitialAd.NativeMessageType.AdLoaded);
		}

		private void OnPrestitialAdDisplayed (string message)
		{
			PrestitialAd.RaiseEventForNativeMessage (message, PrestitialAd.NativeMessageType.AdDisplayed);
		}

		private void OnPrestitialAdClicked (string message)
		{
			PrestitialAd.RaiseEventForNativeMessage (message, PrestitialAd.NativeMessageType.AdClicked);
		}

		private void OnPrestitialAdDismissed (string message)
		{
			PrestitialAd.RaiseEventForNativeMessage (message, PrestitialAd.NativeMessageType.AdDismissed);
		}

		private void OnPrestitialAdSkipped (string message)
		{
			PrestitialAd.RaiseEventForNativeMessage (message, PrestitialAd.NativeMessageType.AdSkipped);
		}

		private void OnPrestitialAdFailedToLoad (string message)
		{
			PrestitialAd.RaiseEventForNativeMessage (message, PrestitialAd.NativeMessageType.AdFailedToLoad);
		}

		private void OnPrestitialAdFailedToDisplay (string message)
		{
			PrestitialAd.RaiseEventForNativeMessage (message, PrestitialAd.NativeMessageType.AdFailedToDisplay);
		}

		// Rewarded Ads

		private void OnRewardedAdLoaded (string message)
		{
			// Adding a rewarded message type needs both a new handler here and a matching member
			// in RewardedAd.NativeMessageType.
			RewardedAd.RaiseEventForNativeMessage (message, RewardedAd.NativeMessageType.AdLoaded);
		}

		private void OnRewardedAdDisplayed (string message)
		{
			RewardedAd.RaiseEventForNativeMessage (message, RewardedAd.NativeMessageType.AdDisplayed);
		}

		private void OnRewardedAdClicked (string message)
		{
			RewardedAd.RaiseEventForNativeMessage (message, RewardedAd.NativeMessageType.AdClicked);
		}

		private void OnRewardedAdDismissed (string message)
		{
			RewardedAd.RaiseEventForNativeMessage (message, RewardedAd.NativeMessageType.AdDismissed);
		}

		private void OnRewardedAdFailedToLoad (string message)
		{
			RewardedAd.RaiseEventForNativeMessage (message, RewardedAd.NativeMessageType.AdFailedToLoad);
		}

		private void OnRewardedAdFailedToDisplay (string message)
		{
			RewardedAd.RaiseEventForNativeMessage (message, RewardedAd.NativeMessageType.AdFailedToDisplay);
		}

		// Credit

		private void OnCreditAvailable (string message)
		{
			Credit.RaiseEventForNativeMessage (message, Credit.NativeMessageType.CreditAvailable);
		}

		private void OnValidationComplete (string message)
		{
			// This is the only handler that uses Credit's WithParameter variant instead of
			// RaiseEventForNativeMessage, so a new Credit message must choose the matching method
			// of the two.
			Credit.RaiseEventWithParameterForNativeMessage (message, Credit.NativeMessageType.ValidationComplete);
		}
	}

}
