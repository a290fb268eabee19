/*
 * Draws a scrollable, two-column grid of modules, 60 pixels per row, and lets the user select them
 * and drag them to reorder or move them between controls. Each mouse handler turns a point into a
 * cell index the same way: column from the x offset over half the usable width, row from (y −
 * m_top) / 60, index = column + row × 2. Hover, press and drop targets live in the three index
 * fields, and selection lives in each module's own flag. Dragging goes through the shared
 * UBCursor: press fills its DragModules, move picks the drop slot, and release rebuilds the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;

using ValdaLin.Data;
using ValdaLin.Properties;

namespace ValdaLin.Control
{
	public class UBVwSetupProgramList : UBControl
	{
		/// <summary>
		/// Vertical scroll offset, kept at zero or below; added to each row's y when drawing and
		/// subtracted when hit-testing.
		/// </summary>
		protected float m_top;
		protected IntPtr m_hFont; 

		protected UBScrollBar m_scrollbar = new UBScrollBar();
		/// <summary>
		/// Index of the cell under the mouse, or -1 for none; set in _MouseMove and drawn as a
		/// hover fill and outline.
		/// </summary>
		protected int m_overIndex = -1;
		/// <summary>
		/// Index pressed in _LButtonDown, or -1; reset on button up.
		/// </summary>
		protected int m_downIndex = -1;
		/// <summary>
		/// Drop slot chosen while dragging, or -1; it may equal or exceed the module count, which
		/// means append at the end.
		/// </summary>
		protected int m_dragIndex = -1;
		private bool pressedIndex;

		/// <summary>
		/// The Modules property returns this same list object, so changes made by callers show up
		/// directly in the grid.
		/// </summary>
		protected List<ModuleInfo> m_modules = new List<ModuleInfo>();

		public UBVwSetupProgramList()
		{

		}

		public List<ModuleInfo> Modules
		{
			get { return m_modules; }
		}

		public override void Create(int id, float px, float py, float pwidth, float pheight)
		{
			base.Create(id, px, py, pwidth, pheight);
		}

		protected override void RefreshLayout()
		{
			// The scrollbar is 12 pixels wide on the right edge, inset 10 pixels at the top and
			// bottom.
			m_scrollbar.SetBounds(m_bounds.Width - 12, 10, 12, m_bounds.Height - 20);
			// The range is rows × 60, where rows is the count divided by two and rounded up; for 5
			// modules that is (2 + 1) × 60 = 180.
			m_scrollbar.SetRange(0, ((m_modules.Count / 2) + m_modules.Count % 2) * 60);
			// The offset is read from Pos, kept from going positive, and then written back and
			// read again. This way the final m_top is the value Pos holds after any limits the
			// scrollbar applies.
			m_top = -m_scrollbar.Pos;
			if (m_top > 0) m_top = 0;
			m_scrollbar.Pos = -m_top;
			m_top = -m_scrollbar.Pos;
		}

		protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
		{
			Pen normalPen = new Pen(Color.FromArgb(204, 209, 217));
			Pen separatorPen = new Pen(Color.FromArgb(224, 227, 232), 1.5f);
			SolidBrush normalWhiteBrush = new SolidBrush(Color.FromArgb(255, 255, 255));

			// The clip is saved here and restored before the border and scrollbar are drawn, so
			// only the items are confined to viewRect.
			Region oldRegion = g.Clip;

			RectangleF viewRect = m_bounds;
			viewRect.X += left;
			viewRect.Y += top;

			GraphicsPath path = UBControl.GetRoundRect(viewRect, 6);

			g.FillPath(normalWhiteBrush, path);
			g.SetClip(viewRect);

			Font nameFont = new Font("맑은 고딕", 12, FontStyle.Bold);
			SolidBrush nameBrush = new SolidBrush(Color.FromArgb(34, 34, 34));
			StringFormat nameFormat = new StringFormat();
			nameFormat.LineAlignment = StringAlignment.Center;
			nameFormat.Trimming = StringTrimming.EllipsisCharacter;
			nameFormat.FormatFlags = StringFormatFlags.NoWrap;

			// Column width: 16 pixels are kept back and the rest is split in two. A 316-pixel-wide
			// control gives 150 per column.
			float width = (m_bounds.Width - 16) / 2;

			for (int i = 0; i < m_modules.Count; i++)
			{
				ModuleInfo data = m_modules[i];
				if (data.GetBitmap() != null)
				{
					RectangleF iconRect = viewRect;
					// Even indices go in the left column and odd ones in the right, with row i /
					// 2. For i = 3 and width 150, the card sits at x + 162, y + 67 + m_top.
					iconRect.X += 12 + ((i % 2) * width);
					iconRect.Y += 7 + (i / 2) * 60 + m_top;
					iconRect.Width = width - 16;
					iconRect.Height = 46;

					RectangleF itemIconRect = iconRect;
					itemIconRect.X = iconRect.X + 10;
					itemIconRect.Y = iconRect.Y + 7;
					itemIconRect.Width = 32;
					itemIconRect.Height = 32;

					// Only the 32×32 icon rectangle is tested, so a card whose icon lies outside
					// the view is not drawn at all.
					if (RectangleF.Intersect(itemIconRect, viewRect).IsEmpty == false)
					{
						if ((i % 2) == 0)
						{
							// The separator under a row is drawn once, from its even (left) item,
							// at the row's bottom edge.
							float yy = viewRect.Y + ((i / 2) + 1) * 60 + m_top;
							g.DrawLine(separatorPen, m_bounds.X, yy, m_bounds.Right, yy);
						}

						RectangleF itemRect = itemIconRect;
						itemRect.Width += (width - itemIconRect.Width);

						GraphicsPath itemPath = UBControl.GetRoundRect(iconRect, 4);

						RectangleF tempRect = iconRect;
						tempRect.Inflate(-1, -1);
						GraphicsPath tempPath = UBControl.GetRoundRect(tempRect, 4);

						// A pressed cell takes precedence over hover. A selected module gets the
						// same fill either way.
						if (cursor.DownControl == this && i == m_downIndex)
						{
							SolidBrush brush = new SolidBrush(Color.FromArgb(239, 242, 248));
							g.FillPath(brush, itemPath);
							brush.Dispose();
						}
						else if (cursor.OverControl == this && i == m_overIndex)
						{
							SolidBrush brush = new SolidBrush(Color.FromArgb(239, 242, 248));
							g.FillPath(brush, itemPath);
							brush.Dispose();
						}
						if (data.IsSelected() == true)
						{
							SolidBrush brush = new SolidBrush(Color.FromArgb(239, 242, 248));
							g.FillPath(brush, itemPath);
							brush.Dispose();
						}
						g.DrawImage(data.GetBitmap(), (int)itemIconRect.X, (int)itemIconRect.Y, (int)itemIconRect.Width, (int)itemIconRect.Height);
						RectangleF nameRect = iconRect;
						nameRect.X = itemIconRect.Right + 10;
						nameRect.Y = itemIconRect.Y+4;
						// The name area stops short of the card's right edge to leave room for the
						// drag handle. The handle then starts at nameRect.Right and is centred
						// vertically in the card.
						nameRect.Width = iconRect.Width - itemIconRect.Width - 46;
						nameRect.Height = 28;

						itemIconRect.X = nameRect.Right;
						itemIconRect.Y = iconRect.Y + (iconRect.Height / 2) - (float)(Resources.DragDrop.Height / 2f);
						itemIconRect.Width = Resources.DragDrop.Width;
						itemIconRect.Height = Resources.DragDrop.Height;
						g.DrawImage(Resources.DragDrop, (int)itemIconRect.X, (int)itemIconRect.Y, (int)itemIconRect.Width, (int)itemIconRect.Height);

						g.DrawString(data.Name, nameFont, nameBrush, nameRect, nameFormat);

						// The dotted outline is inset one pixel and is a little darker when the
						// cell is pressed (alpha 120) than when it is only hovered (alpha 100).
						if (cursor.DownControl == this && i == m_downIndex)
						{
							Pen pen = new Pen(Color.FromArgb(120, 0, 0, 0));
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
							g.DrawPath(pen, tempPath);
							pen.Dispose();
						}
						else if (cursor.OverControl == this && i == m_overIndex)
						{
							Pen pen = new Pen(Color.FromArgb(100, 0, 0, 0));
							pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
							g.DrawPath(pen, tempPath);
							pen.Dispose();
						}
						itemPath.Dispose();
						tempPath.Dispose();
					}
				}
			}

			g.Clip = oldRegion;

			// While modules from another control are being dragged and m_dragIndex is above zero,
			// a light gray rectangle outlines the whole view.
			if ((cursor.DragModules.Count > 0) && (m_dragIndex > 0))
			{
				if (cursor.DragControl != this)
				{
					Pen pen = new Pen(Color.FromArgb(220, 220, 220));
					g.DrawRectangle(pen, viewRect.X, viewRect.Y, viewRect.Width, viewRect.Height);
					pen.Dispose();
				}
			}

			g.DrawPath(normalPen, path);

			m_scrollbar.Render(g, left + x, top + y, cursor);

			normalPen.Dispose();
			separatorPen.Dispose();
			normalWhiteBrush.Dispose();
			path.Dispose();
			nameFont.Dispose();
			nameBrush.Dispose();
			nameFormat.Dispose();
		}

		/// <summary>
		/// Appends the model's modules to whatever m_modules already holds. The scroll range is
		/// computed from the model's count alone.
		/// </summary>
		public override void Open(UBCursor cursor)
		{
			for (int i = 0; i < cursor.Model.Modules.Count; i++)
			{
				m_modules.Add(cursor.Model.Modules[i]);
			}
			m_scrollbar.SetRange(0, ((cursor.Model.Modules.Count / 2) + cursor.Model.Modules.Count % 2) * 60);
		}

		protected override bool _LButtonDown(float px, float py, UBCursor cursor)
		{
			// The scrollbar gets the first chance at the click, with the point shifted into this
			// control's coordinates.
			if (m_scrollbar.LButtonDown(px - x, py - y, cursor) == true)
			{
				return true;
			}

			if (Contains(px, py) == true)
			{
				m_downIndex = -1;

				RectangleF bound = m_bounds;

				if (bound.Contains(px, py) == true)
				{
					cursor.DownControl = this;
					float width = (m_bounds.Width - 16) / 2;
					// The whole column width and the whole 60-pixel row count as the cell, margins
					// included. An offset of (200, 130) with width 150 gives column 1, row 2,
					// index 5.
					int xx = (int)((px -bound.X) / width);
					int yy = (int)((py - m_top - bound.Y) / 60);
					int n = xx + (yy * 2);

					if (n >= 0 && n < m_modules.Count)
					{
						m_downIndex = n;
						// A new drag is opened and cleared before the pressed module is added, so
						// only that module starts in DragModules.
						cursor.OpenDrag(this);
						cursor.DragClear();

						// Clicking a selected module deselects it; clicking any other module makes
						// it the only selected one. Either way it becomes the dragged module.
						if (m_modules[m_downIndex].IsSelected() == true)
						{
							m_modules[m_downIndex].SetSelected(false);
						}
						else
						{
							for (int i = 0; i < m_modules.Count; i++)
							{
								m_modules[i].SetSelected(false);
							}

							m_modules[m_downIndex].SetSelected(true);
						}
						cursor.AddDragModule(m_modules[m_downIndex]);
						UBScreenCursor.CreateCustomScreenCursor(m_modules[n], cursor);
					}

					cursor.Wnd.Refresh();
				}
			}

			return false;
		}

		protected override bool _MouseMove(float px, float py, UBCursor cursor)
		{
			if (m_scrollbar.MouseMove(px - x, py - y, cursor) == true)
			{
				m_top = -m_scrollbar.Pos;
				cursor.Wnd.Refresh();
				return true;
			}

			if (Contains(px, py) == true)
			{
				// Hover and drop slot are reset on every move inside the control, and the control
				// takes mouse-wheel input.
				m_overIndex = -1;
				m_dragIndex = -1;
				cursor.MouseWheelControl = this;

				RectangleF bound = m_bounds;
				if (bound.Contains(px, py) == true)
				{
					cursor.OverControl = this;
					float width = (m_bounds.Width - 16) / 2;
					int xx = (int)((px - bound.X) / width);
					int yy = (int)((py - m_top - bound.Y) / 60);

					// Hover only counts inside the 46-pixel card, not in the gaps around it.
					RectangleF temp = bound;
					temp.X += 12 + ((xx % 2) * width);
					temp.Y += 7 + yy * 60 + m_top;
					temp.Width = width - 16;
					temp.Height = 46;

					if (temp.Contains(px, py) == true)
					{
						int n = xx + (yy * 2);
						if (n >= 0 && n < m_modules.Count)
						{
							m_overIndex = n;
						}
						// n is not range-checked here. Pointing at an empty slot after the last
						// module gives a drop index at or past Count, which the release code
						// treats as append.
						if (cursor.DragModules.Count > 0 && cursor.DownControl != null)
						{
							m_dragIndex = n;
						}
					}

					// During a drag, coming within 25 pixels of the top or bottom edge scrolls 10
					// pixels per move event. The scrollbar round trip keeps m_top within range.
					if (cursor.DragModules.Count > 0 && cursor.DownControl != null)
					{
						if (py - y < 25)
						{
							m_top += 10;
							m_scrollbar.Pos = -m_top;
							m_top = -m_scrollbar.Pos;
						}
						else if (py - y > m_bounds.Height - 25)
						{
							m_top -= 10;
							m_scrollbar.Pos = -m_top;
							m_top = -m_scrollbar.Pos;
						}
					}
				}
				cursor.Wnd.Refresh();
			}
			return false;
		}

		protected override bool _LButtonDblClk(float px, float py, UBCursor cursor)
		{
			if (Contains(px, py) == true)
			{
				RectangleF bound = m_bounds;
				if (bound.Contains(px, py) == true)
				{
					float width = (m_bounds.Width - 16) / 2;
					int xx = (int)((px - bound.X) / width);
					int yy = (int)((py - m_top - bound.Y) / 60);
					
					// A double-click selects the module, adds it to the cursor's drag list, sends
					// command 1 to the parent, and then closes the drag.
					int n = xx + (yy * 2);
					if (n >= 0 && n < m_modules.Count)
					{
						m_modules[n].SetSelected(true);
						cursor.AddDragModule(m_modules[n]);
						if (Parent != null) Parent.Command(ID, 1, cursor);
						cursor.CloseDrag();
					}
				}
			}

			return false;
		}

		protected override bool _LButtonUp(float px, float py, UBCursor cursor)
		{
			if (m_scrollbar.LButtonUp(px - x, py - y, cursor) == true)
			{
				m_top = -m_scrollbar.Pos;
				cursor.Wnd.Refresh();
				return true;
			}

			if (Contains(px, py) == true)
			{
				RectangleF bound = m_bounds;
				if (bound.Contains(px, py) == true)
				{
					float width = (m_bounds.Width - 16) / 2;
					int xx = (int)((px - bound.X) / width);
					int yy = (int)((py - m_top - bound.Y) / 60);
					int n = xx + (yy * 2);
					if (n >= 0 && n < m_modules.Count && n == m_downIndex && pressedIndex == true)
					{
						m_modules[m_downIndex].SetSelected(false);
						cursor.RemoveDragModule(m_modules[m_downIndex]);
					}

					// If no drop slot was set while moving, one is taken from the full 60-pixel
					// slot under the release point. Here a point past the last module sets no
					// slot.
					if (cursor.DragModules.Count > 0 && m_dragIndex == -1)
					{
						RectangleF temp = bound;
						temp.X += 12 + ((xx % 2) * width);
						temp.Y += (yy * 60) + m_top;
						temp.Width = width;
						temp.Height = 60;

						if (temp.Contains(px, py) == true)
						{
							int target = xx + (yy * 2);
							if (target >= 0 && target < m_modules.Count)
							{
								m_dragIndex = target;
							}
						}
					}

					// A drop happens only when the button is released on a different cell from the
					// one pressed.
					if (cursor.DragModules.Count > 0 && m_dragIndex != -1 && m_downIndex != n)
					{
						if (cursor.DragControl == this)
						{
							// Reordering within this list: the drop index is first clamped into
							// range. Modules not being dragged keep their order, and the dragged
							// ones are placed at the drop slot.
							if (m_dragIndex >= m_modules.Count) m_dragIndex = m_modules.Count - 1;
							if (m_dragIndex < 0) m_dragIndex = 0;

							List<ModuleInfo> dragFast = new List<ModuleInfo>();
							if (m_modules.Count != 0)
							{
								ModuleInfo drag = m_modules[m_dragIndex];
								int indexDrag = m_modules.IndexOf(drag);
								int indexProDrag = m_modules.IndexOf(cursor.DragModules[0]);


								for (int i = 0; i < m_modules.Count; i++)
								{
									ModuleInfo target = m_modules[i];
									if (i == m_dragIndex)
									{
										// Dropping further down puts the dragged modules after the
										// target; dropping further up puts them before it. With
										// [A,B,C,D], dragging B onto D gives [A,C,D,B], and
										// dragging D onto B gives [A,D,B,C].
										if (indexDrag > indexProDrag)
										{
											if (cursor.DragModules.FirstOrDefault(x => x == target) == null)
											{
												dragFast.Add(target);
											}
										}

										for (int j = 0; j < cursor.DragModules.Count; j++)
										{
											dragFast.Add(cursor.DragModules[j]);
										}

										if (indexDrag < indexProDrag)
										{
											if (cursor.DragModules.FirstOrDefault(x => x == target) == null)
											{
												dragFast.Add(target);
											}
										}
									}
									else
									{
										if (cursor.DragModules.FirstOrDefault(x => x == target) == null)
										{
											dragFast.Add(target);
										}
									}
								}
							}
							else
							{
								// If the list is empty, the dragged modules become the whole list.
								for (int i = 0; i < cursor.DragModules.Count; i++)
								{
									dragFast.Add(cursor.DragModules[i]);
								}
							}
							
							m_modules.Clear();

							for (int i = 0; i < dragFast.Count; i++)
							{
								m_modules.Add(dragFast[i]);
							}
						}
						else
						{
							// Modules coming from another control are inserted before the module
							// at the drop slot, or appended when the slot is past the end. Any of
							// them already in this list are moved rather than duplicated.
							List<ModuleInfo> modules = new List<ModuleInfo>();

							for (int i = 0; i < m_modules.Count; i++)
							{
								ModuleInfo module = m_modules[i];

								if (i == m_dragIndex)
								{
									for (int j = 0; j < cursor.DragModules.Count; j++)
									{
										modules.Add(cursor.DragModules[j]);
									}
									if (cursor.DragModules.FirstOrDefault(x => x == module) == null)
									{
										modules.Add(module);
									}
								}
								else
								{
									if (cursor.DragModules.FirstOrDefault(x => x == module) == null)
									{
										modules.Add(module);
									}
								}
							}
							if (m_dragIndex >= m_modules.Count)
							{
								for (int j = 0; j < cursor.DragModules.Count; j++)
								{
									modules.Add(cursor.DragModules[j]);
								}
							}

							// The source control removes the dropped modules using DragModules, so
							// that list is cleared only after PostDrag returns.
							cursor.DragControl.PostDrag(cursor);
							
							cursor.DragModules.Clear();

							m_modules.Clear();
							for (int i = 0; i < modules.Count; i++)
							{
								m_modules.Add(modules[i]);
							}
						}

						// After any drop, selection is cleared and the scroll range is recomputed
						// for the new count.
						for (int i = 0; i < m_modules.Count; i++)
						{
							m_modules[i].SetSelected(false);
						}
						RefreshLayout();
					}

					cursor.Wnd.Refresh();
				}
				// Any release inside the control ends the press, whether or not a drop took place.
				cursor.DownControl = null;
				m_downIndex = -1;
			}
			return false;
		}

		/// <summary>
		/// Merges the cursor's drag list into this list, placing it first when bInsert is true and
		/// last otherwise. All selection flags are cleared. Modules already present are not
		/// removed, so they can appear twice.
		/// </summary>
		public void PutSelectedList(UBCursor cursor, bool bInsert)
		{
			List<ModuleInfo> modules = new List<ModuleInfo>();
			if (bInsert == true)
			{
				for (int i = 0; i < cursor.DragModules.Count; i++)
				{
					cursor.DragModules[i].SetSelected(false);
					modules.Add(cursor.DragModules[i]);
				}

				for (int i = 0; i < m_modules.Count; i++)
				{
					ModuleInfo module = m_modules[i];
					module.SetSelected(false);
					modules.Add(module);
				}
			}
			else
			{
				for (int i = 0; i < m_modules.Count; i++)
				{
					ModuleInfo module = m_modules[i];
					module.SetSelected(false);
					modules.Add(module);
				}

				for (int i = 0; i < cursor.DragModules.Count; i++)
				{
					cursor.DragModules[i].SetSelected(false);
					modules.Add(cursor.DragModules[i]);
				}
			}
			m_modules.Clear();

			for (int i = 0; i < modules.Count; i++)
			{
				m_modules.Add(modules[i]);
			}

			RefreshLayout();
		}

		/// <summary>
		/// Replaces the cursor's drag list with the currently selected modules, in grid order.
		/// </summary>
		public void GetSelectedList(UBCursor cursor)
		{
			cursor.DragModules.Clear();

			for (int i = 0; i < m_modules.Count; i++)
			{
				if (m_modules[i].IsSelected() == true)
				{
					cursor.DragModules.Add(m_modules[i]);
				}
			}
		}

		/// <summary>
		/// Removes every module in the cursor's drag list from this list, comparing with ==, and
		/// then updates the scroll range.
		/// </summary>
		public override void PostDrag(UBCursor cursor)
		{
			List<ModuleInfo> modules = new List<ModuleInfo>();

			foreach (ModuleInfo module in m_modules)
			{
				if (cursor.DragModules.FirstOrDefault(x => x == module) == null)
				{
					modules.Add(module);
				}
			}
			m_modules.Clear();
			for (int i = 0; i < modules.Count; i++)
			{
				m_modules.Add(modules[i]);
			}

			RefreshLayout();
		}

		/// <summary>
		/// The wheel delta is added straight to the offset, so a positive delta scrolls toward the
		/// top. The scrollbar round trip clamps the result, and no repaint is requested here.
		/// </summary>
		public override void MouseWheel(int delta, UBCursor cursor)
		{
			m_top += delta;
			m_scrollbar.Pos = -m_top;
			m_top = -m_scrollbar.Pos;
		}
	}
}
