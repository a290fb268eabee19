/*
 * Saves and lists settings keyed by PCID. Merge upserts one Kiosk_Admin_JinryosilInfo row, and
 * GetJinryosilInfos reads PCINFO rows left-joined to those settings. The day schedules, Categorys
 * and QuestionnaireKeys are stored as JSON text produced by Newtonsoft's JsonConvert. Booleans go
 * in as 1 or 0, and all other values go in as GlobalUtil.QuotedString output. Both methods read
 * ConnectionStringFactory.DbProviderType to shape their SQL: Merge swaps its MERGE statement for a
 * PostgreSQL CTE upsert, and the read asks GlobalUtil.QueryFunctionEdit which function name to
 * use.
 */
using System.Collections.Generic;
using System.Data.Common;

using AlromexKiosk_Manager_Common.Util;
using TorreLio.Repository;
using TorreLio.Model;
using TorreLio.DataBase;
using TorreLio.Repository.Base;
using TorreLio.Dapper.Factory;
using AlromexKiosk_Manager_Common.CommonType;
using Newtonsoft.Json;

namespace TorreLio.Dapper.Repository
{
    /// <summary>
    /// Holds no instance state beyond the table-name constant, so every call builds its SQL from
    /// scratch.
    /// </summary>
    public class JinryosilInfoDao : IJinryosilInfoDao
    {
        #region 기본
        /// <summary>
        /// 테이블명
        /// </summary>
        private const string _tableName = "Kiosk_Admin_JinryosilInfo";

        #region Merge
        /// <summary>
        /// Merge a single entity back in to the database.
        /// </summary>
        public int Merge(JinryosilInfo entity)
        {
            // Placeholder layout is {0} table, {1} match key, {2}–{19} update values and {20}–{38}
            // insert values. Unlike the questionnaire upsert, PCID is part of the insert column
            // list, so a new row takes the caller's key. Adding a column means extending both SQL
            // branches and both argument lists in exactly the same order. The nineteen insert
            // arguments must line up with the nineteen insert columns.
            string mergeQuery = string.Format(
 @"
MERGE INTO {0} AS a
USING (SELECT {1} AS PCID) AS b
   ON (a.PCID = b.PCID)
 WHEN MATCHED THEN
   UPDATE SET 
    a.IsUse              = {2},
    a.JinryosilName      = {3},
    a.Monday             = {4},
    a.Tuesday            = {5},
    a.Wednesday          = {6},
    a.Thursday           = {7},
    a.Friday             = {8},
    a.Saturday           = {9},
    a.Sunday             = {10},
    a.Subject            = {11},
    a.IsCategoryUse      = {12},
    a.Categorys          = {13},
    a.QuestionnaireKeys  = {14},
    a.IsNoticeUse        = {15},
    a.NoticeContent      = {16},
    a.IsPauseUse         = {17},
    a.PauseDay           = {18},
    a.PauseReason        = {19}
 WHEN NOT MATCHED THEN
   INSERT 
(
    PCID,
    IsUse,      
    JinryosilName,
    Monday,
    Tuesday,
    Wednesday,
    Thursday,
    Friday,
    Saturday,
    Sunday,
    Subject,
    IsCategoryUse,
    Categorys,
    QuestionnaireKeys,
    IsNoticeUse,
    NoticeContent,
    IsPauseUse,
    PauseDay,
    PauseReason       
) 
VALUES
(
    {20},
    {21},
    {22},
    {23},
    {24},
    {25},
    {26},
    {27},
    {28},
    {29},
    {30},
    {31},
    {32},
    {33},
    {34},
    {35},
    {36},
    {37},
    {38}
);", _tableName, GlobalUtil.QuotedString(entity.PCID)

, entity.IsUse ? 1 : 0
, GlobalUtil.QuotedString(entity.JinryosilName)
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Monday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Tuesday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Wednesday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Thursday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Friday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Saturday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Sunday))
, GlobalUtil.QuotedString(entity.Subject)
, entity.IsCategoryUse ? 1 : 0
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Categorys))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.QuestionnaireKeys))
, entity.IsNoticeUse ? 1 : 0
, GlobalUtil.QuotedString(entity.NoticeContent)
, entity.IsPauseUse ? 1 : 0
, GlobalUtil.QuotedString(entity.PauseDay)
, GlobalUtil.QuotedString(entity.PauseReason)

, GlobalUtil.QuotedString(entity.PCID)
, entity.IsUse ? 1 : 0
, GlobalUtil.QuotedString(entity.JinryosilName)
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Monday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Tuesday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Wednesday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Thursday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Friday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Saturday))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Sunday))
, GlobalUtil.QuotedString(entity.Subject)
, entity.IsCategoryUse ? 1 : 0
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Categorys))
, GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.QuestionnaireKeys))
, entity.IsNoticeUse ? 1 : 0
, GlobalUtil.QuotedString(entity.NoticeContent)
, entity.IsPauseUse ? 1 : 0
, GlobalUtil.QuotedString(entity.PauseDay)
, GlobalUtil.QuotedString(entity.PauseReason));

            // For Npgsql the MERGE text built above is discarded and replaced. The PostgreSQL
            // template numbers its placeholders differently, so arguments cannot be copied between
            // the two lists unchanged.
            if (TorreLio.DataBase.ConnectionStringFactory.DbProviderType == DbProviderTypes.Npgsql)
            {
                // The UPSERT CTE updates the row whose PCID equals {19} and returns it. The INSERT
                // into {20} selects its values only when that CTE returned no row, so an existing
                // PCID is updated and a new one is inserted. Layout is {0} table, {1}–{18} update
                // values, {19} key, {20} table and {21}–{39} insert values. Unlike the
                // questionnaire version, no trailing SELECT is appended.
                mergeQuery = string.Format(
@"
WITH UPSERT AS (
UPDATE {0}
SET 
    IsUse              = {1},
    JinryosilName      = {2},
    Monday             = {3},
    Tuesday            = {4},
    Wednesday          = {5},
    Thursday           = {6},
    Friday             = {7},
    Saturday           = {8},
    Sunday             = {9},
    Subject            = {10},
    IsCategoryUse      = {11},
    Categorys          = {12},
    QuestionnaireKeys  = {13},
    IsNoticeUse        = {14},
    NoticeContent      = {15},
    IsPauseUse         = {16},
    PauseDay           = {17},
    PauseReason        = {18}
  WHERE PCID =  {19}
RETURNING *
)

INSERT INTO {20}
(
    PCID,
    IsUse,      
    JinryosilName,
    Monday,
    Tuesday,
    Wednesday,
    Thursday,
    Friday,
    Saturday,
    Sunday,
    Subject,
    IsCategoryUse,
    Categorys,
    QuestionnaireKeys,
    IsNoticeUse,
    NoticeContent,
    IsPauseUse,
    PauseDay,
    PauseReason 
)
SELECT
    {21},
    {22},
    {23},
    {24},
    {25},
    {26},
    {27},
    {28},
    {29},
    {30},
    {31},
    {32},
    {33},
    {34},
    {35},
    {36},
    {37},
    {38},
    {39}

WHERE NOT EXISTS(SELECT * FROM UPSERT);",
 _tableName, entity.IsUse ? 1 : 0
 , GlobalUtil.QuotedString(entity.JinryosilName)
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Monday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Tuesday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Wednesday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Thursday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Friday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Saturday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Sunday))
 , GlobalUtil.QuotedString(entity.Subject)
 , entity.IsCategoryUse ? 1 : 0
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Categorys))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.QuestionnaireKeys))
 , entity.IsNoticeUse ? 1 : 0
 , GlobalUtil.QuotedString(entity.NoticeContent)
 , entity.IsPauseUse ? 1 : 0
 , GlobalUtil.QuotedString(entity.PauseDay)
 , GlobalUtil.QuotedString(entity.PauseReason)
 , GlobalUtil.QuotedString(entity.PCID)

 , _tableName
 , GlobalUtil.QuotedString(entity.PCID)
 , entity.IsUse ? 1 : 0
 , GlobalUtil.QuotedString(entity.JinryosilName)
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Monday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Tuesday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Wednesday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Thursday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Friday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Saturday))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Sunday))
 , GlobalUtil.QuotedString(entity.Subject)
 , entity.IsCategoryUse ? 1 : 0
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Categorys))
 , GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.QuestionnaireKeys))
 , entity.IsNoticeUse ? 1 : 0
 , GlobalUtil.QuotedString(entity.NoticeContent)
 , entity.IsPauseUse ? 1 : 0
 , GlobalUtil.QuotedString(entity.PauseDay)
 , GlobalUtil.QuotedString(entity.PauseReason));
            }

            // Returns whatever QueryFactory.Execute reports for the statement, not a key.
            return QueryFactory.Execute(mergeQuery, null, null);
        }
        #endregion
        #endregion

        #region 진료실  정보
        /// <summary>
        /// 진료실  정보
        /// </summary>
        public IEnumerable<JinryosilInfo> GetJinryosilInfos()
        {
            // The provider is read once and reused for every QueryFunctionEdit call below, so all
            // wrapped columns use the same function name.
            var dbProviderType = TorreLio.DataBase.ConnectionStringFactory.DbProviderType;
            // Restricts rooms to the subjects listed by GlobalUtil.GetUseCategoryList, whose text
            // is placed verbatim inside IN(...). The list therefore must already be valid SQL
            // literal text.
            var defaultCategorys = "AND A.SUBJECT IN({0})";
            defaultCategorys = string.Format(defaultCategorys, GlobalUtil.GetUseCategoryList());

            // Starts from PCINFO rows with JINRYO and JUBSUSHOW equal to '1' and LEFT JOINs the
            // settings table, so rooms with no settings row still appear. Most b columns are
            // wrapped as F(column, second value), where F is the provider-specific name from
            // QueryFunctionEdit. For a room without settings, the second values give IsUse 1, the
            // PCID as JinryosilName and '' for each day. Subject falls back to the PCINFO subject,
            // with '18' replaced by '19'. The day, Categorys and QuestionnaireKeys columns are
            // aliased with a _Json suffix, so they bind to members of those names rather than to
            // Monday or Categorys. IsCategoryUse and QuestionnaireKeys are not wrapped. Ordering
            // uses the same expression as JinryosilName, so rooms without a name sort by PCID
            // among named ones.
            return QueryFactory.Get<JinryosilInfo>(
                    @"
SELECT A.PCID, 
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(B.IsUse, 1)			  IsUse, 
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(B.JinryosilName, A.PCID) JinryosilName,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Monday,    '')		  Monday_Json,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Tuesday,   '')		  Tuesday_Json,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Wednesday, '')		  Wednesday_Json,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Thursday,  '')		  Thursday_Json,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Friday,    '')		  Friday_Json,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Saturday,  '')		  Saturday_Json,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Sunday,    '')		  Sunday_Json,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Subject, 
CASE WHEN a.SUBJECT = '18' 
     THEN '19' 
ELSE a.SUBJECT 
end
) Subject,
b.IsCategoryUse,
" + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard)
                + @"(b.Categorys,    '') Categorys_JSON,
b.QuestionnaireKeys QuestionnaireKeys_JSON,
IsNoticeUse,
NoticeContent,
IsPauseUse,
PauseDay,
PauseReason
  FROM PCINFO a 
  LEFT JOIN Kiosk_Admin_JinryosilInfo b
    ON A.PCID = B.PCID
 WHERE A.JINRYO    = '1'
   AND A.JUBSUSHOW = '1' 
" + defaultCategorys + @"
 ORDER BY " + GlobalUtil.QueryFunctionEdit(dbProviderType, QueryFunctionTypes.Standard) + @"(B.JinryosilName, A.PCID)
", null, null, true);
        }
        #endregion
    }
}
