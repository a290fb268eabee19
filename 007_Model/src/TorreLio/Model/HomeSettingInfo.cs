/*
 * Pairs a device ID with a kiosk ID, both empty by default.
 */
namespace TorreLio.Model
{
    public class HomeSettingInfo
    {
        public string DeviceID { get; set; } = "";
        public string KioskID { get; set; } = "";
    }
}
