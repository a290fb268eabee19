/*
 * Reads and writes FOPTION settings rows, each located by the SETUPROOM, SETUPUSER and SETUPSECT
 * triple and carrying a SETUPVALUE. Every method builds one SQL string and hands it to
 * QueryFactory, keeping no state between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Dapper;
using NorveTix.Model;
using NorveTix.Repository;
using CydeDex.Factory;
using static LanmeVia.Util.GlobalUtil;

namespace CydeDex.Repository
{
    public class FOptionDao : IFOptionDao
    {
        /// <summary>
        /// SingleOrDefault returns null when no row matches and throws when the triple matches more
        /// than one row.
        /// </summary>
        public FOption Get(string room, string user, string sect)
        {
            return QueryFactory.Get<FOption>(@"SELECT SETUPROOM, SETUPUSER, SETUPSECT, SETUPVALUE FROM FOPTION WHERE SETUPROOM = " + QuotedString(room) + " AND SETUPUSER = " + QuotedString(user) + " AND SETUPSECT = " + QuotedString(sect) + ";").SingleOrDefault();
        }

        /// <summary>
        /// Yields null both when the row is missing and when its SetupValue is null, so callers
        /// cannot tell those cases apart.
        /// </summary>
        public string GetSetupValue(string room, string user, string sect)
        {
            return this.Get(room, user, sect)?.SetupValue;
        }

        public IEnumerable<FOption> GetAll()
        {
            return QueryFactory.Get<FOption>(@"SELECT * FROM FOPTION;");
        }

        /// <summary>
        /// Returns the integer that QueryFactory.Execute reports.
        /// </summary>
        public int Insert(FOption entity)
        {
            return QueryFactory.Execute(@"INSERT INTO FOPTION (SETUPROOM, SETUPUSER, SETUPSECT, SETUPVALUE) VALUES(" + QuotedString(entity.SetupRoom) + ", " + QuotedString(entity.SetupUser) + ", " + QuotedString(entity.SetupSect) + ", " + QuotedString(entity.SetupValue) + ");");
        }

        /// <summary>
        /// Only SETUPVALUE changes; the three key columns select the row.
        /// </summary>
        public void Update(FOption entity)
        {
            QueryFactory.Execute(@"UPDATE FOPTION SET SETUPVALUE = " + QuotedString(entity.SetupValue) + " WHERE SETUPROOM = " + QuotedString(entity.SetupRoom) + " AND SETUPUSER = " + QuotedString(entity.SetupUser) + " AND SETUPSECT = " + QuotedString(entity.SetupSect) + ";");
        }

        public void Delete(FOption entity)
        {
            QueryFactory.Execute(@"DELETE FROM FOPTION WHERE SETUPROOM = " + QuotedString(entity.SetupRoom) + " AND SETUPUSER = " + QuotedString(entity.SetupUser) + " AND SETUPSECT = " + QuotedString(entity.SetupSect) + ";");
        }
    }
}
