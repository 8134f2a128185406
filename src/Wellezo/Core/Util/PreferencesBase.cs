/*
 * Abstract typed key-value preferences store: int, float, string and long getters and setters, key
 * lookup and deletion, a read-only IsChanged property and a Save hook.
 */
namespace Wellezo.Core.Util {
	public abstract class PreferencesBase : IPreferences {
		public abstract bool IsChanged {
			get;
		}

		/// <summary>
		/// Optional defaults bind to the caller's static type, so calls through PreferencesBase use
		/// these values even when an override declares others.
		/// </summary>
		public abstract int GetInt(string key, int defaultVal = 0);
		public abstract float GetFloat(string key, float defaultVal = 0);
		public abstract string GetString(string key, string defaultVal = "");
		public abstract long GetLong(string key, long defaultVal = 0);
		
		public abstract void SetInt(string key, int val);
		public abstract void SetFloat(string key, float val);
		public abstract void SetString(string key, string val);
		public abstract void SetLong(string key, long val);

		public abstract bool HasKey(string key);

		public abstract void DeleteKey(string key);
		public abstract void DeleteAll();

		// This method will allow the implementations to save the prefs.
		public abstract void Save();
	}
}
