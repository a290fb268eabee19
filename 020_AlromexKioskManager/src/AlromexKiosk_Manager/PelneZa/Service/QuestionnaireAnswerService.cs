/*
 * Stores and reads questionnaire answers through an IQuestionAnswerDao resolved from
 * KernelFactory. The class adds no logic and returns the DAO's results directly.
 */
using System.Collections.Generic;
using PelneZa.DI;
using PelneZa.Service.Base;
using TorreLio.Model;
using TorreLio.Repository;

namespace PelneZa.Service
{
    public class QuestionnaireAnswerService : IQuestionAnswerService
    {
        private readonly IQuestionAnswerDao _questionnaireAnswerDao;

        public QuestionnaireAnswerService()
        {
            _questionnaireAnswerDao = KernelFactory.GetInstance<IQuestionAnswerDao>();
        }

        public int InsertQuestionnaireAnswer(QuestionAnswer questionnaireAnswer)
        {
            return _questionnaireAnswerDao.Insert(questionnaireAnswer);
        }

        /// <summary>
        /// The WNO, CNO and JSDATE strings are handed to the DAO in this order as the filter for
        /// the answer list; GetJSDATEs takes only the first two to list QuestionDate entries.
        /// </summary>
        public List<QuestionAnswer> GetQuestionnaireAnswers(string WNO, string CNO, string JSDATE)
        {
            return _questionnaireAnswerDao.GetQuestionAnswers(WNO, CNO, JSDATE);
        }

        public List<QuestionDate> GetJSDATEs(string WNO, string CNO)
        {
            return _questionnaireAnswerDao.GetJSDATEs(WNO, CNO);
        }
    }
}
