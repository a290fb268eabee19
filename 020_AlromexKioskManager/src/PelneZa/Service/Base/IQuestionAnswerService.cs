/*
 * Declares inserting one QuestionAnswer, and reading answers or the available JSDATE values
 * filtered by WNO and CNO.
 */
using System;
using System.Collections.Generic;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IQuestionAnswerService
    {
        int InsertQuestionnaireAnswer(QuestionAnswer questionnaireAnswer);

        List<QuestionAnswer> GetQuestionnaireAnswers(String WNO, String CNO, String JSDATE);

        List<QuestionDate> GetJSDATEs(String WNO, String CNO);
    }
}
