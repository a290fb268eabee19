/*
 * Question bundles access: merge, delete, lookup by pkid, and list all. Merge and Delete return an
 * int.
 */
using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IQuestionBundleDao : IDao
    {
        int Merge(QuestionBundle entity);
        int Delete(QuestionBundle entity);
        QuestionBundle GetQuestion(string pkid);
        List<QuestionBundle> GetQuestionBundles();
    }
}
