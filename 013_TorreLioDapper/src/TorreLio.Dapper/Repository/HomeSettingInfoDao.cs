/*
 * Stores one KioskID per DeviceID in Kiosk_Admin_HomeSettingInfo and reads it back. Merge builds
 * an SQL Server MERGE by default and swaps in a PostgreSQL update-then-insert statement when
 * ConnectionStringFactory.DbProviderType is Postgre. Every value is embedded in the SQL text
 * through GlobalUtil.QuotedString, and QueryFactory runs the result.
 */
using Dapper;
using System.Collections.Generic;
using System.Linq;
using AlromexKiosk_Manager_Common.CommonType;
using AlromexKiosk_Manager_Common.Util;
using TorreLio.Dapper.Factory;
using TorreLio.DataBase;
using TorreLio.Model;
using TorreLio.Repository;
using TorreLio.Repository.Base;

namespace TorreLio.Dapper.Repository
{
	public class HomeSettingInfoDao : IHomeSettingInfoDao
	{
		private const string _tableName = "Kiosk_Admin_HomeSettingInfo";
		/// <summary>
		/// Upsert keyed on DeviceID: a matching row gets its KioskID replaced, otherwise a new row
		/// is inserted, and whatever QueryFactory.Execute reports for the chosen statement is
		/// returned.
		/// </summary>
		public int Merge(HomeSettingInfo entity)
		{
			var query = $@"
MERGE INTO Kiosk_Admin_HomeSettingInfo AS a
USING (SELECT {GlobalUtil.QuotedString(entity.DeviceID)} AS DeviceID) AS b
   ON a.DeviceID = b.DeviceID
 WHEN MATCHED THEN
   UPDATE 
      SET a.KioskID = {GlobalUtil.QuotedString(entity.KioskID)}
 WHEN NOT MATCHED THEN
   INSERT 
(
    DeviceID,
    KioskID
) 
VALUES
(
    {GlobalUtil.QuotedString(entity.DeviceID)},
    {GlobalUtil.QuotedString(entity.KioskID)}
);";
			if (ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre)
            {
                // The UPDATE inside the UPSERT CTE returns the rows it changed, and the INSERT
                // runs only when that set is empty, so an existing DeviceID is updated rather than
                // duplicated.
                query = $@"
WITH UPSERT AS (
UPDATE Kiosk_Admin_HomeSettingInfo
  SET KioskID = {GlobalUtil.QuotedString(entity.KioskID)}
WHERE DeviceID = {GlobalUtil.QuotedString(entity.DeviceID)}
RETURNING *
)

INSERT INTO Kiosk_Admin_HomeSettingInfo
(
    DeviceID,
    KioskID
)
SELECT
    {GlobalUtil.QuotedString(entity.DeviceID)},
    {GlobalUtil.QuotedString(entity.KioskID)}

WHERE NOT EXISTS(SELECT * FROM UPSERT);";
            }

            return QueryFactory.Execute(query);
        }

        public HomeSettingInfo GetHomeSettingInfo(string DeviceID)
        {
            // SingleOrDefault yields null when the DeviceID has no row and throws if several rows
            // share it, so this read depends on Merge keeping one row per device.
            return QueryFactory.Get<HomeSettingInfo>($@"
SELECT
    DeviceID,
    KioskID
FROM
    Kiosk_Admin_HomeSettingInfo
WHERE DeviceID = {GlobalUtil.QuotedString(DeviceID)}
;").SingleOrDefault();
        }

        public List<HomeSettingInfo> GetHomeSettingInfos()
        {
            return QueryFactory.Get<HomeSettingInfo>($@"
SELECT
    DeviceID,
    KioskID
FROM
    Kiosk_Admin_HomeSettingInfo
;").ToList();
        }
    }
}
