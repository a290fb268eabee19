/*
 * Runs data-access classes against the PostgreSQL that EmrDatabase.Setup points at: an insert's
 * returned identity, a patient lookup by an encrypted resident number, and the per-year reception
 * table picked by patient class. Each test makes its own keys from a GUID or the clock, so
 * repeated runs on one database do not collide.
 */
using System;
using CydeDex.Factory;
using CydeDex.Repository;
using LanmeVia.CommonType;
using NorveTix.DataBase;
using NorveTix.Model;
using Xunit;

namespace CydeDex.Tests
{
    public class DataLayerTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so DBServer.ini is rewritten before each
        /// one.
        /// </summary>
        public DataLayerTests() => EmrDatabase.Setup();

        [Fact]
        public void ExecuteReturnsNewIdentityOnPostgreSql()
        {
            var dao = new ZalraRenReceiptDao();
            var receipt = new ZalraRenReceipt { Jkey = "K" + Guid.NewGuid().ToString("N"), Name = "홍길동", Birthday = new DateTime(1980, 1, 1), Gender = "M", Jsyear = "2026" };

            int first = dao.Insert(receipt);
            // Appending "2" gives a second unique key. The check that the identity grows by
            // exactly one holds only if nothing else inserts into the table in between.
            receipt.Jkey += "2";
            int second = dao.Insert(receipt);

            Assert.True(first > 0);
            Assert.Equal(first + 1, second);
            Assert.Equal(second, dao.GetZalraRenReceipt(receipt.Jkey).Id);
        }

        [Fact]
        public void PatientIsFoundByResidentNumberWrittenEncrypted()
        {
            var dao = new PatientDao();
            var cno = EmrDatabase.NewChartNo();
            dao.Insert(new Patient { Cno = cno, Name = "김환자", Gender = "F", Birthday = new DateTime(1990, 5, 6), Pregi = AlromexCommonMethods.UbEncrypt("900506-2345678") });
            // VALIDDATE is set by SQL after the insert; the test reads it back below as
            // ValidDateTime 2030-12-31.
            QueryFactory.Execute($"UPDATE PATIENT SET VALIDDATE = '2030-12-31' WHERE CNO = '{cno}'");

            // The search uses the number without the hyphen, while the stored value was encrypted
            // with it; exactly one result must carry this chart number.
            var found = Assert.Single(dao.GetPatientsBySsn("9005062345678"), p => p.Cno == cno);

            Assert.Equal("900506-2345678", AlromexCommonMethods.UbDecrypt(found.Pregi));
            Assert.Equal(new DateTime(2030, 12, 31), found.ValidDateTime);
            Assert.Empty(dao.GetPatientsBySsn("9005062345679"));
        }

        [Fact]
        public void PerYearTableIsChosenFromPatientClass()
        {
            int year = DateTime.Now.Year;
            // Ticks modulo 10^9 always fits in int; e.g. wno 123456789 gives CNO 'O56789' and
            // 'I56789' (wno % 100000 = 56789).
            int wno = (int)(DateTime.Now.Ticks % 1000000000);
            // The same WNO goes into both JSO{year} and JSI{year} with different CNO prefixes, so
            // the Cno read back shows which table GetJs chose.
            QueryFactory.Execute($"INSERT INTO JSO{year} (WNO, CNO, JSDATE) VALUES ({wno}, 'O{wno % 100000}', CURRENT_DATE)");
            QueryFactory.Execute($"INSERT INTO JSI{year} (WNO, CNO, JSDATE) VALUES ({wno}, 'I{wno % 100000}', CURRENT_DATE)");

            var dao = new JsDao();

            Assert.Equal($"O{wno % 100000}", dao.GetJs(PatientClasses.Outpatient, year, wno).Cno);
            Assert.Equal($"I{wno % 100000}", dao.GetJs(PatientClasses.Inpatient, year, wno).Cno);
        }
    }
}
