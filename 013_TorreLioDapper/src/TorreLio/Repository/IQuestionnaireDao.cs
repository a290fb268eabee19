/*
 * Questionnaires access: merge, delete, lookup by pkid, and list all. GetMaxPKID returns an int.
 */
using System.Collections.Generic;
using TorreLio.Model;
using TorreLio.Repository.Base;

namespace TorreLio.Repository
{
    public interface IQuestionnaireDao : IDao
    {
        int Merge(Questionnaire entity);
        int Delete(Questionnaire entity);
        Questionnaire GetQuestionnaire(string pkid);
        int GetMaxPKID();
        List<Questionnaire> GetQuestionnaires();
    }
}
