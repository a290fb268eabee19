using System;
using Kiosk_Launcher.Helper;
using Xunit;

namespace Kiosk_Launcher.Tests
{
    public class DownloadListHelperTests
    {
        [Fact]
        public void ListIsVersionEqualsPathJoinedBySlash_EmptyListHasNoTool()
        {
            var tool = DownloadListHelper.GetOldestTool(@"1.0.0.5=C:\LS4\13\1.0.0.5\YsrServerUpdater.exe");
            Assert.Equal(new Version(1, 0, 0, 5), tool.Item1);
            Assert.Equal(@"C:\LS4\13\1.0.0.5\YsrServerUpdater.exe", tool.Item2);

            Assert.Null(DownloadListHelper.GetOldestTool(""));
        }

        [Fact]
        public void OldestToolIsChosenByNumericVersion()
        {
            var tool = DownloadListHelper.GetOldestTool(@"1.0.0.10=C:\t10.exe/1.0.0.9=C:\t9.exe/1.0.1.0=C:\t100.exe");
            Assert.Equal(@"C:\t9.exe", tool.Item2);
        }
    }
}
