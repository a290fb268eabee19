/*
 * Stores and reads Kiosk_Admin_Questionnaire rows by building SQL text with values inlined through
 * GlobalUtil.QuotedString and running it through QueryFactory. Merge upserts one row keyed on
 * PKID, using a MERGE statement or, for Npgsql, a CTE update plus conditional insert. The other
 * methods delete one row, fetch one row, fetch all rows, or compute the next PKID.
 */
using System.Linq;
using AlromexKiosk_Manager_Common.Util;
using AlromexKiosk_Manager_Common.CommonType;
using TorreLio.Model;
using TorreLio.Repository;
using TorreLio.Dapper.Factory;

namespace TorreLio.Dapper.Repository
{
    public class QuestionnaireDao : IQuestionnaireDao
    {
        #region 기본 
        /// <summary>
        /// 테이블명
        /// </summary>
        private const string _tableName = "Kiosk_Admin_Questionnaire";

        /// <summary>
        /// Insert Or Update.
        /// </summary>
        public int Merge(Questionnaire entity)
        {
            // The field values appear twice because {2}–{7} fill the UPDATE branch and {8}–{13}
            // fill the INSERT branch. PKID is only the match key and is not in the insert column
            // list. The trailing SELECT {14} echoes the caller's PKID, so the result for PKID 12
            // is 12 whether the row was updated or inserted.
            string mergeQuery = string.Format(
                @"
MERGE INTO {0}
            AS a
USING(SELECT {1} AS PKID) AS b
   ON(a.PKID = b.PKID)
 WHEN MATCHED THEN
   UPDATE SET
    a.Title       = {2},
    a.MinAge      = {3},
    a.MaxAge      = {4},
    a.IsYesDetail = {5},
    a.IsNoDetail  = {6},
    a.IsCorona    = {7}
WHEN NOT MATCHED THEN
INSERT
(
    Title,
    MinAge,     
    MaxAge,     
    IsYesDetail,
    IsNoDetail, 
    IsCorona   
)
VALUES
(
    {8},
    {9},
    {10},
    {11},
    {12},
    {13}
); 

SELECT {14};
",
_tableName, GlobalUtil.QuotedString(entity.PKID)
, GlobalUtil.QuotedString(entity.Title)
, GlobalUtil.QuotedString(entity.MinAge)
, GlobalUtil.QuotedString(entity.MaxAge)
, entity.IsYesDetail ? 1 : 0
, entity.IsNoDetail ? 1 : 0
, entity.IsCorona ? 1 : 0

, GlobalUtil.QuotedString(entity.Title)
, GlobalUtil.QuotedString(entity.MinAge)
, GlobalUtil.QuotedString(entity.MaxAge)
, entity.IsYesDetail ? 1 : 0
, entity.IsNoDetail ? 1 : 0
, entity.IsCorona ? 1 : 0
, GlobalUtil.QuotedString(entity.PKID));

            // The MERGE text is always built first and is then replaced here when the provider is
            // Npgsql, so a column change must be made in both templates.
            if (TorreLio.DataBase.ConnectionStringFactory.DbProviderType == DbProviderTypes.Npgsql)
            {
                // The UPSERT CTE updates the row with this PKID and returns it. The INSERT runs
                // only when the CTE returned nothing. {0} and {8} both take the table name, {7}
                // takes the key and {15} takes the echoed PKID.
                mergeQuery = string.Format(@"
WITH UPSERT AS (
UPDATE {0}
SET 
    Title       = {1},
    MinAge      = {2},
    MaxAge      = {3},
    IsYesDetail = {4},
    IsNoDetail  = {5},
    IsCorona    = {6}
  WHERE PKID =  {7}
RETURNING *
)

INSERT INTO {8}
(
    Title,
    MinAge,     
    MaxAge,     
    IsYesDetail,
    IsNoDetail, 
    IsCorona   
)
SELECT
    {9},
    {10},
    {11},
    {12},
    {13},
    {14}

WHERE NOT EXISTS(SELECT * FROM UPSERT);

SELECT {15};
", _tableName
 , GlobalUtil.QuotedString(entity.Title)
 , GlobalUtil.QuotedString(entity.MinAge)
 , GlobalUtil.QuotedString(entity.MaxAge)
 , entity.IsYesDetail ? 1 : 0
 , entity.IsNoDetail ? 1 : 0
 , entity.IsCorona ? 1 : 0
 , GlobalUtil.QuotedString(entity.PKID)

 , _tableName
 , GlobalUtil.QuotedString(entity.Title)
 , GlobalUtil.QuotedString(entity.MinAge)
 , GlobalUtil.QuotedString(entity.MaxAge)
 , entity.IsYesDetail ? 1 : 0
 , entity.IsNoDetail ? 1 : 0
 , entity.IsCorona ? 1 : 0
 , GlobalUtil.QuotedString(entity.PKID));
            }

            // Converts the first column of the final SELECT to int, so a PKID that is not numeric
            // text makes Convert.ToInt32 throw.
            return System.Convert.ToInt32(QueryFactory.GetScalar(mergeQuery, null, null, true));
        }
        #endregion

        #region 테이블 1건 삭제
        
        /// <summary>
        /// 테이블 1건 삭제
        /// </summary>
        public int Delete(Questionnaire entity)
        {
            // Names the table literally rather than through _tableName, and returns whatever
            // QueryFactory.Execute reports.
            return QueryFactory.Execute(@"
DELETE 
  FROM Kiosk_Admin_Questionnaire
 WHERE PKID = " + AlromexKiosk_Manager_Common.Util.GlobalUtil.QuotedString(entity.PKID) + @"
;
", null, null);
        }
        #endregion

        #region 설문지항목 서식 정보를 가져온다.
        /// <summary>
        /// 설문지항목 서식 정보를 가져온다.
        /// </summary>
        public Questionnaire GetQuestionnaire(string pkid)
        {
            // SingleOrDefault yields null when no row matches and throws when more than one does.
            return QueryFactory.Get<Questionnaire>(
                @"
SELECT * FROM Kiosk_Admin_Questionnaire 
 WHERE PKID = " + GlobalUtil.QuotedString(pkid) + @"
;", null, null, true).SingleOrDefault();
        }
        #endregion

        #region 설문지 PKID 숫자 증가
        /// <summary>
        /// 설문지번호 숫자 증가
        /// </summary>
        public int GetMaxPKID()
        {
            // Gives one past the maximum rather than the first free gap: with PKIDs 3 and 7 it is
            // 8. On an empty table the SQL value is NULL.
            return QueryFactory.Get<int>(
                @"
SELECT max(pkid) +1 as pkid FROM Kiosk_Admin_Questionnaire;"
                , null, null, true).SingleOrDefault();
        }
        #endregion

        #region 설문지 목록을 가져온다.
        /// <summary>
        /// 설문지 목록을 가져온다.
        /// </summary>
        public System.Collections.Generic.List<Questionnaire> GetQuestionnaires()
        {
            return QueryFactory.Get<Questionnaire>(
                @"
SELECT * FROM Kiosk_Admin_Questionnaire 
;", null, null, true).ToList();
        }
        #endregion
    }
}
