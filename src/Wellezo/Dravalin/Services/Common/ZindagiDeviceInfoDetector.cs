/*
 * Reports device details: a per-install identifier kept in preferences, the operating system and
 * model from SystemInfo, and a client category taken from the model name or the screen diagonal.
 * DeviceUniqueIdentifier stays null until a constructor has run.
 */
using UnityEngine;
using System;
using Wellezo.Core.Util;

//This only works for android right now.  Once we support more platforms
//they will need their own implementations
namespace Wellezo.Dravalin.Services.Common
{
	public class ZindagiDeviceInfoDetector : IDeviceInfoDetector
	{
		const string m_DeviceIDKey					= "UDID";

		private static string	ms_DeviceID			= null;
		public static bool?		OverrideIsTablet	{ get; private set; }	// Set to force an override

		public ZindagiDeviceInfoDetector(IPreferences prefs)
		{
            // A missing UDID key wipes every stored preference, not just the identifier.
            if(!prefs.HasKey(m_DeviceIDKey))
            {
                prefs.DeleteAll();
            }

			ms_DeviceID = prefs.GetString(m_DeviceIDKey, string.Empty);

			// A first run or a wiped store gets a fresh GUID, which is saved at once.
			if(string.IsNullOrEmpty(ms_DeviceID))
            {
				ms_DeviceID = Guid.NewGuid().ToString();
				
				prefs.SetString(m_DeviceIDKey, ms_DeviceID);
				prefs.Save();
			}
		}

		public		ClientId 	ClientId
		{
			get
			{
				// Any model string containing Amazon reports Kindle before screen size is checked.
				if (SystemInfo.deviceModel.Contains("Amazon"))
				{
					return ClientId.Kindle;
				}
				else
				{
					bool	isTablet;

					if (OverrideIsTablet.HasValue)
					{
						isTablet = OverrideIsTablet.Value;
					}
					else
					{
						// Screen.dpi is 0 when unknown, so 96 is used to avoid dividing by zero.
						float	dpi = (Screen.dpi == 0.0f) ? 96.0f : Screen.dpi;
						Resolution resolution = Screen.currentResolution;

						// Are we a tablet or phone?  
						float sizeInInches	= Mathf.Sqrt(resolution.width * resolution.width + resolution.height * resolution.height) / dpi;

						// For example, 1080x1920 at 440 dpi gives about 5.0 inches, which counts
						// as a phone.
						isTablet = sizeInInches > 6;
					}

					// Android
					return	isTablet ? ClientId.AndroidTablet : ClientId.AndroidPhone;
				}
			}
		}

		public string	OperatingSystem
		{
			get
			{
				return	SystemInfo.operatingSystem;
			}
		}

		public string	DeviceModel
		{
			get
			{
				return SystemInfo.deviceModel;
			}
		}

		private string	GetDeviceID()
		{
			return	ms_DeviceID;
		}

		public string	DeviceUniqueIdentifier
		{
			get
			{
				return	GetDeviceID();
			}
		}
	}
}
