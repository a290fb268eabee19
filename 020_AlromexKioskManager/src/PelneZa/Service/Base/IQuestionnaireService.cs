/*
 * Declares merge, delete, lookup by pkid and listing for Questionnaire records, plus GetMaxPKID,
 * which returns an int.
 */
using System.Collections.Generic;
using PelneZa.Service;
using TorreLio.Model;

namespace PelneZa.Service.Base
{
    public interface IQuestionnaireService
    {
        int MergeQuestionnaireService(Questionnaire questionnaire);

        int DeleteQuestionnaireService(Questionnaire questionnaire);

        Questionnaire GetQuestionnaire(string pkid);

        List<Questionnaire> GetQuestionnaires();
        int GetMaxPKID();

    }
}
