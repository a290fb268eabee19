/*
 * Declares merge, delete, lookup by pkid and listing for QuestionBundle records; merge and delete
 * return an int.
 */
using System.Collections.Generic;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IQuestionBundleService
    {
        int MergeQuestionBundleService(QuestionBundle Question);

        int DeleteQuestionBundleService(QuestionBundle Question);

        QuestionBundle GetQuestionBundle(string pkid);

        List<QuestionBundle> GetQuestionBundles();

    }
}
