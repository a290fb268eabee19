/*
 * Loads one month of schedule rows from the CLINICSCHEDULE table through Dapper, sorts them into
 * per-day lists, and writes inserts, updates and deletes back to the same table. The constructor
 * or SetDate fixes the month range, and Load reads with that range. Load gives each row a display
 * user name and group label from the model's lookup lists, swaps reversed dates and normalises
 * times with ParseTime. The database methods return silently when no connection is available.
 */
using Dapper;
using System;
using System.Collections.Generic;
using System.Linq;
using ValdaLin.Data;
using TorreLio.Model;

namespace ValdaLin
{
	public class AlromexScheduleModel
	{
		public ExpressModel model { get; set; }

		protected DateTime m_startDate;
		protected DateTime m_endDate;
		protected int m_month;
		protected List<ScheduleData> m_scheduleList = new List<ScheduleData>();
		public List<ScheduleData> List { get { return m_scheduleList; } }
		/// <summary>
		/// One list per day of the month, indexed by day minus one, so 31 slots cover the longest
		/// month; entries stay null until the first Load.
		/// </summary>
		protected List<ScheduleData>[] m_days = new List<ScheduleData>[31];

		/// <summary>
		/// Takes the first of the current month, adds a month and subtracts a day, which yields the
		/// month's last day, such as day 30 for a 30-day month.
		/// </summary>
		public AlromexScheduleModel()
		{
			m_month = DateTime.Today.Month;
			m_startDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			m_endDate = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			m_endDate = m_endDate.AddMonths(1);
			m_endDate = m_endDate.AddDays(-1);
		}

		/// <summary>
		/// The yyyyMMdd text is used as query bounds, and being fixed-width it compares as text in
		/// the same order as the dates.
		/// </summary>
		public string StartDate { get { return m_startDate.ToString("yyyyMMdd"); } }
		public string EndDate { get { return m_endDate.ToString("yyyyMMdd"); } }

		/// <summary>
		/// Uses the same last-day computation as the constructor, but the loaded data only changes
		/// at the next Load.
		/// </summary>
		public void SetDate(int year, int month)
		{
			m_month = month;
			m_startDate = new DateTime(year, month, 1);
			m_endDate = new DateTime(year, month, 1);
			m_endDate = m_endDate.AddMonths(1);
			m_endDate = m_endDate.AddDays(-1);
		}

		public void Load()
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			// Buckets are created lazily and cleared in place, so lists handed out earlier by
			// GetScheduleFromDay are emptied too.
			for (int i = 0; i < m_days.Count(); ++i)
			{
				if (m_days[i] == null)
				{
					m_days[i] = new List<ScheduleData>();
				}
				m_days[i].Clear();
			}

			string query = "";

			// Rows match if they start in range, end in range, or span the whole range; users
			// whose admin flag is not "1" also only see their own group or group 0.
			if (model.Data.User.pinfoadmin == "1")
			{
				query = string.Format("SELECT * FROM CLINICSCHEDULE WHERE ((STARTDATE >= '{0}' AND STARTDATE <= '{1}') OR (ENDDATE >= '{0}' AND ENDDATE <= '{1}') OR (STARTDATE <= '{0}' AND ENDDATE >= '{1}')) ORDER BY STARTDATE,STARTTIME", StartDate, EndDate);

			}
			else
			{
				query = string.Format("SELECT * FROM CLINICSCHEDULE WHERE ((STARTDATE >= '{0}' AND STARTDATE <= '{1}') OR (ENDDATE >= '{0}' AND ENDDATE <= '{1}') OR (STARTDATE <= '{0}' AND ENDDATE >= '{1}')) AND (GROUPID = {2} OR GROUPID = 0) ORDER BY STARTDATE,STARTTIME", StartDate, EndDate, model.Data.GroupID);

			}


			var result = conn.Query<ScheduleData>(query);
			m_scheduleList = result.AsList();
			foreach (var item in m_scheduleList)
			{
				item.user = item.userID;
				// User ids are matched case-insensitively by upper-casing both sides; without a
				// match the raw id stays as the display name.
				UserInfoData defaultData = model.Data.UserInfoes.FirstOrDefault(x => x.userid.ToUpper().CompareTo(item.userID.ToUpper()) == 0);
				if (defaultData != null)
				{
					item.user = defaultData.uname;
				}

				// Group 0 gets a fixed label, and other ids get the looked-up name or null if none
				// is found.
				if (item.groupId == 0)
				{
					item.target = "전체";
				}
				else
				{
					item.target = model.Data.GroupInfoes.FirstOrDefault(x => x.groupID == item.groupId)?.groupName;
				}

				if (item.endDate.CompareTo(item.startDate) < 0)
				{
					string swapTemp = item.startDate;
					item.startDate = item.endDate;
					item.endDate = swapTemp;
				}

				item.startTime = ParseTime(item.startTime);
				item.endTime = ParseTime(item.endTime);

				// Single-day items are placed only when their month matches the loaded month.
				if (item.startDate == item.endDate) // 기간이 같음
				{
					DateTime setter = GetDate(item.startDate);
					if (setter.Month == m_month)
					{
						m_days[setter.Day - 1].Add(item);
					}
				}
				else
				{
					// Walks day by day from start to end, adding the item to each day inside the
					// loaded month and year; an item running from the last two days of the
					// previous month to day 3 lands in buckets 0, 1 and 2.
					DateTime loop = GetDate(item.startDate);

					while (true)
					{
						if ((loop.Day - 1) >= m_days.Length)
						{
							break;
						}
						if (loop.Month == m_month && loop.Year == m_startDate.Year)
						{
							m_days[loop.Day - 1].Add(item);
						}
						if (loop == GetDate(item.endDate))
						{
							break;
						}
						loop = loop.AddDays(1);
					}
				}
			}
		}

		/// <summary>
		/// Expects yyyyMMdd text and throws on shorter or non-numeric input.
		/// </summary>
		protected DateTime GetDate(string v)
		{
			return new DateTime(Convert.ToInt32(v.Substring(0, 4)), Convert.ToInt32(v.Substring(4, 2)), Convert.ToInt32(v.Substring(6, 2)));
		}

		/// <summary>
		/// Day is 1-based; the result is null before the first Load.
		/// </summary>
		public List<ScheduleData> GetScheduleFromDay(int day)
		{
			return m_days[day - 1];
		}

		/// <summary>
		/// Pads the hour to two digits, drops the colon and right-pads to four digits: "9:5"
		/// becomes "095", then "0950". Text without a colon is returned unchanged.
		/// </summary>
		protected string ParseTime(string v)
		{
			int findPos = v.IndexOf(":");
			if (findPos == -1)
			{
				return v;
			}

			switch (findPos)
			{
				case 0:
					v = "00" + v; break;
				case 1:
					v = "0" + v; break;
			}

			v = v.Replace(":", "");

			if (v.Length < 4)
			{
				v += "0000";
				v = v.Substring(0, 4);

			}
			return v;
		}

		/// <summary>
		/// Times are normalised like loaded rows, RECDATE is set to today, and a non-numeric sid
		/// throws when converted.
		/// </summary>
		public void UpdateData(string sid, string title,
			string startDate, string startTime,
			string endDate, string endTime,
			int groupID, int disColor, string content, string userID)
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			startTime = ParseTime(startTime);
			endTime = ParseTime(endTime);

			string update = "UPDATE CLINICSCHEDULE SET TITLE=@title,STARTDATE=@startDate,STARTTIME=@startTime,ENDDATE=@endDate,ENDTIME=@endTime,"
					+ "DISCOLOR=@disColor,CONTENT=@content,GROUPID=@groupID,RECDATE=@recDate,USERID=@userID WHERE SID=@sid";

			var updateResult = conn.Execute(update, new
			{
				title = title,
				startDate = startDate,
				startTime = startTime,
				endDate = endDate,
				endTime = endTime,
				disColor = disColor,
				content = content,
				groupID = groupID,
				recDate = DateTime.Today.ToString("yyyyMMdd"),
				userID = userID,
				sid = Convert.ToInt32(sid)
			});
		}

		/// <summary>
		/// SID is not supplied; the other columns are filled as in UpdateData.
		/// </summary>
		public void InsertNewData(string title,
			string startDate, string startTime,
			string endDate, string endTime,
			int groupID, int disColor, string content, string userID)
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			startTime = ParseTime(startTime);
			endTime = ParseTime(endTime);

			string insert = @"INSERT INTO CLINICSCHEDULE (TITLE,STARTDATE,STARTTIME,ENDDATE,ENDTIME,"
				+ "DISCOLOR,CONTENT,GROUPID,RECDATE,USERID) VALUES "
				+ "(@title,@startDate,@startTime,@endDate,@endTime,@disColor,@content,@groupID,@recDate,@userID);";

			var insertResult = conn.Execute(insert, new
			{
				title = title,
				startDate = startDate,
				startTime = startTime,
				endDate = endDate,
				endTime = endTime,
				disColor = disColor,
				content = content,
				groupID = groupID,
				recDate = DateTime.Today.ToString("yyyyMMdd"),
				userID = userID
			});
		}

		/// <summary>
		/// Deletes by the numeric sid, so non-numeric input throws before any query runs.
		/// </summary>
		public void DeleteData(string sid)
		{
			var conn = UBYsrDataConnection.YsrDBConnection;
			if (conn == null)
			{
				return;
			}

			string query = "DELETE FROM CLINICSCHEDULE WHERE SID=@sid";
			var result = conn.Execute(query, new { sid = Convert.ToInt32(sid) });

		}
	}
}
