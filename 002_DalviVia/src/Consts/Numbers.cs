/*
 * Integer constants for batching, a keep-alive timer period in milliseconds, query result codes
 * and one protocol command code, held as static readonly fields grouped by use.
 */
namespace DalviVia.Consts
{
    public static class Numbers
    {
        public static readonly int ClaimSplitCount = 100;
        public static readonly int AliveTimerInterval = 60 * 1000;    // 1Minute
        public static class Errors
        {
            public static readonly int TableLocked          = 50001;
            public static readonly int QueryError           = -1;
            public static readonly int IntendedQueryError   = 0;
        }

        public static class Commands
        {
            public static readonly short UsageInfomation = 0x0114;
        }
    }
}
