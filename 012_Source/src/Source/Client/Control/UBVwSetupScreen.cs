/*
 * Renders two preview thumbnails of the main screen, one per view mode, and lets a click choose
 * between them. Open draws each mode once into an offscreen bitmap, at 1100x700 for mode 0 and
 * 715x591 for mode 1, then seeds ViewMode from the configuration. _Render scales those bitmaps
 * into fixed boxes and highlights the selected one. The mouse handlers hit-test the same two
 * boxes: a press records which box was hit, and a release changes ViewMode only when it lands in
 * the box that was pressed. Each handler refreshes the window so the drawing follows the state.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms.VisualStyles;

using ValdaLin.Data;
using ValdaLin.Properties;

namespace ValdaLin.Control
{
	public class UBVwSetupScreen : UBControl
	{
		/// <summary>
		/// Offscreen snapshots rebuilt on every Open; the previous bitmap is disposed before it is
		/// replaced, so this control owns them.
		/// </summary>
		protected Bitmap mainBig;
		protected Bitmap mainSmall;

		/// <summary>
		/// Box under the last left press: 0 for the large preview, 1 for the small one, -1 for
		/// neither.
		/// </summary>
		protected int m_downIndex = -1;
		protected int m_overIndex = -1;

		public UBVwSetupScreen()
		{

		}

		public ExpressModel Model { get; set; }

		public override void Open(UBCursor cursor)
		{
			CreateBigScreen(cursor);
			CreateSmallScreen(cursor);

			// Read after both bitmaps are built; the previews are always rendered in the fixed
			// modes 0 and 1, whatever this value is.
			ViewMode = cursor.Model.Config.viewMode;
		}

		public int ViewMode { get; set; }

		protected void CreateBigScreen(UBCursor cursor)
		{
			if (mainBig != null) mainBig.Dispose();

			// Rendered at full size and scaled down when drawn, e.g. 1100x700 shrinks into a
			// 364x231 box.
			mainBig = new Bitmap(1100, 700);

			UBExpressMainRender render = new UBExpressMainRender();
			render.Cursor = cursor;
			render.ViewMode = 0;
			render.LoadData();
			render.SetBounds(0, 0, 1100, 700);
			Graphics g = Graphics.FromImage(mainBig);
			render.Render(g, 0, 0, cursor);
			g.Dispose();
		}

		protected void CreateSmallScreen(UBCursor cursor)
		{
			if (mainSmall != null) mainSmall.Dispose();

			mainSmall = new Bitmap(715, 591);

			UBExpressMainRender render = new UBExpressMainRender();
			render.Cursor = cursor;
			render.ViewMode = 1;
			render.LoadData();
			render.SetBounds(0, 0, 715, 591);
			Graphics g = Graphics.FromImage(mainSmall);
			render.Render(g, 0, 0, cursor);
			g.Dispose();
		}

		protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
		{
			RectangleF bound = m_bounds;
			bound.X += left;
			bound.Y += top;

			SolidBrush normalBlackBrush = new SolidBrush(Color.FromArgb(0x00, 0x00, 0x00));
			SolidBrush normalWhiteBrush = new SolidBrush(Color.FromArgb(0xff, 0xff, 0xff));
			SolidBrush normalActiveBrush = new SolidBrush(controlActiveBackColor);
			SolidBrush normalBorderBrush = new SolidBrush(borderColor);

			Pen normalPen = new Pen(borderColor);

			GraphicsPath path = UBControl.GetRoundRect(bound, 3);
			g.FillPath(normalWhiteBrush, path);
			g.DrawPath(normalPen, path);

			Font font = new Font("맑은 고딕", 8);
			Font activefont = new Font("맑은 고딕", 8, FontStyle.Bold);
			StringFormat format = new StringFormat();
			format.LineAlignment = StringAlignment.Center;

			RectangleF iconrect = bound;
			iconrect.X += 40;
			iconrect.Y += 70;
			iconrect.Width = 364;
			iconrect.Height = 231;

			// The caption sits in an 18-pixel strip 30 pixels above the preview, e.g. a preview at
			// Y+70 gets its text between Y+40 and Y+58.
			RectangleF textrect = iconrect;
			textrect.Y -= 30;
			textrect.Height = 18;
			textrect.Width = 275;

			RectangleF rect = iconrect;
			// Inflating by 2 on each side gives a 368x235 backing rectangle whose 2-pixel rim
			// shows around the image as a frame, in the active color for the selected mode and the
			// border color otherwise.
			rect.Inflate(2, 2);

			if (ViewMode == 0) g.FillRectangle(normalActiveBrush, rect);
			else g.FillRectangle(normalBorderBrush, rect);
			g.DrawImage(mainBig, (int)iconrect.X, (int)iconrect.Y, (int)iconrect.Width, (int)iconrect.Height);
			g.DrawString("기본화면(1280x1024이상 모니터 사용시)", (ViewMode == 0) ? activefont : font, (ViewMode == 0) ? normalActiveBrush : normalBlackBrush, textrect, format);

			iconrect = bound;
			iconrect.X += 444;
			iconrect.Y += 70;
			iconrect.Width = 236;
			iconrect.Height = 196;

			textrect = iconrect;
			textrect.Y -= 30;
			textrect.Height = 18;
			textrect.Width = 275;

			rect = iconrect;
			rect.Inflate(2, 2);

			if (ViewMode == 1) g.FillRectangle(normalActiveBrush, rect);
			else g.FillRectangle(normalBorderBrush, rect);
			g.DrawImage(mainSmall, (int)iconrect.X, (int)iconrect.Y, (int)iconrect.Width, (int)iconrect.Height);

			g.DrawString("최소화면", (ViewMode == 1) ? activefont : font, (ViewMode == 1) ? normalActiveBrush : normalBlackBrush, textrect, format);

			normalBlackBrush.Dispose();
			normalWhiteBrush.Dispose();
			normalPen.Dispose();
			normalActiveBrush.Dispose();
			normalBorderBrush.Dispose();
			path.Dispose();
			font.Dispose();
			activefont.Dispose();
			format.Dispose();
		}

		protected override bool _LButtonDown(float px, float py, UBCursor cursor)
		{
			// Reset first so a press outside both boxes clears any earlier press; the second test
			// runs last, so it would win if the boxes overlapped.
			m_downIndex = -1;

			// Hit boxes are built from m_bounds with no left/top offset, so px and py must be in
			// the same coordinate space as m_bounds.
			RectangleF iconrect = m_bounds;
			iconrect.X += 40;
			iconrect.Y += 70;
			iconrect.Width = 364;
			iconrect.Height = 231.5f;
			if (iconrect.Contains(px, py) == true)
			{
				m_downIndex = 0;
			}

			iconrect = m_bounds;
			iconrect.X += 444;
			iconrect.Y += 70;
			iconrect.Width = 236;
			iconrect.Height = 196;
			if (iconrect.Contains(px, py) == true)
			{
				m_downIndex = 1;
			}
			cursor.Wnd.Refresh();
			return false;
		}

		protected override bool _MouseMove(float px, float py, UBCursor cursor)
		{
			// Recomputed on every move from the same two boxes the press handler uses.
			m_overIndex = -1;

			RectangleF iconrect = m_bounds;
			iconrect.X += 40;
			iconrect.Y += 70;
			iconrect.Width = 364;
			iconrect.Height = 231.5f;
			if (iconrect.Contains(px, py) == true)
			{
				m_overIndex = 0;
			}

			iconrect = m_bounds;
			iconrect.X += 444;
			iconrect.Y += 70;
			iconrect.Width = 236;
			iconrect.Height = 196;
			if (iconrect.Contains(px, py) == true)
			{
				m_overIndex = 1;
			}
			cursor.Wnd.Refresh();
			return false;
		}

		protected override bool _LButtonUp(float px, float py, UBCursor cursor)
		{
			RectangleF iconrect = m_bounds;
			iconrect.X += 40;
			iconrect.Y += 70;
			iconrect.Width = 364;
			iconrect.Height = 231.5f;
			// Both the release point and the recorded press must fall in the same box; e.g. a
			// press on the large preview released over the small one leaves ViewMode unchanged.
			if (iconrect.Contains(px, py) == true && m_downIndex == 0)
			{
				ViewMode = 0;
			}

			iconrect = m_bounds;
			iconrect.X += 444;
			iconrect.Y += 70;
			iconrect.Width = 236;
			iconrect.Height = 196;
			if (iconrect.Contains(px, py) == true && m_downIndex == 1)
			{
				ViewMode = 1;
			}
			cursor.Wnd.Refresh();
			return false;
		}
	}
}
