/*
 * Contract for checking the taxable item schema, running script updates and revising card approval
 * data.
 */
namespace CalveRia.Service.Base
{
    public interface IDBSchemaService
    {
        bool TaxableItemSchemaExists();
        void DBScriptUpdate();
        void ReviseCardAppData();
        void DeleteDuplicateCardAppData();
    }
}
