/*
 * Keeps the catalog text for JsonCatalogSerializerCommon as a string under a single key in the
 * given preferences.
 */
namespace Wellezo.Payments.IAP.Impl
{
    using Wellezo.Core.Util;

    public class PrefsCatalogSerializer : JsonCatalogSerializerCommon
    {
        private readonly string            _prefsKey;
        private readonly PreferencesBase   _prefs;

        public PrefsCatalogSerializer(PreferencesBase prefs, string prefsKey)
        {
            _prefsKey = prefsKey;
            _prefs    = prefs;
        }

        protected override bool IsCatalogPresent()
        {
            return _prefs.HasKey(_prefsKey);
        }

        protected override string ReadCatalog()
        {            
            // A missing key reads as an empty string; IsCatalogPresent tells that apart from a
            // stored empty catalog.
            return _prefs.GetString(_prefsKey, string.Empty);
        }

        protected override void WriteCatalog(string contents)
        {
            _prefs.SetString(_prefsKey, contents);
            // Save runs after every write.
            _prefs.Save();
        }
    }
}
