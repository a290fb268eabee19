/*
 * Shows the Model.ModuleLib entries that are not yet in Model.Modules and takes back dropped
 * modules that belong to ModuleLib. Modules returns m_modules itself, so callers see the same list
 * that DragDrop and PostDrag rebuild in place.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

using ValdaLin.Properties;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBVwSetupProgramLibrary : UBSetupLibrary
    {
        //////////////////////////////////////////////////////////////////////////
        public List<ModuleInfo> Modules
        {
            get
            {
                return m_modules;
            }
        }

        public UBVwSetupProgramLibrary()
        {
        }

        /// <summary>
        /// Uses the same id filter as the base Open: a ModuleLib entry is listed only when no
        /// module in Model.Modules has its id.
        /// </summary>
        public override void Open(UBCursor cursor)
        {
            for (int i = 0; i < cursor.Model.ModuleLib.Count; i++)
            {
                if (cursor.Model.Modules.FirstOrDefault(x => x.id == cursor.Model.ModuleLib[i].id) == null)
                {
                    m_modules.Add(cursor.Model.ModuleLib[i]);
                }
            }

            RefreshLayout();
        }

        public override int DragDrop(UBCursor cursor)
        {
            int cnt = 0;

            // Ignores drops from this control. It keeps the current modules that are not being
            // dragged and deselects every dragged module. Only dragged modules whose id is in
            // Model.ModuleLib are added, and the method returns how many were added.
            if (cursor.DragModules.Count > 0 && cursor.DragControl != this)
            {
                List<ModuleInfo> modules = new List<ModuleInfo>();

                for (int i = 0; i < m_modules.Count; i++)
                {
                    ModuleInfo module = m_modules[i];
                    if (cursor.DragModules.FirstOrDefault(x => x == module) == null)
                    {
                        modules.Add(module);
                    }
                }

                for (int i = 0; i < cursor.DragModules.Count; i++)
                {
                    ModuleInfo module = cursor.DragModules[i];
                    module.SetSelected(false);

                    if (cursor.Model.ModuleLib.FirstOrDefault(x => x.id == module.id) != null)
                    {
                        modules.Add(cursor.DragModules[i]);
                        cnt++;
                    }
                }

                m_modules.Clear();
                for (int i = 0; i < modules.Count; i++)
                {
                    m_modules.Add(modules[i]);
                }

                SortModule();

                RefreshLayout();
            }

            return cnt;
        }
    }
}
