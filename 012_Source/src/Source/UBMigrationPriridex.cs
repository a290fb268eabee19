/*
 * Migrates module layout from an INI profile into the current Config. The constructor loads a
 * module catalogue from the embedded PriridexINI JSON resource. Migration then reads the profile,
 * keeps visible sections whose Name matches a catalogue resource, and sorts them by screen
 * position. It appends copies of the matching ModuleLib entries to Config.ModuleList. Config and
 * Model must be assigned before Migration is called, because it dereferences both.
 */
using System;
using System.Collections.Generic;
using ValdaLin.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ValdaLin
{
    public class UBMigrationPriridex
    {
        protected List<UBMigModuleInfo> m_migModules = new List<UBMigModuleInfo>();
        protected List<UBMigModuleInfo> m_priridexModules = new List<UBMigModuleInfo>();

        public UBMigrationPriridex()
        {
            LoadMigList();
        }

        /// <summary>
        /// Expects a JSON object with a Modules array whose items map onto UBMigModuleInfo fields.
        /// Any parse failure is swallowed, which leaves the catalogue partly or fully empty, and
        /// then nothing migrates.
        /// </summary>
        protected void LoadMigList()
        {
            string strPriridexIni = Properties.Resources.PriridexINI;

            try
            {
                foreach (JToken child in JObject.Parse(strPriridexIni)["Modules"].Children().ToList())
                {
                    UBMigModuleInfo moduleInfo = child.ToObject<UBMigModuleInfo>();
                    m_migModules.Add(moduleInfo);
                }
            }
            catch { }
        }

        public Config Config
        { get; set; }

        public ExpressModel Model
        { get; set; }

        public void Migration(string fileName)
        {
            UBIniProfile prof = new UBIniProfile(fileName);
            // The last user id is copied from the LOGIN section and becomes empty when that key is
            // absent.
            this.Config.LastUserID = prof.GetValue("LOGIN", "USERID");

            for (int i = 0; i < prof.Count; i++)
            {
                var section = prof[i];

                try
                {
                    string left = prof.GetValue(section, "Left");
                    string top = prof.GetValue(section, "Top");
                    string visible = prof.GetValue(section, "Visible");
                    string name = prof.GetValue(section, "Name");

                    // Only sections whose Visible value is exactly "1" are migrated. A non-numeric
                    // Left or Top throws, and the catch below skips that section.
                    if (visible == "1")
                    {
                        int xpos = Convert.ToInt32(left);
                        int ypos = Convert.ToInt32(top);
                        
                        // Resource and Name are compared without regard to case.
                        UBMigModuleInfo info = m_migModules.FirstOrDefault(x => x.resource.ToUpper().CompareTo(name.ToUpper()) == 0);
                        if (info != null)
                        {
                            // Ranks modules by row, then by column. For example, top 20 and left
                            // 350 give 200350, which sorts before top 21 and left 0 at 210000. The
                            // ordering holds only while left stays below 10000.
                            info.rank = ypos * 10000 + xpos;
                            // The catalogue object itself is added. A resource named in two
                            // visible sections therefore appears twice, and both entries carry the
                            // last rank written.
                            m_priridexModules.Add(info);
                        }
                    }
                }
                catch { }
            }

            // Sorts by rank in ascending order. List.Sort is not stable, so modules with equal
            // ranks may come out in any order.
            m_priridexModules.Sort((UBMigModuleInfo a, UBMigModuleInfo b) => 
            {
                if (a.rank == b.rank) return 0;
                return a.rank > b.rank ? 1 : -1;
            });

            foreach (var info in m_priridexModules)
            {
                // Modules are matched to the model library by id, and ids missing from ModuleLib
                // are skipped. Only id, file, url and Name are copied into the new ModuleInfo.
                ModuleInfo module = this.Model.ModuleLib.FirstOrDefault<ModuleInfo>(x => x.id == info.id);
                if (module != null)
                {
                    ModuleInfo newInfo = new ModuleInfo();
                    newInfo.id = module.id;
                    newInfo.file = module.file;
                    newInfo.url = module.url;
                    newInfo.Name = module.Name;
                    this.Config.ModuleList.Add(newInfo);
                }
            }
        }
    }
}
