/*
 * Builds and edits the list of web shortcuts shown in a setup panel. Open merges the model's
 * standard and custom URL libraries into the inherited m_modules, skipping any entry whose URL
 * already matches one in cursor.Model.Modules. Every custom entry is also kept in m_libs. Adding,
 * deleting and drag-drop each update m_modules, and adding and deleting also update m_libs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using ValdaLin.Properties;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    public class UBVwSetupWebLibrary : UBSetupLibrary
    {
        /// <summary>
        /// Holds only custom shortcuts, exposed through Modules and handed to the add dialog.
        /// </summary>
        protected List<ModuleInfo> m_libs = new List<ModuleInfo>();

        public UBVwSetupWebLibrary()
        {
        }

        public List<ModuleInfo> Modules
        {
            get { return m_libs; }
        }

        public override void Open(UBCursor cursor)
        {
            for (int i = 0; i < cursor.Model.UrlLib.Count; i++)
            {
                // URLs are compared case-insensitively by upper-casing both sides. An entry with a
                // null or empty URL never matches, so it is always added.
                ModuleInfo f = cursor.Model.Modules.FirstOrDefault(x => !String.IsNullOrEmpty(x.url) && !String.IsNullOrEmpty(cursor.Model.UrlLib[i].url) &&
                    x.url.ToUpper().CompareTo(cursor.Model.UrlLib[i].url.ToUpper()) == 0);
                if (f == null)
                {
                    m_modules.Add(cursor.Model.UrlLib[i]);
                }
            }

            for (int i = 0; i < cursor.Model.CustomUrlLib.Count; i++)
            {
                ModuleInfo f = cursor.Model.Modules.FirstOrDefault(x => !String.IsNullOrEmpty(x.url) && !String.IsNullOrEmpty(cursor.Model.CustomUrlLib[i].url) &&
                    x.url.ToUpper().CompareTo(cursor.Model.CustomUrlLib[i].url.ToUpper()) == 0);
                if (f == null)
                {
                    m_modules.Add(cursor.Model.CustomUrlLib[i]);
                }

                // Custom entries go into m_libs even when they were skipped for m_modules, so
                // m_libs can hold entries that are not displayed.
                m_libs.Add(cursor.Model.CustomUrlLib[i]);
            }

            SortModule();
        }

        protected override void OnDeleteItem()
        {
            UBMsgBox dlg = new UBMsgBox();
            dlg.MsgIcon = Resources.MsgWarning;

            if (dlg.Show("바로가기를 삭제하시겠습니까?", "확인", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                // Looks up the custom entry by URL, ignoring case. A standard library item finds
                // no match and is removed only from m_modules.
                ModuleInfo m = m_libs.FirstOrDefault(x => x.url.ToUpper().CompareTo(m_modules[m_downIndex].url.ToUpper()) == 0);
                if (m != null)
                {
                    m_libs.Remove(m);
                }

                m_modules.RemoveAt(m_downIndex);
            }
        }

        public override void OpenAddDialog(UBCursor cursor)
        {
            UBWndSetupAddWebSite dlg = new UBWndSetupAddWebSite();
            dlg.Model = cursor.Model;
            dlg.Libs = m_libs;
            if (dlg.ShowDialog(cursor.Wnd) == DialogResult.OK)
            {
                ModuleInfo m = new ModuleInfo();

                m.Name = dlg.siteName;
                m.url = dlg.siteURL;
                m.SetResourceName( dlg.siteIconResource );
                // The icon bitmap is loaded from resources under the name the dialog returned.
                m.SetBitmap((Bitmap)Resources.ResourceManager.GetObject(dlg.siteIconResource));
                m.SetCustom( true );

                m_libs.Add( m );
                m_modules.Add( m );
                SortModule();

                cursor.Wnd.Refresh();
            }
        }

        public override int DragDrop(UBCursor cursor)
        {
            int n = 0;

            //자기자신 위에 드랍한 것을 무시한다.
            if (cursor.DragModules.Count > 0 && cursor.DragControl != this)
            {
                List<ModuleInfo> temp = new List<ModuleInfo>();

                for (int i = 0; i < m_modules.Count; i++)
                {
                    ModuleInfo m = m_modules[i];

                    //삭제 대상이 아니면 추가한다.
                    if (cursor.DragModules.FirstOrDefault(x => (object)x == (object)m) == null)
                    {
                        temp.Add(m);
                    }
                }
                for (int i = 0; i < cursor.DragModules.Count; i++)
                {
                    ModuleInfo m = cursor.DragModules[i];
                    m.SetSelected(false);

                    // A dragged module is kept only if it has a URL and its id is absent from
                    // ModuleLib. For example, dropping three modules where one has no URL adds
                    // two, so n is 2.
                    if (!String.IsNullOrEmpty(cursor.DragModules[i].url))
                    {
                        if (cursor.Model.ModuleLib.FirstOrDefault(x => x.id == m.id) == null)
                        {
                            temp.Add(cursor.DragModules[i]);
                            n++;
                        }
                    }
                }

                // Refills the existing list in place rather than assigning temp, keeping the same
                // list object the base class uses.
                m_modules.Clear();
                for (int i = 0; i < temp.Count; i++)
                {
                    m_modules.Add(temp[i]);
                }
                SortModule();

                RefreshLayout();
            }

            return n;
        }
    }
}
