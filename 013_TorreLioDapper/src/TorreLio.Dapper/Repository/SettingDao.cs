/*
 * Treats Kiosk_Admin_Setting as holding one settings record whose Device, Reception and Payment
 * sections are stored as JSON text. Merge serializes all three sections and writes them, with
 * separate SQL for SQL Server and PostgreSQL, and GetSetting reads them back under _JSON aliases.
 */
using Dapper;
using Newtonsoft.Json;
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
	public class SettingDao : ISettingDao
	{
		private const string _tableName = "Kiosk_Admin_Setting";

		public int Merge(Setting entity)
		{
            // The MERGE source is a one-row count of the table, and ON tests only that count. When
            // rows exist, the condition holds for each of them and all are updated; when the table
            // is empty, there is no target row to match, so the single insert runs.
            var query = $@"
MERGE INTO Kiosk_Admin_Setting AS a
USING (SELECT COUNT(*) cnt FROM Kiosk_Admin_Setting) AS b
   ON (b.cnt != 0)
 WHEN MATCHED THEN
   UPDATE SET 
        a.Device    = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Device))},
        a.Reception = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Reception))},
        a.Payment   = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Payment))}
 WHEN NOT MATCHED THEN
   INSERT 
(
	Device, 
	Reception, 
	Payment
) 
VALUES
(
		{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Device))},
		{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Reception))},
		{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Payment))}
);";

			if (ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre)
			{
                // This UPDATE has no WHERE, so it rewrites every existing row; the insert happens
                // only when the table was empty.
                query = $@"
WITH UPSERT AS (
UPDATE Kiosk_Admin_Setting
SET 
        Device    = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Device))},
        Reception = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Reception))},
        Payment   = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Payment))}
RETURNING *
)

INSERT INTO Kiosk_Admin_Setting
(
	Device, 
	Reception, 
	Payment
)
SELECT
		{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Device))},
		{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Reception))},
		{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Payment))}

WHERE NOT EXISTS(SELECT * FROM UPSERT);";
            }

			return QueryFactory.Execute(query);
		}

		public Setting GetSetting()
		{
			// SingleOrDefault returns null on an empty table and throws if more than one row
			// exists.
			return QueryFactory.Get<Setting>($@"
SELECT
    Device    as Device_JSON,
	Reception as Reception_JSON,
	Payment   as Payment_JSON
FROM
    Kiosk_Admin_Setting
;").SingleOrDefault();
		}
	}
}
