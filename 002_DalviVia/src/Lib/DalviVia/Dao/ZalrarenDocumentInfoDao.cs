using DalviVia.Dao.Model;
using CydeDex.Factory;
using DalviVia.Utils;
using System.Collections.Generic;

namespace DalviVia.Dao
{
    /// <summary>
    /// 따복따복 문서 정보 Dao입니다.
    /// </summary>
    public class ZalrarenDocumentInfoDao
    {
        /// <summary>
        /// 문서 발급 이력 ID를 이용해 따복따복 문서 정보 검색합니다.
        /// </summary>
        /// <param name="documentIssuanceHistoryId">문서 발급 이력 ID</param>
        /// <returns>따복따복 문서 정보 리스트</returns>
        public IEnumerable<ZalrarenDocumentInfo> Get(
            long documentIssuanceHistoryId)
        {
            var query = $@"
SELECT
    *
FROM
    ZalrarenDocumentInfo
WHERE
    DocumentIssuanceHistoryId = {documentIssuanceHistoryId}
;";

            return QueryFactory.Get<ZalrarenDocumentInfo>(query);
        }

        /// <summary>
        /// 삽입합니다.
        /// </summary>
        /// <param name="entity">ZalrarenDocumentInfo 엔터티</param>
        /// <returns>삽입 ID</returns>
        public long Insert(ZalrarenDocumentInfo entity)
        {
            var query = $@"
INSERT INTO ZalrarenDocumentInfo
(
    DocumentIssuanceHistoryId,
    ZalrarenDocumentId
)
VALUES
(
    {entity.DocumentIssuanceHistoryId},
    {CommonUtil.QuotedString(entity.ZalrarenDocumentId)}
)
;";

            return QueryFactory.ExecuteBigInt(query);
        }
    }
}
