/*
 * Holds device-level kiosk options: the password defaults to the result of
 * GlobalUtil.EncryptSHA512 on a fixed string, voice alerts default on and the service flag
 * defaults off.
 */
using AlromexKiosk_Manager_Common.Util;

namespace TorreLio.Model
{
    public class DeviceSetting
    {
        string password = GlobalUtil.EncryptSHA512("33333");
        public string PassWord { get { return password; } set { password = value; } }
        public bool IsServiceUse { get; set; } = false; // 운영체제 창모드 종료 비활성화
        public bool IsVoiceUse { get; set; } = true; // 음성 알림 사용
    }
}
