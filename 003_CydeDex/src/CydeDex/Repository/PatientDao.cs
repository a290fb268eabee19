/*
 * Reads and writes PATIENT rows by building SQL text and handing it to QueryFactory, with each
 * text value wrapped by GlobalUtil.QuotedString. The three patient lookups share the Columns list,
 * Update writes those same columns back keyed by CNO, and Insert fills only a subset of them. When
 * ConnectionStringFactory.UsingPostgreSql is set, PREGI is compared and stored through
 * AlromexCommonMethods.UbEncrypt, and SSN updates also fill PREGI_SEARCH. No state is kept between
 * calls, and each method sends exactly one statement.
 */
namespace CydeDex.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using LanmeVia.Constant;
    using LanmeVia.Util;
    using NorveTix.DataBase;
    using NorveTix.Model;
    using NorveTix.Repository;
    using CydeDex.Factory;

    /// <summary>
    /// 환자 정보를 제공하는 DataAccessObject입니다.
    /// 테이블명 : PATIENT
    /// </summary>
    public class PatientDao : IPatientDao
    {
        /// <summary>
        /// Column list shared by every SELECT here; PATIENT and VALIDDATE are aliased to NAME and
        /// VALIDDATETIME to match the Patient properties Name and ValidDateTime that Update writes
        /// back.
        /// </summary>
        private const string Columns = "\r\nCNO,\r\nPATIENT AS NAME,\r\nGENDER,\r\nBIRTHDAY,\r\nPREGI,\r\nPOSTNUM,\r\nADDRESS,\r\nTEL,\r\nPMEMO,\r\nSMEMO,\r\nFAMILYID,\r\nLASTVISIT,\r\nUCODE,\r\nUNAME,\r\nUDEPT,\r\nCARDNUM,\r\nVALIDDATE AS VALIDDATETIME,\r\nFATHER,\r\nCRELATION,\r\nFREGI,\r\nINTRONAME,\r\nPCID,\r\nINTCNO,\r\nGRADE,\r\nOLDCNO,\r\nEXPORT,\r\nDMNO,\r\nNEWCARD,\r\nVACMEMO,\r\nBASEAREANO,\r\nADDRCODE\r\n";

        /// <inheritdoc />
        public IEnumerable<Patient> GetAll()
        {
            // No WHERE clause, so this returns the whole table.
            return QueryFactory.Get<Patient>("\r\nSELECT\r\n    " + Columns + "FROM PATIENT\r\n;\r\n");
        }

        /// <inheritdoc />
        public Patient GetPatient(string cno)
        {
            // SingleOrDefault gives null when no row has this CNO and throws
            // InvalidOperationException if more than one row matches.
            return QueryFactory.Get<Patient>("\r\nSELECT\r\n    " + Columns + "FROM PATIENT\r\nWHERE CNO = " + GlobalUtil.QuotedString(cno) + "\r\n;\r\n").SingleOrDefault();
        }

        /// <inheritdoc />
        public IEnumerable<Patient> GetPatients(string[] cnoList)
        {
            // Each chart number is quoted and comma-joined, so ["1","2"] becomes IN ('1','2'); an
            // empty array puts Constants.Literals.NullString between the brackets instead, so the
            // IN clause is never left empty.
            return QueryFactory.Get<Patient>("\r\nSELECT\r\n    " + Columns + "FROM PATIENT\r\nWHERE CNO IN (" + (cnoList.Length != 0 ? string.Join(",", cnoList.Select(cno => GlobalUtil.QuotedString(cno))) : Constants.Literals.NullString) + ")\r\n;\r\n");
        }

        /// <inheritdoc />
        public IEnumerable<Patient> GetPatientsBySsn(string ssn)
        {
            // Trims and strips dashes before GlobalUtil.GetDashSsn reformats the value, so input
            // typed with or without a dash is looked up the same way; a null ssn throws at Trim.
            var dashSsn = GlobalUtil.GetDashSsn(ssn.Trim().Replace("-", string.Empty));
            // On PostgreSQL the formatted SSN is passed through UbEncrypt and compared with PREGI
            // in that form; otherwise the plain formatted value is compared.
            var text = !ConnectionStringFactory.UsingPostgreSql ? "\r\nSELECT\r\n    " + Columns + "FROM PATIENT\r\nWHERE PREGI = " + GlobalUtil.QuotedString(dashSsn) + "\r\n;\r\n" : "\r\nSELECT\r\n    " + Columns + "FROM PATIENT\r\nWHERE PREGI = " + GlobalUtil.QuotedString(AlromexCommonMethods.UbEncrypt(dashSsn)) + "\r\n;\r\n";
            return QueryFactory.Get<Patient>(text);
        }

        /// <inheritdoc />
        public void UpdateSsn(Patient patient)
        {
            // patient.Pregi is written exactly as given. On PostgreSQL it is run through UbDecrypt
            // and the first 8 characters go to PREGI_SEARCH, so Pregi must already be in the form
            // UbDecrypt accepts, and a result shorter than 8 characters makes Substring throw
            // ArgumentOutOfRangeException.
            var sql = !ConnectionStringFactory.UsingPostgreSql ? "\r\nUPDATE Patient\r\nSET\r\n    PREGI = " + GlobalUtil.QuotedString(patient.Pregi) + "\r\nWHERE\r\n    CNO = " + GlobalUtil.QuotedString(patient.Cno) + ";\r\n" : "\r\nUPDATE Patient\r\nSET\r\n    PREGI = " + GlobalUtil.QuotedString(patient.Pregi) + "\r\n\t, PREGI_SEARCH = " + GlobalUtil.QuotedString((AlromexCommonMethods.UbDecrypt(patient.Pregi)).Substring(0, 8)) + "\r\nWHERE\r\n    CNO = " + GlobalUtil.QuotedString(patient.Cno) + ";\r\n";
            QueryFactory.Execute(sql);
        }

        /// <inheritdoc />
        public void UpdateAddress(Patient patient, string zipCode)
        {
            // The postal code comes from zipCode, not from patient.PostNum, so the two can differ
            // after this call.
            QueryFactory.Execute("\r\nUPDATE Patient\r\nSET\r\n    ADDRESS = " + GlobalUtil.QuotedString(patient.Address) + "\r\n    , POSTNUM = " + GlobalUtil.QuotedString(zipCode) + "\r\nWHERE\r\n    CNO = " + GlobalUtil.QuotedString(patient.Cno) + ";\r\n");
        }

        /// <inheritdoc />
        public void Update(Patient entity)
        {
            // Writes every column of Columns except CNO, which is the key. UDept, Grade and
            // NewCard are concatenated as raw values without quoting, and the date fields use the
            // QuotedString overload with false.
            QueryFactory.Execute("\r\nUPDATE PATIENT\r\nSET\r\n    PATIENT = " + GlobalUtil.QuotedString(entity.Name) + ",\r\n    GENDER = " + GlobalUtil.QuotedString(entity.Gender) + ",\r\n    BIRTHDAY = " + GlobalUtil.QuotedString(entity.Birthday, false) + ",\r\n    PREGI = " + GlobalUtil.QuotedString(entity.Pregi) + ",\r\n    POSTNUM = " + GlobalUtil.QuotedString(entity.PostNum) + ",\r\n    ADDRESS = " + GlobalUtil.QuotedString(entity.Address) + ",\r\n    TEL = " + GlobalUtil.QuotedString(entity.Tel) + ",\r\n    PMEMO = " + GlobalUtil.QuotedString(entity.PMemo) + ",\r\n    SMEMO = " + GlobalUtil.QuotedString(entity.SMemo) + ",\r\n    FAMILYID = " + GlobalUtil.QuotedString(entity.FamilyID) + ",\r\n    LASTVISIT = " + GlobalUtil.QuotedString(entity.LastVisit, false) + ",\r\n    UCODE = " + GlobalUtil.QuotedString(entity.UCode) + ",\r\n    UNAME = " + GlobalUtil.QuotedString(entity.UName) + ",\r\n    UDEPT = " + entity.UDept + ",\r\n    CARDNUM = " + GlobalUtil.QuotedString(entity.CardNum) + ",\r\n    VALIDDATE = " + GlobalUtil.QuotedString(entity.ValidDateTime, false) + ",\r\n    FATHER = " + GlobalUtil.QuotedString(entity.Father) + ",\r\n    CRELATION = " + GlobalUtil.QuotedString(entity.CRelation) + ",\r\n    FREGI = " + GlobalUtil.QuotedString(entity.Fregi) + ",\r\n    INTRONAME = " + GlobalUtil.QuotedString(entity.IntroName) + ",\r\n    PCID = " + GlobalUtil.QuotedString(entity.PcID) + ",\r\n    INTCNO = " + GlobalUtil.QuotedString(entity.IntCno) + ",\r\n    GRADE = " + entity.Grade + ",\r\n    OLDCNO = " + GlobalUtil.QuotedString(entity.OldCno) + ",\r\n    EXPORT = " + GlobalUtil.QuotedString(entity.Export) + ",\r\n    DMNO = " + GlobalUtil.QuotedString(entity.DmNo) + ",\r\n    NEWCARD = " + entity.NewCard + ",\r\n    VACMEMO = " + GlobalUtil.QuotedString(entity.VacMemo) + ",\r\n    BASEAREANO = " + GlobalUtil.QuotedString(entity.BaseAreaNo) + ",\r\n    ADDRCODE = " + GlobalUtil.QuotedString(entity.AddrCode) + "\r\nWHERE\r\n    CNO = " + GlobalUtil.QuotedString(entity.Cno) + ";\r\n");
        }

        /// <inheritdoc />
        public int Insert(Patient entity)
        {
            // Only these eight columns are set, so every other PATIENT column takes its database
            // default. The int from QueryFactory.Execute is returned unchanged.
            return QueryFactory.Execute("\r\nINSERT INTO PATIENT (\r\n    CNO, \r\n    PATIENT, \r\n    GENDER, \r\n    BIRTHDAY, \r\n    PREGI,     \r\n    UDEPT,\r\n    ADDRESS,     \r\n    INTCNO   \r\n)\r\nVALUES (\r\n    " + GlobalUtil.QuotedString(entity.Cno) + ",\r\n    " + GlobalUtil.QuotedString(entity.Name) + ",\r\n    " + GlobalUtil.QuotedString(entity.Gender) + ",\r\n    " + GlobalUtil.QuotedString(entity.Birthday, false) + ",\r\n    " + GlobalUtil.QuotedString(entity.Pregi) + ",\r\n    " + entity.UDept + ",\r\n    " + GlobalUtil.QuotedString(entity.Address) + ",\r\n    " + GlobalUtil.QuotedString(entity.IntCno) + "\r\n);");
        }

        /// <inheritdoc />
        public void UpdateChartNo(Patient patient, string cno)
        {
            string text;
            long num;
            // If the new chart number parses as a long (for example "12345"), INTCNO is set to
            // 12345 alongside CNO; a value such as "A12" changes only CNO and leaves INTCNO as it
            // was. The row is located by patient.Cno, so patient must still hold the old number.
            if (long.TryParse(cno, out num))
            {
                text = "\r\nUPDATE PATIENT\r\nSET\r\n    CNO = " + GlobalUtil.QuotedString(cno) + ",\r\n    INTCNO = " + num + "\r\nWHERE\r\n    CNO = " + GlobalUtil.QuotedString(patient.Cno) + ";\r\n";
            }
            else
            {
                text = "\r\nUPDATE PATIENT\r\nSET\r\n    CNO = " + GlobalUtil.QuotedString(cno) + "\r\nWHERE\r\n    CNO = " + GlobalUtil.QuotedString(patient.Cno) + ";\r\n";
            }
            QueryFactory.Execute(text);
        }

        /// <inheritdoc />
        public long GetMaxIntCno()
        {
            // Convert.ToInt64 gives 0 for a null result and throws InvalidCastException for
            // DBNull.Value, which is what an empty table can yield for MAX.
            return Convert.ToInt64(QueryFactory.GetScalar("\r\nSELECT\r\n    MAX(INTCNO)\r\nFROM\r\n    PATIENT;\r\n"));
        }
    }
}
