/*
 * Shows modal message boxes titled DalviVia with an error or warning icon and returns the button
 * the user pressed; Warn always offers OK only.
 */
using System.Windows.Forms;

namespace DalviVia.Utils
{
    /// <summary>
    /// 메시지 박스
    /// </summary>
    public static class MsgBoxHelper
    {
        public static DialogResult Error(string message, MessageBoxButtons buttons)
        {
            return MessageBox.Show(message, "DalviVia", buttons, MessageBoxIcon.Error);
        }

        public static DialogResult Warn(string message)
        {
            return MessageBox.Show(message, "DalviVia", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
