using System;
using System.IO;
using EldeVia.Model;
using Newtonsoft.Json;

namespace EldeVia.Services
{
    /// <summary>
    /// 키오스크 장치 설정: 설치 폴더의 HWSetting.json (없으면 null)
    /// </summary>
    public class HWSettingService
    {
        public MachineConfig2 GetMachineConfig()
        {
            var path = Path.Combine(AppContext.BaseDirectory, "HWSetting.json");
            return File.Exists(path) ? JsonConvert.DeserializeObject<MachineConfig2>(File.ReadAllText(path)) : null;
        }
    }
}
