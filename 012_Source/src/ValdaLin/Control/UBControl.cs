/*
 * Base class for hand-drawn controls arranged as a tree through Childs and Parent, alongside
 * optional WinForms controls kept in WinControls. Mouse events enter at a root and walk down the
 * tree. Each level passes its children a point made relative to itself, in list order, and the
 * first child that returns true consumes the event; otherwise that level's protected underscore
 * hook runs. Subclasses override _Render, the mouse hooks, RefreshLayout and Command, while Render
 * and the public mouse methods add the visibility and enable checks around them. One UBCursor,
 * copied into each child by AddControl, carries the window and interaction state.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace ValdaLin.Control
{
    public class UBControl
    {
        /// <summary>
        /// Shared palette. These are mutable static fields, so assigning one changes the color for
        /// every control that reads it afterwards.
        /// </summary>
        public static Color textColor = System.Drawing.Color.FromArgb(34, 34, 34);

        public static Color borderColor = System.Drawing.Color.FromArgb(204, 209, 217);

        public static Color controlTextColor = System.Drawing.Color.FromArgb(68, 74, 80);

        public static Color controlActiveBackColor = System.Drawing.Color.FromArgb(21, 126, 251);

        public static Color controlActiveBorderColor = System.Drawing.Color.FromArgb(21, 92, 184);

        public static Color windowBackColor = System.Drawing.Color.FromArgb(250, 251, 253);

        public static Color windowBorderColor = System.Drawing.Color.FromArgb(34, 34, 34);

        public static Color dayColorSunday = System.Drawing.Color.FromArgb(246, 98, 98);

        public static Color dayColorSaturday = System.Drawing.Color.FromArgb(72, 95, 215);

        public static Color dayColorNormal = System.Drawing.Color.FromArgb(34, 34, 34);

        public static Color dayColorToday = System.Drawing.Color.FromArgb(255, 255, 255);

        public static Color dayBackColorToday = System.Drawing.Color.FromArgb(21, 126, 251);

        public static Color daySelectBorder = System.Drawing.Color.FromArgb(161, 176, 241);

        /// <summary>
        /// Visible and Enable both start true; Render skips hidden controls, and the mouse methods
        /// ignore controls that are hidden or disabled.
        /// </summary>
        protected bool m_bVisible;

        protected bool m_bEnable;

        /// <summary>
        /// Optional extra hit area, used only by LButtonDown and only while m_bApplyExtBounds is
        /// set; it is tested in the same coordinate space as m_bounds.
        /// </summary>
        protected RectangleF m_extBounds;
        protected bool m_bApplyExtBounds;
        
        /// <summary>
        /// Position and size in the parent's coordinate space, because each parent subtracts its
        /// own x and y before passing points down. A point at 115 reaching a parent at x = 100
        /// arrives at its child as 15, which hits a child at x = 10 with width 20.
        /// </summary>
        protected RectangleF m_bounds = new RectangleF(0, 0, 0, 0);

        /// <summary>
        /// Dispatch order for mouse events: the earliest child that handles an event wins.
        /// </summary>
        public List<UBControl> Childs = new List<UBControl>();

        /// <summary>
        /// WinForms controls that follow this control's Visible and Enable settings.
        /// </summary>
        public List<System.Windows.Forms.Control> WinControls = new List<System.Windows.Forms.Control>();


        public UBControl()
        {
            m_bVisible = true;
            m_bEnable = true;
            Parent = null;
        }

        public float x
        {
            get
            {
                return m_bounds.X;
            }
            set
            {
                m_bounds.X = value;
            }
        }

        public float y
        {
            get
            {
                return m_bounds.Y;
            }
            set
            {
                m_bounds.Y = value;
            }
        }

        public float width
        {
            get
            {
                return m_bounds.Width;
            }
            set
            {
                m_bounds.Width = value;
            }
        }

        public float height
        {
            get
            {
                return m_bounds.Height;
            }
            set
            {
                m_bounds.Height = value;
            }
        }


        public UBControl Parent { get; set; }

        public UBCursor Cursor { get; set; }

        public bool Contains(float px, float py)
        {
            if (m_bounds.Contains(px, py))
                return true;
            return false;
        }

        /// <summary>
        /// Cursor and Cursor.Wnd must already be set, since both are dereferenced here; the control
        /// is kept in WinControls and also added to that form.
        /// </summary>
        public void AddWinControl(System.Windows.Forms.Control control)
        {
            WinControls.Add(control);
            Cursor.Wnd.Controls.Add(control);
        }

        /// <summary>
        /// The child receives this control's current Cursor. A Cursor assigned here later is not
        /// passed to children already added, so set it before building the tree.
        /// </summary>
        public void AddControl(UBControl control)
        {
            control.Parent = this; control.Cursor = this.Cursor;
            Childs.Add(control);
        }

        /// <summary>
        /// Clears Parent but leaves the child's Cursor as it was.
        /// </summary>
        public void RemoveControl(UBControl control)
        {
            control.Parent = null;
            Childs.Remove(control);
        }

        public bool Visible
        {
            get
            {
                return m_bVisible;
            }
            // The setter cascades recursively through every descendant and every WinControl, so a
            // child hidden on its own becomes visible again when an ancestor is shown.
            set
            {
                m_bVisible = value;
                for (int i = 0; i < Childs.Count; i++)
                {
                    Childs[i].Visible = value;
                }

                for (int i = 0; i < WinControls.Count; i++)
                {
                    WinControls[i].Visible = value;
                }
            }
        }

        public bool Enable
        {
            get
            {
                return m_bEnable;
            }
            // Cascades the same way as Visible, setting each WinForms control's Enabled.
            set
            {
                m_bEnable = value;
                for (int i = 0; i < Childs.Count; i++)
                {
                    Childs[i].Enable = value;
                }

                for (int i = 0; i < WinControls.Count; i++)
                {
                    WinControls[i].Enabled = value;
                }
            }
        }

        /// <summary>
        /// Returns rc shifted by left and top; rc is a struct passed by value, so the caller's
        /// rectangle is not changed.
        /// </summary>
        public RectangleF ConvertToScreen(RectangleF rc, float left, float top)
        {
            RectangleF rct = new RectangleF();
            rct = rc;
            rct.X += left;
            rct.Y += top;

            return rct;
        }

        /// <summary>
        /// Applies the same shift to this control's own bounds, so x = 10 with left = 100 gives X =
        /// 110.
        /// </summary>
        public RectangleF ConvertToScreen(float left, float top)
        {
            return new RectangleF(x + left, y + top, width, height);
        }

        public int ID { get; set; }

        /// <summary>
        /// Stores the id and bounds without calling RefreshLayout, unlike SetBounds and the Bounds
        /// setter. The id is what UBStatusBarButton passes to its parent's Command.
        /// </summary>
        public virtual void Create(int id, float px, float py, float pwidth, float pheight)
        {
            ID = id;
            m_bounds.X = px;
            m_bounds.Y = py;
            m_bounds.Width = pwidth;
            m_bounds.Height = pheight;
        }

        public RectangleF Bounds
        {
            get
            {
                return m_bounds;
            }
            // Assigning Bounds lays out the children again, whereas changing x, y, width or height
            // one at a time does not.
            set
            {
                m_bounds.X = value.X;
                m_bounds.Y = value.Y;
                m_bounds.Width = value.Width;
                m_bounds.Height = value.Height;

                RefreshLayout();
            }
        }

        public virtual void SetBounds(float px, float py, float pwidth, float pheight)
        {
            m_bounds.X = px;
            m_bounds.Y = py;
            m_bounds.Width = pwidth;
            m_bounds.Height = pheight;

            RefreshLayout();
        }

        /// <summary>
        /// Hook for subclasses to position their children from m_bounds; it runs after every
        /// SetBounds call or Bounds assignment.
        /// </summary>
        protected virtual void RefreshLayout()
        {

        }

        /// <summary>
        /// Passes left and top to _Render unchanged; each override decides whether to apply them.
        /// </summary>
        public void Render(Graphics g, float left, float top, UBCursor cursor)
        {
            if (!m_bVisible)
                return;

            _Render(g, left, top, cursor);
        }

        protected virtual void _Render(Graphics g, float left, float top, UBCursor cursor)
        {

        }

        /// <summary>
        /// Unlike the other mouse methods, this first tests the point against the control's own
        /// bounds or extended bounds. A press outside them reaches neither the children nor
        /// _LButtonDown.
        /// </summary>
        public bool LButtonDown(float px, float py, UBCursor cursor)
        {
            if (!m_bVisible || !m_bEnable)
                return false;
            if (Contains(px, py) || (m_bApplyExtBounds && m_extBounds.Contains(px,py)))
            {
                for (int i = 0; i < Childs.Count; i++)
                {
                    // Children get the point relative to this control, while _LButtonDown below
                    // still receives it in the parent's coordinates.
                    if (Childs[i].Visible &&
                        Childs[i].LButtonDown(px - x, py - y, cursor))
                        return true;
                }
                return _LButtonDown(px, py, cursor);
            }
            return false;
        }

        /// <summary>
        /// bounds is stored even when v is false, but it is only consulted while v is true.
        /// </summary>
        public void ApplyExtBounds(bool v, RectangleF bounds)
        {
            m_bApplyExtBounds = v;
            m_extBounds = bounds;
        }

        protected virtual bool _LButtonDown(float px, float py, UBCursor cursor)
        {
            return false;
        }

        /// <summary>
        /// There is no bounds test here, so children and _LButtonUp see every release. Overrides
        /// must check Contains themselves, as UBStatusBarButton does.
        /// </summary>
        public bool LButtonUp(float px, float py, UBCursor cursor)
        {
            if (!m_bVisible || !m_bEnable)
                return false;
            for (int i = 0; i < Childs.Count; i++)
            {
                if (Childs[i].Visible &&
                    Childs[i].LButtonUp(px - x, py - y, cursor))
                    return true;
            }
            bool _r = _LButtonUp(px, py, cursor);
            // Runs after this level's handler whether or not that handler took the release. When a
            // child consumed the event, the child's own LButtonUp has already made this call.
            Win32.ReleaseCapture();
            return _r;
        }

        protected virtual bool _LButtonUp(float px, float py, UBCursor cursor)
        {
            return false;
        }

        /// <summary>
        /// Like LButtonUp, this has no bounds test, so each visible, enabled child sees every move
        /// until one returns true.
        /// </summary>
        public bool MouseMove(float px, float py, UBCursor cursor)
        {
            if (!m_bVisible || !m_bEnable)
                return false;
            for (int i = 0; i < Childs.Count; i++)
            {
                if (Childs[i].Visible &&
                    Childs[i].MouseMove(px - x, py - y, cursor))
                    return true;
            }
            return _MouseMove(px, py, cursor);
        }

        protected virtual bool _MouseMove(float px, float py, UBCursor cursor)
        {
            return false;
        }

        /// <summary>
        /// Same first-true-wins dispatch as MouseMove.
        /// </summary>
        public bool LButtonDblClk(float px, float py, UBCursor cursor)
        {
            if (!m_bVisible || !m_bEnable)
                return false;
            for (int i = 0; i < Childs.Count; i++)
            {
                if (Childs[i].Visible &&
                    Childs[i].LButtonDblClk(px - x, py - y, cursor))
                    return true;
            }
            return _LButtonDblClk(px, py, cursor);
        }

        protected virtual bool _LButtonDblClk(float px, float py, UBCursor cursor)
        {
            return false;
        }

        /// <summary>
        /// Reaches every child regardless of visibility or enable state, and runs the children
        /// before this control's own hook.
        /// </summary>
        public void MouseLeave(UBCursor cursor)
        {
            for (int i = 0; i < Childs.Count; i++)
            {
                Childs[i].MouseLeave(cursor);
            }

            _MouseLeave(cursor);
        }

        protected virtual void _MouseLeave(UBCursor cursor)
        {
        }

        /// <summary>
        /// Notification entry point; UBStatusBarButton calls its parent's Command with its ID and 0
        /// when clicked.
        /// </summary>
        public virtual void Command(int id, int cmd, UBCursor cursor)
        {

        }

        /// <summary>
        /// r is the width and height of each corner's arc box, so the corner radius is r / 2, and
        /// the -1 keeps the right and bottom edges one unit inside rc. For rc (0,0,100,50) with r =
        /// 10, the arc boxes sit at (0,0), (89,0), (89,39) and (0,39).
        /// </summary>
        public static GraphicsPath GetRoundRect(RectangleF rc, float r)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF rct = new RectangleF(rc.X, rc.Y, r, r);

            path.Reset();
            path.AddArc(rct, 180, 90);

            rct.X += rc.Width - r - 1;
            path.AddArc(rct, 270, 90);

            rct.Y += rc.Height - r - 1;
            path.AddArc(rct, 0, 90);

            rct.X -= rc.Width - r - 1;
            path.AddArc(rct, 90, 90);

            // Consecutive arcs are joined by straight lines that form the top, right and bottom
            // edges; closing the figure adds the left edge.
            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// Each flag chooses a rounded or a square corner, and a square corner is traced with
        /// straight lines through the rectangle's corner point.
        /// </summary>
        public static GraphicsPath GetRoundRect(RectangleF rc, float r, bool lt, bool rt, bool lb, bool rb)
        {
            GraphicsPath path = new GraphicsPath();
            RectangleF rct = new RectangleF(rc.X, rc.Y, r, r);

            path.Reset();
            if (lt)
                path.AddArc(rct, 180, 90);
            else
            {
                path.AddLine(rc.X, rc.Y, rc.Right - r - 1, rc.Y);
            }

            rct.X += rc.Width - r - 1;
            if (rt)
                path.AddArc(rct, 270, 90);
            else
            {
                path.AddLine(rc.Right - r - 1, rc.Y, rc.Right - 1, rc.Y);
                path.AddLine(rc.Right - 1, rc.Y, rc.Right - 1, rc.Y + r);
            }

            // rct moves around the corners step by step, so each position depends on the previous
            // offset even when that corner was square.
            rct.Y += rc.Height - r - 1;
            if (rb)
                path.AddArc(rct, 0, 90);
            else
            {
                path.AddLine(rc.Right - 1, rc.Bottom - r - 1, rc.Right - 1, rc.Bottom - 1);
                path.AddLine(rc.Right - 1, rc.Bottom - 1, rc.Right - r - 1, rc.Bottom - 1);
            }

            rct.X -= rc.Width - r - 1;
            if (lb)
                path.AddArc(rct, 90, 90);
            else
            {
                path.AddLine(rc.Right - r - 1, rc.Bottom - 1, rc.X, rc.Bottom - 1);
                path.AddLine(rc.X, rc.Bottom - 1, rc.X, rc.Y + r);
            }

            path.CloseFigure();

            return path;
        }

        /// <summary>
        /// The default hit test is the plain bounds check; overrides can narrow or widen the
        /// clickable area.
        /// </summary>
        public virtual bool HitTestClient(float px, float py)
        {
            if (Contains(px, py))
                return true;

            return false;
        }

        /// <summary>
        /// Empty by default; UBExpressMainRender.LoadData calls it on each of its views.
        /// </summary>
        public virtual void Open(UBCursor cursor)
        {

        }

        public virtual void PostDrag(UBCursor cursor)
        {

        }

        public virtual void MouseWheel(int delta, UBCursor cursor)
        {

        }
    }
}
