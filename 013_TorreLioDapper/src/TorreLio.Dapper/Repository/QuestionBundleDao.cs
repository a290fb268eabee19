/*
 * Persists question definitions in Kiosk_Admin_QuestionBundle, each identified by PKID,
 * QuestionType and QuestionIndex together, with parent linkage through ParentQuestionIndex and
 * ParentChoice. Merge upserts a question with an SQL Server MERGE or, on PostgreSQL, an
 * update-then-insert CTE. Selections is stored as JSON text and Multi as 1 or 0. Reads return
 * Selections under the alias Selections_JSON, while Delete matches on PKID alone and so removes
 * every row with that PKID, whatever its type or index.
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
	public class QuestionBundleDao : IQuestionBundleDao
	{
		private const string _tableName = "Kiosk_Admin_QuestionBundle";
		/// <summary>
		/// The match key spans three columns, so one PKID can hold many rows that differ in
		/// QuestionType or QuestionIndex. QuestionType is written as its integer enum value.
		/// Example: merging PKID 'A', type 1, index 2 a second time updates the first row, while
		/// the same call with index 3 inserts another row.
		/// </summary>
		public int Merge(QuestionBundle entity)
		{
			var query = $@"
MERGE INTO {_tableName}
            AS a
USING(SELECT 
{GlobalUtil.QuotedString(entity.PKID)} AS PKID,
{(int)entity.QuestionType}   AS QuestionType,
{entity.QuestionIndex}       AS QuestionIndex
) AS b
   ON(a.PKID          = b.PKID          AND
      a.QuestionType  = b.QuestionType  AND
      a.QuestionIndex = b.QuestionIndex
)
 WHEN MATCHED THEN
   UPDATE SET
	a.Question			  = {GlobalUtil.QuotedString(entity.Question)},
	a.Multi				  = {(entity.Multi ? 1 : 0)},
    a.Selections		  = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Selections))},
	a.ParentQuestionIndex = {entity.ParentQuestionIndex},
	a.ParentChoice		  = {GlobalUtil.QuotedString(entity.ParentChoice)}
WHEN NOT MATCHED THEN
INSERT
(
    PKID,
    QuestionType,     
    QuestionIndex,     
	Question,
    Multi, 
    Selections,
	ParentQuestionIndex,
	ParentChoice 
)
VALUES
(
    {GlobalUtil.QuotedString(entity.PKID)},
    {(int)entity.QuestionType},
    {entity.QuestionIndex},
	{GlobalUtil.QuotedString(entity.Question)},
    {(entity.Multi ? 1 : 0)},
    {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Selections))},
	{entity.ParentQuestionIndex},
	{GlobalUtil.QuotedString(entity.ParentChoice)}
); ";

			if (ConnectionStringFactory.DbProviderType == DbProviderTypes.Postgre)
            {
                // The UPDATE filters on the same three key columns as the MERGE ON clause.
                // RETURNING * feeds the INSERT's NOT EXISTS test, so the insert happens only when
                // no row with that key was updated.
                query = $@"
WITH UPSERT AS (
UPDATE {_tableName}
SET 
	Question		    = {GlobalUtil.QuotedString(entity.Question)},
	Multi			    = {(entity.Multi ? 1 : 0)},
    Selections		    = {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Selections))},
	ParentQuestionIndex = {entity.ParentQuestionIndex},
	ParentChoice		= {GlobalUtil.QuotedString(entity.ParentChoice)}
  WHERE PKID          =  {GlobalUtil.QuotedString(entity.PKID)}
    AND QuestionType  = {(int)entity.QuestionType}
    AND QuestionIndex = {entity.QuestionIndex}
RETURNING *
)

INSERT INTO {_tableName}
(
    PKID,
    QuestionType,     
    QuestionIndex,     
	Question,
    Multi, 
    Selections,
	ParentQuestionIndex,
	ParentChoice 
)
SELECT
    {GlobalUtil.QuotedString(entity.PKID)},
    {(int)entity.QuestionType},
    {entity.QuestionIndex},
	{GlobalUtil.QuotedString(entity.Question)},
    {(entity.Multi ? 1 : 0)},
    {GlobalUtil.QuotedString(JsonConvert.SerializeObject(entity.Selections))},
	{entity.ParentQuestionIndex},
	{GlobalUtil.QuotedString(entity.ParentChoice)}

WHERE NOT EXISTS(SELECT * FROM UPSERT);";
            }

            return QueryFactory.Execute(query);
        }

        public int Delete(QuestionBundle entity)
        {
            return QueryFactory.Execute($@"
DELETE 
  FROM Kiosk_Admin_QuestionBundle
 WHERE PKID = {GlobalUtil.QuotedString(entity.PKID)}
;
");
        }

        public QuestionBundle GetQuestion(string pkid)
        {
            // PKID alone is not unique here, so FirstOrDefault picks one of possibly several rows,
            // with no ORDER BY deciding which. The result is null when none exists.
            return QueryFactory.Get<QuestionBundle>($@"
SELECT 
    PKID,
    QuestionType,     
    QuestionIndex,     
	Question,
    Multi, 
    Selections as Selections_JSON,
	ParentQuestionIndex,
	ParentChoice  
FROM Kiosk_Admin_QuestionBundle 
 WHERE PKID = {GlobalUtil.QuotedString(pkid)}
;").FirstOrDefault();
        }

        public List<QuestionBundle> GetQuestionBundles()
        {
            return QueryFactory.Get<QuestionBundle>($@"
SELECT 
    PKID,
    QuestionType,     
    QuestionIndex,     
	Question,
    Multi, 
    Selections as Selections_JSON,
	ParentQuestionIndex,
	ParentChoice  
FROM Kiosk_Admin_QuestionBundle 
;").ToList();
        }
    }
}
