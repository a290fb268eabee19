using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using AlromexKiosk_Manager_Common.Util;
using TorreLio.Dapper.Factory;
using TorreLio.Model;
using TorreLio.Repository;

namespace TorreLio.Dapper.Repository
{
	public class HomeSettingDao : IHomeSettingDao
	{
		private const string _tableName = "Kiosk_Admin_HomeSetting";

		private const string _columns = "KioskID, KioskName, IsReceptionUse, IsPaymentUse, IsNoticeUse, IsAccessabilityUse, Jinryosils AS Jinryosils_JSON, NoticeTitle, NoticeContent, NoticeTextSize";

		/// <summary>
		/// KioskID 의 설정을 지우고 다시 넣는다 (Sybase, PostgreSQL 공통)
		/// </summary>
		public int Merge(HomeSetting entity)
		{
			return QueryFactory.Execute($@"
DELETE FROM {_tableName} WHERE KioskID = {GlobalUtil.QuotedString(entity.KioskID)};

INSERT INTO {_tableName}
(
	KioskID, KioskName, IsReceptionUse, IsPaymentUse, IsNoticeUse, IsAccessabilityUse, Jinryosils, NoticeTitle, NoticeContent, NoticeTextSize
)
VALUES
(
	{GlobalUtil.QuotedString(entity.KioskID)},
	{GlobalUtil.QuotedString(entity.KioskName)},
	{(entity.IsReceptionUse ? 1 : 0)},
	{(entity.IsPaymentUse ? 1 : 0)},
	{(entity.IsNoticeUse ? 1 : 0)},
	{(entity.IsAccessabilityUse ? 1 : 0)},
	{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Jinryosils))},
	{GlobalUtil.QuotedString(entity.NoticeTitle)},
	{GlobalUtil.QuotedString(entity.NoticeContent)},
	{(int)entity.NoticeTextSize}
);");
		}

		public int Delete(HomeSetting entity)
		{
			return QueryFactory.Execute($"DELETE FROM {_tableName} WHERE KioskID = {GlobalUtil.QuotedString(entity.KioskID)};");
		}

		public HomeSetting GetHomeSetting(string kioskID)
		{
			return QueryFactory.Get<HomeSetting>($"SELECT {_columns} FROM {_tableName} WHERE KioskID = {GlobalUtil.QuotedString(kioskID)};").SingleOrDefault();
		}

		public List<HomeSetting> GetHomeSettings()
		{
			return QueryFactory.Get<HomeSetting>($"SELECT {_columns} FROM {_tableName};").ToList();
		}
	}
}
