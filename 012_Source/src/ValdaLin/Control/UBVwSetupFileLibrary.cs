/*
 * Lists custom file shortcuts in the library grid and lets the user add, delete and drop them.
 * m_libs holds every entry from Model.CustomFileLib plus the ones added here. m_modules holds only
 * the entries whose file is not already in Model.Modules, matched case-insensitively. Deleting and
 * adding update both lists. A drop accepts modules that have a file path and whose id is not in
 * Model.ModuleLib.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections.Generic;

using ValdaLin.Properties;
using ValdaLin.Data;
using System.Linq;

namespace ValdaLin.Control
{
    public class UBVwSetupFileLibrary : UBSetupLibrary
    {
        /// <summary>
        /// All file shortcuts, including ones hidden from the grid; this list is what Modules
        /// exposes and what the add dialog receives.
        /// </summary>
        protected List<ModuleInfo> m_libs = new List<ModuleInfo>();

        public UBVwSetupFileLibrary()
        {
        }

        //////////////////////////////////////////////////////////////////////////
        public List<ModuleInfo> Modules
        {
            get
            {
                return m_libs;
            }
        }

        public override void Open(UBCursor cursor)
        {
            for (int i = 0; i < cursor.Model.CustomFileLib.Count; i++)
            {
                // File paths are compared after ToUpper, so "a.exe" matches "A.EXE"; an entry with
                // an empty file never matches, so this check always lets it into the grid.
                if (cursor.Model.Modules.FirstOrDefault(x => !string.IsNullOrEmpty(x.file) && !string.IsNullOrEmpty(cursor.Model.CustomFileLib[i].file) && x.file.ToUpper().CompareTo(cursor.Model.CustomFileLib[i].file.ToUpper()) == 0) == null)
                {
                    m_modules.Add(cursor.Model.CustomFileLib[i]);
                }

                m_libs.Add(cursor.Model.CustomFileLib[i]);
            }

            SortModule();
        }

        /// <summary>
        /// After a Yes in the warning box, removes the first m_libs entry whose file matches the
        /// pressed module's file, ignoring case, and then removes the pressed module from the grid.
        /// </summary>
        protected override void OnDeleteItem()
        {
            UBMsgBox msgBox = new UBMsgBox();
            msgBox.MsgIcon = Resources.MsgWarning;
            if (msgBox.Show(string.Format("바로가기를 삭제하시겠습니까?"), "확인", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                ModuleInfo lib = m_libs.FirstOrDefault(x => x.file.ToUpper().CompareTo(m_modules[m_downIndex].file.ToUpper()) == 0);
                if (lib != null)
                {
                    m_libs.Remove(lib);
                }

                m_modules.RemoveAt(m_downIndex);
            }
        }

        /// <summary>
        /// On OK, builds a custom module from the dialog's name, path and icon resource. The bitmap
        /// is loaded only when a resource name is given, and SetCustom(true) gives the module a
        /// delete icon.
        /// </summary>
        public override void OpenAddDialog(UBCursor cursor)
        {
            UBWndSetupAddFile dlg = new UBWndSetupAddFile();
            dlg.Model = cursor.Model;
            dlg.Libs = m_libs;
            if (dlg.ShowDialog(cursor.Wnd) == DialogResult.OK)
            {
                ModuleInfo lib = new ModuleInfo();
                lib.Name = dlg.fileName;
                lib.file = dlg.filePath;
                lib.SetResourceName( dlg.siteIconResource );
                if (!string.IsNullOrEmpty(dlg.siteIconResource))
                {
                    lib.SetBitmap((Bitmap)Resources.ResourceManager.GetObject(dlg.siteIconResource));
                }

                lib.SetCustom(true);

                m_modules.Add(lib);
                m_libs.Add(lib);

                SortModule();

                cursor.Wnd.Refresh();
            }
        }

        public override int DragDrop(UBCursor cursor)
        {
            int cnt = 0;

            // Drops from this same control are ignored. Existing modules that are not being
            // dragged are kept, and each dragged module is deselected; it is added only if it has
            // a file and its id is not in Model.ModuleLib, and cnt counts the ones added.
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
                    if (!string.IsNullOrEmpty(cursor.DragModules[i].file))
                    {
                        if (cursor.Model.ModuleLib.FirstOrDefault(x => x.id == module.id) == null)
                        {
                            modules.Add(cursor.DragModules[i]);
                            cnt++;
                        }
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
