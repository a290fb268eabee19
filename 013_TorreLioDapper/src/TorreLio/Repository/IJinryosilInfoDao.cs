/*
 * JinryosilInfo access: merge one record or enumerate all of them.
 */
using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IJinryosilInfoDao : IDao
    {
        int Merge(JinryosilInfo entity);
        IEnumerable<JinryosilInfo> GetJinryosilInfos();
    }
}
