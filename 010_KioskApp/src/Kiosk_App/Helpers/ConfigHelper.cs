/*
 * Keeps a lazily created settings service and a cached machine configuration in static fields.
 * Reading config loads the configuration only while the cache is null. IsValid reloads it on every
 * read, replaces the cache and reports whether the load returned non-null.
 */
using EldeVia.Model;
using EldeVia.Services;

namespace FenbeTix.Helpers
{
    public class ConfigHelper
    {

        /// <summary>
        /// 설정 서비스
        /// </summary>
        private static HWSettingService configService;

        /// <summary>
        /// 설정
        /// </summary>
        private static MachineConfig2 _config;

        /// <summary>
        /// 설정
        /// </summary>
        public static MachineConfig2 config
        {
            get
            {
                // If the load returns null, the cache stays null and each later read tries again.
                if (_config == null)
                {
                    Init();
                    LoadConfig();
                }
                
                return _config;
            }
        }

        private static void Init()
        {
            // Init must run before LoadConfig, which reads configService.
            if(configService == null)
            {
                configService = new HWSettingService();
            }
        }

        /// <summary>
        /// 설정 데이터 로드
        /// </summary>
        private static void LoadConfig()
        {
            _config = configService.GetMachineConfig();

        }

        /// <summary>
        /// 유효성
        /// </summary>
        public static bool IsValid
        {
            get
            {
                Init();
                // Reloading here means a valid result also refreshes what config returns
                // afterwards.
                LoadConfig();
                return _config != null;
            }
        }
    }

    
}
