using System;
using System.Linq;
using static Kiosk_Launcher.Common.Const.Characters;

namespace Kiosk_Launcher.Helper
{
    public static class DownloadListHelper
    {
        /// <summary>
        /// LS4 실행할 툴 리스트("버전=경로" 를 '/' 로 이은 문자열)에서 제일 구버전 툴(버전, 경로)을 찾는다. 없으면 null
        /// </summary>
        public static Tuple<Version, string> GetOldestTool(string downloadListString) =>
            downloadListString.Split(new[] { Slash }, StringSplitOptions.RemoveEmptyEntries)
                .Select(item => item.Split(new[] { Equal }, 2))
                .Select(pair => Tuple.Create(new Version(pair[0].Trim()), pair[1].Trim()))
                .OrderBy(tool => tool.Item1)
                .FirstOrDefault();
    }
}
