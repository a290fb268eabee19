/*
 * Lists the numbered command IDs, one through nine, that this namespace's code can exchange.
 */
namespace ValdaLin.Control
{
    public enum UBCmd
    {
        IDClose = 1,
        IDMinimize = 2,
        IDLogout = 3,
        IDBannerRefresh = 4,
        IDRunLauncher = 5,
        IDRefreshLayout = 6,
        IDLoading = 7,
        IDLoaded = 8,
        IDLogin = 9
    }
}
