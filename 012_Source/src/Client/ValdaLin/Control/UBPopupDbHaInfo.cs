/*
 * Draws a status popup for database servers: a heading, one server's PC ID and address with a
 * status icon, then a second heading and one icon-and-name row for each entry of
 * model.Data.DbHaStatus. The address comes from DBServer.ini in the folder given by
 * UBYsrFolder.GetFolder, and the PC ID comes from a query on the shared UBYsrDataConnection. Each
 * render reads the file and runs the query again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using ValdaLin.Data;
using System.Windows.Forms;
using static ValdaLin.Model.Constants;
using System.IO;
using System.Data;
using Dapper;

namespace ValdaLin.Control
{
    public class UBPopupDbHaInfo : UBControl
    {
        private const string IniFileName = "DBServer.ini";

        public UBPopupDbHaInfo()
        {

        }

        public ExpressModel model { get; set; }

        protected override void _Render(System.Drawing.Graphics g, float left, float top, UBCursor cursor)
        {
            Font fontDatag = new Font("맑은 고딕", 9);
            Font fontDataCaptiong = new Font("맑은 고딕", 9, FontStyle.Bold);
            RectangleF rc = m_bounds;

            SolidBrush color = new SolidBrush(Color.FromArgb(0x22, 0x22, 0x22));
            StringFormat sf = new StringFormat();
            sf.LineAlignment = StringAlignment.Center;
            sf.Trimming = StringTrimming.EllipsisCharacter;
            // Single-line text, cut with an ellipsis when it does not fit.
            sf.FormatFlags = StringFormatFlags.NoWrap;

            RectangleF rcType = rc;


            rcType.X += 24;
            rcType.Y += 16;
            rcType.Height = 16;

            g.DrawString("운영서버PC", fontDataCaptiong, color, rcType, sf);

            string strIniPath = Path.Combine(UBYsrFolder.GetFolder(), IniFileName);
            // A missing settings file throws FileNotFoundException from inside the render.
            if (!File.Exists(strIniPath))
            {
                throw new FileNotFoundException(Messages.Errors.DBServerINIFileNotFound);
            }

            IniFile ini = new IniFile(strIniPath);
            // PGHostIpAddress holds the address whose PC ID is looked up and shown.
            string pghost = ini.GetString("PGHostIpAddress");

            IDbConnection yc = UBYsrDataConnection.YsrDBConnection;

            string sql = "SELECT pcid FROM pcinfo WHERE ipaddr = @ipaddr;";

            // Dapper binds @ipaddr from the anonymous object. With no connection the ID stays null
            // and only the address is drawn; with no matching row, FirstOrDefault also gives null.
            string pcID = yc == null ? null : yc.Query<PcInfo>(sql, new { ipaddr = pghost }).AsList().Select(x => x.PcId).FirstOrDefault(); //Pc ID

            Bitmap bitmap = Properties.Resources.Active;
            // The icon shows Error when no connection exists and Active otherwise.
            if (UBYsrDataConnection.YsrDBConnection == null) bitmap = Properties.Resources.Error;

            RectangleF rcPho = rc;
            rcPho.X = rcType.X;
            rcPho.Y = 40;
            rcPho.Width = rcPho.Height = 16;
            g.DrawImage(bitmap, (int)rcPho.X, (int)rcPho.Y,
                        (int)rcPho.Width, (int)rcPho.Height);

            RectangleF flagDescript1 = rc;
            flagDescript1.X = rcType.X + rcPho.Width;
            flagDescript1.Y += 40;
            flagDescript1.Height = 16;
            g.DrawString(pcID + " " + pghost, fontDataCaptiong, color, flagDescript1, sf);

            RectangleF rcStandby = rc;
            rcStandby.X += 24;
            rcStandby.Y += 66;
            rcStandby.Height = 16;
            g.DrawString("예비서버PC", fontDataCaptiong, color, rcStandby, sf);

            // Standby rows start 90 pixels below the top of the bounds and step down 20 pixels
            // each, so the second entry sits at 110. Each entry's value picks Active for true and
            // Error for false.
            float standbyY = 90;
            foreach (KeyValuePair<String, bool> dictionaryset in model.Data.DbHaStatus)
            {
                Bitmap pho = Properties.Resources.Active;
                if (dictionaryset.Value == false) pho = Properties.Resources.Error;

                RectangleF flagPho = rc;

                flagPho.X = rcType.X;
                flagPho.Y += standbyY;
                flagPho.Width = flagPho.Height = 16;
                g.DrawImage(pho, (int)flagPho.X, (int)flagPho.Y,
                            (int)flagPho.Width, (int)flagPho.Height);

                RectangleF flagDescript = rc;
                flagDescript.X = rcType.X + rcPho.Width;
                flagDescript.Y += standbyY;
                flagDescript.Height = 16;

                g.DrawString(dictionaryset.Key + "", fontDataCaptiong, color, flagDescript, sf);
                standbyY += 20;
            }
            fontDatag.Dispose();
            fontDataCaptiong.Dispose();
            sf.Dispose();
            color.Dispose();
        }

        /// <summary>
        /// Draws one caption and value pair on a row at yy. The caption box is the caption's width,
        /// measured with the value font, plus 8 pixels; the value fills the rest less 48 pixels of
        /// margin. With 300-pixel bounds and a 52-pixel caption, the value gets 300 − 60 − 48 =
        /// 192.
        /// </summary>
        protected void DrawData(System.Drawing.Graphics g, RectangleF rc, float yy, string caption, string data,
            Font captionFont, Font font, SolidBrush fontColor, StringFormat sf)
        {
            SizeF sz = g.MeasureString(caption, font);

            RectangleF rcType = rc;
            rcType.X += 24;
            rcType.Y = yy;
            rcType.Width = sz.Width + 8;
            rcType.Height = 16;

            RectangleF rcData = rcType;
            rcData.X = rcType.Right;
            rcData.Width = m_bounds.Width - rcType.Width - 48;

            g.DrawString(caption, captionFont, fontColor, rcType, sf);
            g.DrawString(data, font, fontColor, rcData, sf);
        }

    }
}
