/*
 * Delegates questionnaire merge, delete, listing, lookup by pkid and maximum-PKID queries to an
 * IQuestionnaireDao resolved from KernelFactory in the constructor. Each result is returned
 * without change.
 */
using System.Collections.Generic;
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;

namespace PelneZa.Service
{
    public class QuestionnaireService : IQuestionnaireService
    {
        private readonly IQuestionnaireDao _questionnaireDao;

        public QuestionnaireService()
        {
            _questionnaireDao = KernelFactory.GetInstance<IQuestionnaireDao>();
        }

        public int MergeQuestionnaireService(Questionnaire questionnaire)
        {
            return _questionnaireDao.Merge(questionnaire);
        }

        public int DeleteQuestionnaireService(Questionnaire questionnaire)
        {
            return _questionnaireDao.Delete(questionnaire);
        }

        public List<Questionnaire> GetQuestionnaires()
        {
            return _questionnaireDao.GetQuestionnaires();
        }

        public Questionnaire GetQuestionnaire(string pkid)
        {
            return _questionnaireDao.GetQuestionnaire(pkid);
        }

        /// <summary>
        /// Returns the DAO's maximum PKID as an int, while GetQuestionnaire takes the key as a
        /// string, so callers must convert between the two themselves.
        /// </summary>
        public int GetMaxPKID()
        {
            return _questionnaireDao.GetMaxPKID();
        }
    }
}
