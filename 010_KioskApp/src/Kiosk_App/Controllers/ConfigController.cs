/*
 * Returns the machine configuration and the host's machine name to callers.
 */
using System;
using EldeVia.Model;
using EldeVia.Services;

namespace FenbeTix.Controllers
{
    public class ConfigController: ControllerBase
    {
        public MachineConfig2 GetMachineConfig()
        {
            // Each call builds a new settings service rather than reusing ConfigHelper's cached
            // config.
            return new HWSettingService().GetMachineConfig();
        }

        public string GetHostName()
        {
            return Environment.MachineName;
        }
    }
}
