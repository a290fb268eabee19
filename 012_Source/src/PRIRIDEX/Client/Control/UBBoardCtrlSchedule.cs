/*
 * Draws a scrolling list of schedule items and shows a floating tip window with the data of the
 * item under the cursor. OnOver fills and shows that tip, while OnLeave, HideToolWnd and any hover
 * while KeepTop is set hide it again. RefreshLayout sizes the scrollbar from the item count and
 * keeps m_top and the scrollbar position in step. RenderNoData draws a centred icon and
 * NoDataString when the list is empty.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace ValdaLin.Control
{
	public class UBBoardCtrlSchedule : UBBoardCtrl
	{
		public UBBoardCtrlSchedule()
		{
		}

		public DateTime date
		{
			get
			{
				return m_date;
			}
			set
			{
				m_date = value;
			}
		}

		protected override void OnOver( float pWidth, float pHeight, UBCursor cursor )
		{
			if ( this.KeepTop == true )
			{
				m_toolWnd.Hide();
				return;
			}

			// Every entry in m_list must be a UBBoardCtrlItemSchedule here, or this cast throws.
			UBBoardCtrlItemSchedule sitem = (UBBoardCtrlItemSchedule)(object)m_list[m_overIndex];
			m_toolWnd.data = sitem.data;

			// The tip sits 50 pixels right of m_toolX and one item height below m_toolY.
			m_toolWnd.Show( m_toolX + 50, (int)(m_toolY + pHeight), Cursor.Wnd );
			m_toolWnd.Refresh();
		}

		protected override void OnLeave( UBCursor cursor )
		{
			m_toolWnd.Hide();
		}

		public void HideToolWnd()
		{
			m_toolWnd.Hide();
		}

		protected override void RefreshLayout()
		{
			m_scrollbar.SetBounds( m_bounds.Width - m_scollBarWidth, -10, m_scollBarWidth, m_bounds.Height + 20 );
			// The range covers every row plus 20 pixels of slack: 10 items of height 30 give a
			// range of 320.
			m_scrollbar.SetRange( 0, m_list.Count*ItemHeight + 20 );

			if ( KeepTop == false )
			{
				// While KeepTop is set, m_top keeps its own value instead of following the
				// scrollbar.
				m_top = -m_scrollbar.Pos;
			}

			if ( m_top > 0.0f )
				m_top = 0.0f;

			// Writing the position and reading it back makes m_top hold whatever value Pos keeps
			// after the assignment, so the two stay matched.
			m_scrollbar.Pos = -m_top;
			m_top = -m_scrollbar.Pos;
		}

		protected override void RenderNoData( Graphics g, RectangleF rc )
		{
			if ( String.IsNullOrEmpty( NoDataString ) )
				return;

			Font font = new Font( "맑은 고딕", 9.0f );
			SolidBrush textBrush = new SolidBrush( Color.FromArgb( 126, 126, 126 ) );
			SizeF size = g.MeasureString( NoDataString, font );
			StringFormat format = new StringFormat();

			Bitmap icon = Properties.Resources.NoSchedule;
			// The icon and the text are centred together as one group, with a 4-pixel gap between
			// them.
			float totalWidth = size.Width + icon.Width + 4;

			RectangleF bounds = rc;
			// With rc 200 wide, text 80 wide and a 16-pixel icon, totalWidth is 100, so the icon
			// starts at rc.X+50 and the text starts at rc.X+70.
			bounds.X = rc.X + rc.Width/2 - totalWidth/2;
			bounds.Y = rc.Y + rc.Height/2 - 16/2;
			bounds.Width = bounds.Height = 16;

			g.DrawImage( icon, (int)bounds.X, (int)bounds.Y, (int)bounds.Width, (int)bounds.Height );

			RectangleF textbounds = rc;
			textbounds.X = bounds.Right + 4;
			textbounds.Y = bounds.Y;
			textbounds.Width = size.Width + 20;
			textbounds.Height = 16;

			g.DrawString( NoDataString, font, textBrush, textbounds, format );

			font.Dispose();
			textBrush.Dispose();
			format.Dispose();
		}

		#region Member Variable

		protected DateTime m_date;
		protected UBTipSchedule m_toolWnd = new UBTipSchedule();

		#endregion
	};
}
