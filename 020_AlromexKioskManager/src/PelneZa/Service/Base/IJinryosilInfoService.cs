/*
 * Declares merging one JinryosilInfo record, which returns an int, and enumerating JinryosilInfo
 * records.
 */
using System.Collections.Generic;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IJinryosilInfoService
    {
        int MergeJinryosilInfoService(JinryosilInfo pCInfo);

        IEnumerable<JinryosilInfo> GetJinryosilInfo();
    }
}
