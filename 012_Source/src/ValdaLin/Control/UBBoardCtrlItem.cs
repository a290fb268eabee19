/*
 * Base row type for board lists: it draws nothing itself and only records its owning board in
 * ParentBoard.
 */
using System.Drawing;

namespace ValdaLin.Control
{
    public class UBBoardCtrlItem : UBControl
    {
		public UBBoardCtrlItem()
        {
        }

        public UBBoardCtrl ParentBoard { get; set; }

        protected override void _Render(Graphics g, float left, float top, UBCursor cursor)
        {
        }
    }
}
