/*
 * Turns a module's bitmap into a 32x32 mouse cursor on the cursor's window. Without a bitmap or a
 * window, nothing changes.
 */
using System.Drawing;
using System.Windows.Forms;
using ValdaLin.Data;

namespace ValdaLin.Control
{
    /// <summary>
    /// 모듈을 끌 때의 마우스 커서 (모듈 아이콘)
    /// </summary>
    public class UBScreenCursor
    {
        public static void CreateCustomScreenCursor(ModuleInfo module, UBCursor cursor)
        {
            Bitmap bmp = module.GetBitmap();
            if (bmp == null || cursor.Wnd == null)
                return;
            using (Bitmap icon = new Bitmap(bmp, 32, 32))
            {
                cursor.Wnd.Cursor = new System.Windows.Forms.Cursor(icon.GetHicon());
            }
        }
    }
}
