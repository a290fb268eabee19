/*
 * Holds one banner's id, due date, title and URLs, plus its image once fetched; IsLoad reports
 * whether that bitmap has been set.
 */
using System.Drawing;

namespace ValdaLin.Data
{
    public class BannerData
    {
        public string idx;
        public string DueDate;
        public string title;
        public string imageURL;
        public string ClickURL;
        public string LinkURL;

        public Bitmap bitmap;

        public bool IsLoad()
        {
            if (bitmap != null)
                return true;
            else
                return false;
        }
    }
}
