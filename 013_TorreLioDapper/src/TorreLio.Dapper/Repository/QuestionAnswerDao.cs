/*
 * Records kiosk question answers in Kiosk_Admin_QuestionAnswer and queries them by WNO, CNO and
 * answer date. Insert serializes the Answers collection to JSON and stamps JSDATE and JSTIME from
 * the database clock, with SQL chosen per ConnectionStringFactory.DbProviderType. GetJSDATEs lists
 * recent date and WNO pairs, and GetQuestionAnswers fetches the rows for one date.
 */
using Dapper;
using Newtonsoft.Json;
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
	public class QuestionAnswerDao : IQuestionAnswerDao
	{
		private const string _tableName = "Kiosk_Admin_QuestionAnswer";

		public int Insert(QuestionAnswer entity)
		{
			// On SQL Server, JSDATE takes GETDATE() in style 112 (yyyymmdd) and JSTIME takes it in
			// style 108 (hh:mm:ss); on PostgreSQL, both columns get now(). The comma after each
			// value comes from the chosen string, so both branches must keep it.
			return QueryFactory.Execute($@"
INSERT INTO Kiosk_Admin_QuestionAnswer
(
	WNO,
	CNO,
	QuestionPKID,
	Question,
	QuestionIndex,
	ParentQuestionIndex,
	Answer,
    JSDATE,
    JSTIME,
	SYMPTOM
)
VALUES
(
	{entity.WNO},
	{GlobalUtil.QuotedString(entity.CNO)},
	{GlobalUtil.QuotedString(entity.QuestionPKID)},
	{GlobalUtil.QuotedString(entity.Question)},
	{GlobalUtil.QuotedString(entity.QuestionIndex)},
	{GlobalUtil.QuotedString(entity.ParentQuestionIndex)},
	{GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Answers))},
	{(ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre ? $"now()," : "CONVERT(VARCHAR(8), GETDATE(), 112),")}
	{(ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre ? $"now()," : "CONVERT(VARCHAR(20),GETDATE(), 108),")}
	{GlobalUtil.QuotedString(entity.Symptom)}
); ");
		}

		public List<QuestionDate> GetJSDATEs(string WNO, string CNO)
		{
			// This always-true seed lets each optional filter be appended with AND; an empty WNO
			// or CNO skips that filter.
			var where = "WHERE 1 + 1 = 2\n";
			// The WNO filter is a strict less-than, so the row with the given WNO itself is
			// excluded.
			if (WNO != "")
			{
				where += $" AND WNO < {GlobalUtil.QuotedString(WNO)}\n";
			}

			if (CNO != "")
			{
				where += $" AND CNO = {GlobalUtil.QuotedString(CNO)}\n";
			}

			// Collapses the rows to one per JSDATE and WNO pair and keeps the 30 newest, newest
			// first. The PostgreSQL form applies the same cap with LIMIT instead of TOP.
			var query = $@"
WITH DATES AS
(
    SELECT JSDATE, WNO
      FROM Kiosk_Admin_QuestionAnswer
     {where}
     GROUP BY JSDATE, WNO
)

SELECT TOP 30 *
  FROM DATES
 ORDER BY JSDATE DESC, WNO DESC
";
			if (ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre)
			{
				query = $@"
WITH DATES AS
(
    SELECT JSDATE, WNO
      FROM Kiosk_Admin_QuestionAnswer
     {where}
     GROUP BY JSDATE, WNO
)

SELECT *
  FROM DATES
 ORDER BY JSDATE DESC, WNO DESC
LIMIT 30
";
			}
			return QueryFactory.Get<QuestionDate>(query).ToList();
		}
		public List<QuestionAnswer> GetQuestionAnswers(string WNO, string CNO, string JSDATE)
		{
            var where = $"WHERE JSDATE = {GlobalUtil.QuotedString(JSDATE)}\n";
			if (WNO != "")
            {
				where += $" AND WNO = {GlobalUtil.QuotedString(WNO)}\n";
            }

			if (CNO != "")
			{
				where += $" AND CNO = {GlobalUtil.QuotedString(CNO)}\n";
			}

			// Answer is selected a second time under the alias Answers_JSON, so Dapper can fill a
			// QuestionAnswer member of that name from the raw JSON text.
			return QueryFactory.Get<QuestionAnswer>($@"
SELECT 
	WNO,
	CNO,
	QuestionPKID,
	Question,
	QuestionIndex,
	ParentQuestionIndex,
	Answer,
    JSDATE,
    JSTIME,
	Answer as Answers_JSON,
	Symptom
  FROM Kiosk_Admin_QuestionAnswer
  {where}
  ORDER BY WNO DESC").ToList();
		}
	}
}
