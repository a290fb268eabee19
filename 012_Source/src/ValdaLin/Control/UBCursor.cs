/*
 * Shared interaction state for one window. Every control in a tree holds the same UBCursor, which
 * records the form, model, focus, capture, pressed and hovered controls, popup, wheel targets and
 * any drag in progress. The drag part keeps one DragControl and a list of modules gathered for it.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace ValdaLin.Control
{
    public class UBCursor
    {
        public Main mainForm { get; set; }
        public Form Wnd { get; set; }
        public ExpressModel Model { get; set; }
        public UBControl Focus { get; set; }
        public UBControl Capture { get; set; }
        public UBControl DownControl { get; set; }
        public UBControl OverControl { get; set; }
        public UBPopupCtrl Popup { get; set; }
        public UBControl MouseWheelControl { get; set; }
        public UBControl MouseMainWheelControl { get; set; }

        public UBControl DragControl { get; internal set; }
        public List<ValdaLin.Data.ModuleInfo> DragModules = new List<ValdaLin.Data.ModuleInfo>();

        public void DragClear()
        {
            this.DragModules.Clear();
        }

        public void RemoveDragModule(ValdaLin.Data.ModuleInfo m)
        {
            ValdaLin.Data.ModuleInfo f = this.DragModules.FirstOrDefault(x => x == m);
            if (f != null)
            {
                this.DragModules.Remove(f);
            }
        }

        public void AddDragModule(ValdaLin.Data.ModuleInfo m)
        {
            // An entry already present, as judged by ==, is not added again.
            ValdaLin.Data.ModuleInfo f = this.DragModules.FirstOrDefault(x => x == m);
            if (f == null)
            {
                this.DragModules.Add(m);
            }
        }

        /// <summary>
        /// Switching to a different control discards the modules collected so far; reopening the
        /// same control keeps them.
        /// </summary>
        public void OpenDrag(UBControl ctrl)
        {
            if (ctrl != this.DragControl)
            {
                this.DragClear();
            }
            this.DragControl = ctrl;
        }

        /// <summary>
        /// Empties the module list but leaves DragControl set.
        /// </summary>
        public void CloseDrag()
        {
            this.DragClear();
        }
    }

    
}
