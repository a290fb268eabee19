/*
 * Forwards question bundle merge, delete, list and single lookups to an IQuestionBundleDao
 * resolved from KernelFactory in the constructor, returning each DAO result unchanged.
 */
using System.Collections.Generic;
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;

namespace PelneZa.Service
{
    public class QuestionBundleService : IQuestionBundleService
    {
        private readonly IQuestionBundleDao _QuestionBundleDao;

        public QuestionBundleService()
        {
            _QuestionBundleDao = KernelFactory.GetInstance<IQuestionBundleDao>();
        }

        public int MergeQuestionBundleService(QuestionBundle Question)
        {
            return _QuestionBundleDao.Merge(Question);
        }

        public int DeleteQuestionBundleService(QuestionBundle Question)
        {
            return _QuestionBundleDao.Delete(Question);
        }

        public List<QuestionBundle> GetQuestionBundles()
        {
            return _QuestionBundleDao.GetQuestionBundles();
        }

        /// <summary>
        /// Looks up one bundle by its pkid string through the DAO's GetQuestion method; whatever
        /// the DAO returns for an unknown key is passed back as is.
        /// </summary>
        public QuestionBundle GetQuestionBundle(string pkid)
        {
            return _QuestionBundleDao.GetQuestion(pkid);
        }
    }
}
