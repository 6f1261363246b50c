/*
 * Holds the user's language, time zone, altitude and distance units and radio frequency offset,
 * each stored under its property name with a default that applies until a value is saved.
 */
using System.Configuration;

namespace WindowsFormsApplication.Properties
{
    /// <summary>
    /// User settings kept between runs: Reload() reads them, Save() writes them.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        [UserScopedSetting()]
        [DefaultSettingValue("English")]
        public string language
        {
            // Each key string must match its property name, since ApplicationSettingsBase stores
            // the setting under that name.
            get { return (string)this["language"]; }
            set { this["language"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("+0h00")]
        public string timezone
        {
            get { return (string)this["timezone"]; }
            set { this["timezone"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Meters")]
        public string altitude
        {
            get { return (string)this["altitude"]; }
            set { this["altitude"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("Nautical Miles")]
        public string distance
        {
            get { return (string)this["distance"]; }
            set { this["distance"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0")]
        public sbyte RF_Dongle_frequency_offset
        {
            // Held as sbyte, so the offset runs from -128 to 127, and the cast must stay sbyte to
            // unbox.
            get { return (sbyte)this["RF_Dongle_frequency_offset"]; }
            set { this["RF_Dongle_frequency_offset"] = value; }
        }
    }
}
