/*
 * Converts byte counts to readable sizes, turns a file's associated shell icon into a bitmap and
 * reports the running assembly's file version; the static members share no state.
 */
using System.Drawing;
using System.Reflection;
using System.Diagnostics;

namespace ValdaLin
{
    public class UBFile
    {
        /// <summary>
        /// 파일사이즈 문자열 변경
        /// </summary>
        /// <param name="sizeStr"></param>
        /// <returns>파일 사이즈 문자열을 변경한다.</returns>
        public static string GetSize(double sizeStr)
        {
            try
            {
                // Each step divides by 1024 and stops once the next division would truncate to
                // zero, e.g. 1536 gives 1.5, and 1.5/1024 truncates to 0, so the result is "1.50
                // KB"; values of 1024 PB or more stay in PB.
                var tempStr = sizeStr;
                if ((int)(tempStr / 1024) == 0)
                {
                    return string.Format("{0:0.00} B", tempStr);
                }

                tempStr = tempStr / 1024;
                if ((int)(tempStr / 1024) == 0)
                {
                    return string.Format("{0:0.00} KB", tempStr);
                }

                tempStr = tempStr / 1024;
                if ((int)(tempStr / 1024) == 0)
                {
                    return string.Format("{0:0.00} MB", tempStr);
                }

                tempStr = tempStr / 1024;
                if ((int)(tempStr / 1024) == 0)
                {
                    return string.Format("{0:0.00} GB", tempStr);
                }

                tempStr = tempStr / 1024;
                if ((int)(tempStr / 1024) == 0)
                {
                    return string.Format("{0:0.00} TB", tempStr);
                }

                tempStr = tempStr / 1024;
                return string.Format("{0:0.00} PB", tempStr);
            }
            catch
            {
                return "";
            }
        }

        public static Bitmap GetFileIcon(string file)
        {
            // Icon.ExtractAssociatedIcon throws for a file that doesn't exist.
            return Icon.ExtractAssociatedIcon(file).ToBitmap();
        }

        public static string ValdaLinVersion
        {
            // FileVersion is read from the version resource of the assembly file on disk.
            get { return FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion; }
        }
    }
}
