/*
 * Plain settings holders with public get/set properties; each of the three classes creates its
 * module list in its constructor, so a new instance starts with an empty list, not null.
 */
using System.Collections.Generic;
using ValdaLin.Data;

namespace ValdaLin
{
    public class Config
    {
        public Config()
        {
            // The public setter can still replace this list, including with null.
            ModuleList = new List<ModuleInfo>();
        }
        public string LastUserID { get; set; }
        public string LastFileDir { get; set; }
        public int x { get; set; }
        public int y { get; set; }
        public int viewMode { get; set; }

        public List<ModuleInfo> ModuleList { get; set; }


    }

    public class ModuleConfig
    {
        public ModuleConfig()
        {
            ModuleList = new List<ModuleLibInfo>();
        }
        public List<ModuleLibInfo> ModuleList { get; set; }
    }
    public class InstallModuleConfig
    {
        public InstallModuleConfig()
        {
            ModuleList = new List<InstallModuleInfo>();
        }
        public List<InstallModuleInfo> ModuleList { get; set; }
    }
}
