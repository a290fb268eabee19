/*
 * Downloads a short list of posts for one board category from a web feed and keeps it in memory.
 * Load checks connectivity and skips repeat requests for two hours unless bReload is set. It then
 * takes the JSON text from CallWeb and rebuilds Board and HasNew from the result.Items array.
 * CallWeb builds the request from the FeedServer app setting or a built-in default, the numeric
 * value of type and the data model's HosNumber, and returns an empty string on any failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using ValdaLin.Data;
using System.Net;
using System.IO;

namespace ValdaLin
{
    public class AlromexBoardModel
    {
		public string URL { get; set; }

		/// <summary>
		/// The numeric values, not the names, are what CallWeb sends as the idx query parameter.
		/// </summary>
		public enum BoardType
		{
			Notice = 2,
			ProductNews = 3,
			MedicalNews = 4,
			PolicyNews = 5,
			FAQ = 7,
			SiteFAQ = 8,
			Try = 10,
			Upgrade = 11,
			Patch = 12,
			Manual = 13,
			Software = 14,
			Etc = 15,
			Doc = 16,
		}

		public BoardType type { get; set; }

		public bool HasNew { get; set; }

		private bool m_tryConnect;
		private DateTime m_connectTime;

		public AlromexBoardModel()
		{
			type = BoardType.Notice;
		}

		public bool Load(ExpressData dataModel, bool bReload = false)
		{
			if (!UBHealthChecker.IsInternetConnect)
			{
				return false;
			}

			// m_tryConnect becomes true only after a non-empty response, so the two-hour wait
			// starts only once a fetch has got data.
			if (m_tryConnect && !bReload)
			{
				TimeSpan diff = new TimeSpan();
				diff = DateTime.Now - m_connectTime;
				if (diff.TotalHours < 2) // 최근에 다시 요청할 필요 없음
				{
					return false;
				}

			}

			string result =CallWeb(dataModel);
			if (string.IsNullOrEmpty(result))
			{
				return false;
			}

			// The timestamp and the list change only after a non-empty reply, so a failed request
			// keeps the previous list and the previous wait window.
			m_connectTime = DateTime.Now;

			m_boardList.Clear();
			HasNew = false;

			bool success = true;
			m_tryConnect = true;
			try
			{
				// If parsing fails partway, the list keeps the items added so far and Load returns
				// false, while the wait window still applies.
				foreach (var item in JObject.Parse(result)["result"]["Items"].Children().ToList())
				{
					AlromexBoardData model = item.ToObject<AlromexBoardData>();
					if (model.bNew)
					{
						HasNew = true;

					}
					m_boardList.Add(model);
				}

			}
			catch
			{
				success = false;

			}


			return success;
		}

		protected List<AlromexBoardData> m_boardList = new List<AlromexBoardData>();

		public List<AlromexBoardData> Board { get { return m_boardList; } }

		protected string CallWeb(ExpressData modelData)
		{
			string result = string.Empty;

			if (!UBHealthChecker.IsInternetConnect)
			{
				return result;
			}

			// Page 1 with six items is fixed; for example type Notice sends idx=2.
			string url = string.Format((System.Configuration.ConfigurationManager.AppSettings["FeedServer"] ?? "https://www.board.example") + "/CustomerCenter/CCBoardList?Page=1&PageSize=6&idx={0}&YoyangNum={1}",
				(int)type, modelData.HosNumber);

			try
			{
				WebClient webClient = new WebClient();
				using (Stream stream = webClient.OpenRead(url))
				using (StreamReader reader = new StreamReader(stream))
				{
					result = reader.ReadToEnd();
					reader.Close();
					stream.Close();
				}
			}
			catch
			{
			}

			return result;

		}

	}

}
