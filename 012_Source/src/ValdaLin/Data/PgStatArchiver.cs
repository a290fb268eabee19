/*
 * Two timestamps named after pg_stat_archiver's archived and failed columns.
 */
using System;

namespace ValdaLin.Data
{
    public class PgStatArchiverData
    {
        public DateTime last_archived_time;
        public DateTime last_failed_time;
    }
}
