/*
 * Question answers access: insert one, list the dates for a WNO and CNO pair, and list the answers
 * for one JSDATE.
 */
using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IQuestionAnswerDao : IDao
    {
        int Insert(QuestionAnswer entity);
        List<QuestionDate> GetJSDATEs(string WNO, string CNO);
        List<QuestionAnswer> GetQuestionAnswers(string WNO, string CNO, string JSDATE);
    }
}
