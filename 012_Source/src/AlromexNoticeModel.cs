/*
 * Reads and edits rows of the NOTICE table through Dapper on the shared connection from
 * UBYsrDataConnection. Each method returns without doing anything when that connection is null.
 * Load fills List newest first and replaces group ids and user ids with display names taken from
 * model.Data, so model must be set before Load is called. InsertNewData makes the new row's ID
 * itself from the highest stored ID plus one.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaLin.Data;
using TorreLio.Model;

namespace ValdaLin
{
	public class AlromexNoticeModel
	{
		public ExpressModel model { get; set; }

		/// <summary>
		/// Holds the highest id found by the last Load, and GetLastID falls back to it when there
		/// is no connection.
		/// </summary>
		protected int lastID;
		protected List<AlromexNoticeData> m_noticeList = new List<AlromexNoticeData>();
		public List<AlromexNoticeData> List { get { return m_noticeList; } }

		public AlromexNoticeModel()
		{

		}

		public void Load()
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			string sql = "SELECT * FROM NOTICE ORDER BY RECDATE DESC,ID DESC";
			var result = conn.Query<AlromexNoticeData>(sql, buffered: true);
			m_noticeList = result.AsList();
			lastID = 0;
			foreach (var item in m_noticeList)
			{
				// Group 0 gets a fixed label for all users, and an unknown group id leaves target
				// null.
				if (item.groupid == 0)
				{
					item.target = "전체공지";
				}
				else
				{
					item.target = model.Data.GroupInfoes.FirstOrDefault(x => x.groupID == item.groupid)?.groupName;
				}

				item.user = item.userid;
				// User ids are matched without regard to case, and the raw user id is kept when no
				// user matches.
				UserInfoData defaultData = model.Data.UserInfoes.FirstOrDefault(x => x.userid.ToUpper().CompareTo(item.userid.ToUpper()) == 0);
				if (defaultData != null)
				{
					item.user = defaultData.uname;
				}
				lastID = Math.Max(lastID, item.id);
			}
		}

		public void UpdateData(int id, string title, string content, int discolor, string userid, int groupID)
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			// RECDATE is reset to today's date, so an edited notice sorts as new in Load.
			string update = "UPDATE NOTICE SET TITLE=@title,CONTENTS=@content,GROUPID=@groupID,DISCOLOR=@discolor,RECDATE=@recdate WHERE ID=@id";
			var result = conn.Execute(update, new
			{
				title = title,
				content = content,
				groupID = groupID,
				discolor = discolor,
				recdate = DateTime.Today.ToString("yyyy-MM-dd"),
				id = id
			});
		}

		protected int GetLastID()
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return lastID;
			}

			// SQL Server takes TOP 1 and PostgreSQL takes LIMIT 1, and an empty table yields 0.
			string lastid = "SELECT " + (UBYsrDataConnection.UsingPostgreSql ? string.Empty : "TOP 1") + " ID FROM NOTICE ORDER BY ID DESC " + (UBYsrDataConnection.UsingPostgreSql ? "LIMIT 1" : string.Empty);
			var temp = conn.Query<int>(lastid);
			List<int> temp2 = new List<int>();
			if (temp != null)
			{
				temp2 = temp.AsList();
			}

			if (temp2.Count == 0)
			{
				return 0;
			}
			return temp2[0];
		}

		public void InsertNewData(string title, string content, int discolor, string userid, int groupID, string password)
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			// For example, a highest stored ID of 41 gives the new row ID 42, and an empty table
			// gives 1.
			int lastid = GetLastID() + 1;


			string insert = @"INSERT INTO NOTICE (ID,TITLE,CONTENTS,RECDATE,GROUPID,DISCOLOR,USERID,PASSWORD) VALUES (@id,@title,@content,@recdate,@groupID,@discolor,@userid,@password);";

			var insertResult = conn.Execute(insert, new
			{
				id = lastid,
				title = title,
				content = content,
				recdate = DateTime.Today.ToString("yyyy-MM-dd"),
				groupID = groupID,
				discolor = discolor,
				userid = userid,
				password = password
			});
		}

		public void DeleteData(int id)
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			// id is an int, so the formatted SQL can only hold a number.
			string query = string.Format("DELETE FROM NOTICE WHERE id = {0}", id);
			var deleteWork = conn.Execute(query);
		}

	}
}
