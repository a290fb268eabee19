using System;
using Kiosk_Launcher.Helper;
using Xunit;

namespace Kiosk_Launcher.Tests
{
    public class DownloadListHelperTests
    {
        [Fact]
        public void OldestToolIsChosenByNumericVersion_EmptyListHasNoTool()
        {
            var tool = DownloadListHelper.GetOldestTool(@"1.0.0.10=C:\LS4\13\1.0.0.10\YsrServerUpdater.exe/1.0.0.9=C:\LS4\13\1.0.0.9\YsrServerUpdater.exe/1.0.1.0=C:\t100.exe");
            Assert.Equal(new Version(1, 0, 0, 9), tool.Item1);
            Assert.Equal(@"C:\LS4\13\1.0.0.9\YsrServerUpdater.exe", tool.Item2);

            // An empty list gives null, not an empty tuple.
            Assert.Null(DownloadListHelper.GetOldestTool(""));
        }
    }
}
