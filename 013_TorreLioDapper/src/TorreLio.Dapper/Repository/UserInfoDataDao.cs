using System.Collections.Generic;
using System.Linq;
using TorreLio.Dapper.Factory;
using TorreLio.Model;
using TorreLio.Repository;

namespace TorreLio.Dapper.Repository
{
	/// <summary>
	/// Reads the user list for the kiosk manager.
	/// </summary>
	public class UserInfoDataDao : IUserInfoDataDao
	{
		/// <summary>
		/// 의사랑 사용자 목록 (012 ExpressData 와 같은 조회)
		/// </summary>
		public List<UserInfoData> GetAll()
		{
			// Each scalar subquery must return at most one row per USERID, or the whole query
			// fails. A user with no GROUPUSER or ACCESSLEVEL row gets null for GROUPID or
			// PINFOADMIN.
			return QueryFactory.Get<UserInfoData>("SELECT A.USERID, PASSWORD,UNAME,YOYANGNUM,(SELECT GROUPID FROM GROUPUSER WHERE USERID = A.USERID) AS GROUPID,ACCESSDENY,PWDINVALID,PWDSETDATE,(SELECT PINFOADMIN FROM ACCESSLEVEL WHERE USERID = A.USERID) AS PINFOADMIN FROM USERINFO A ORDER BY UNAME;").ToList();
		}
	}
}
