/*
 * Reads patient records from two stores keyed by chart number (Cno), one of Patient rows and one
 * of Patient1 rows, joins them and merges each pair into one Chart through the AutoMapper profile.
 * The phone and SSN searches also left-join ZalraRenKeyToCno rows, so that data is folded into the
 * Chart too. The update methods work the other way: they map a Chart back to a Patient or Patient1
 * entity and pass it to the matching DAO. Registration normalises SSN, phone and address into one
 * delimited string, calls the external registration routine and copies the returned chart number
 * onto the Chart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Newtonsoft.Json;
using CalveRia.AutoMapperProfile;
using CalveRia.DI;
using CalveRia.Service.Base;
using CalveRia.Util;
using LanmeVia.Constant;
using LanmeVia.Helper;
using LanmeVia.Log;
using LanmeVia.Util;
using QuadeRo.EMRModel;
using NorveTix.Model;
using NorveTix.Repository;

namespace CalveRia.Service
{
    public class PatientService : IPatientService
    {
        /// <summary>
        /// Each service instance resolves its own DAO instances from KernelFactory when it is
        /// constructed.
        /// </summary>
        private readonly IPatientDao _patientDao = KernelFactory.GetInstance<IPatientDao>();
        private readonly IPatient1Dao _patient1Dao  = KernelFactory.GetInstance<IPatient1Dao>();
        private readonly IZalraRenKeyToCnoDao _zalraRenKeyToCnoDao = KernelFactory.GetInstance<IZalraRenKeyToCnoDao>();
        private readonly ITmpCnoDao _TmpCnoDao = KernelFactory.GetInstance<ITmpCnoDao>();

        /// <summary>
        /// PatientProfile must define every map used here: Patient, Patient1 and ZalraRenKeyToCno
        /// to Chart, and Chart back to Patient and Patient1.
        /// </summary>
        private readonly Mapper pMapper = new Mapper(new MapperConfiguration(ve => { ve.AddProfile<PatientProfile>(); }));

        public IEnumerable<Chart> GetAll()
        {
            // The inner join drops any Patient that has no Patient1 with the same Cno. The Patient
            // is mapped into a new Chart first and the Patient1 is then mapped onto that same
            // Chart, so Patient1 values win wherever both map a member.
            return _patientDao.GetAll().Join(_patient1Dao.GetAll(),
                patients => patients.Cno,
                patient1S => patient1S.Cno,
                (patients, patient1S) => pMapper.Map<Patient1, Chart>(patient1S, pMapper.Map<Chart>(patients))
            );
        }

        /// <summary>
        /// This works like GetAll(), but both sides are limited to the given chart numbers.
        /// </summary>
        public IEnumerable<Chart> GetAll(string[] cnoList)
        {
            return _patientDao.GetPatients(cnoList).Join(_patient1Dao.GetPatient1s(cnoList),
                patients => patients.Cno,
                patient1S => patient1S.Cno,
                (patients, patient1S) => pMapper.Map<Patient1, Chart>(patient1S, pMapper.Map<Chart>(patients))
            );
        }

        public Chart GetPatient(string patientNumber)
        {
            Patient patientData = _patientDao.GetPatient(patientNumber);
            Patient1 patient1Data = _patient1Dao.GetPatient1(patientNumber);

            // The Patient fields go in first, and the Patient1 fields then overlay the same
            // instance.
            Chart chart = pMapper.Map<Chart>(patientData);
            chart = pMapper.Map<Patient1, Chart>(patient1Data, chart);

            return chart;
        }

        public IEnumerable<Chart> GetPatientsByPhoneNumber(string phoneNumbger)
        {
            var patient1S = _patient1Dao.GetPatientByPhoneNumber(phoneNumbger);
            var cnoList = patient1S.Select(x => x.Cno).ToArray();
            var zalrarenKeys = _zalraRenKeyToCnoDao.GetZalrarenPatientsByCno(cnoList);

            // Join followed by GroupJoin and SelectMany with DefaultIfEmpty forms a left outer
            // join. A patient with no key row still yields one Chart, and a patient with two key
            // rows yields two Charts. The key row is mapped first, then Patient1, then Patient, so
            // Patient values win on overlap. Sorting and mapping run only when the caller
            // enumerates the result.
            var query = _patientDao.GetPatients(cnoList).Join(
                patient1S,
                patients => patients.Cno,
                patient1 => patient1.Cno,
                (p, p1) => new { p, p1 }
            ).GroupJoin(
                zalrarenKeys,
                m => m.p.Cno,
                key => key.Cno,
                (m, gj) => new { m, gj }
            )
            .SelectMany(
                m => m.gj.DefaultIfEmpty(),
                (m, y1) => new { m, y1 }
            )
            .OrderBy(m => m.m.m.p.Name)
            .ThenByDescending(m => m.m.m.p.LastVisit)
            .ThenByDescending(m => m.m.m.p.IntCno)
            .Select(m => pMapper.Map<Patient, Chart>(m.m.m.p, pMapper.Map<Patient1, Chart>(m.m.m.p1, pMapper.Map<Chart>(m.y1))));
            return query;
        }

        /// <summary>
        /// This uses the same left join as the phone search, but the SSN drives the lookup and the
        /// results are ordered by most recent LastVisit only, not by name.
        /// </summary>
        public IEnumerable<Chart> GetPatientsBySsn(string ssn)
        {
            IEnumerable<Patient> patient = _patientDao.GetPatientsBySsn(ssn);
            var cnoList = patient.Select(x => x.Cno).ToArray();
            IEnumerable<ZalraRenKeyToCno> zalrarenKeys = _zalraRenKeyToCnoDao.GetZalrarenPatientsByCno(cnoList);
            IEnumerable<Patient1> patient1S = _patient1Dao.GetPatient1s(cnoList);

            var query = patient.Join(
                        patient1S,
                        p => p.Cno,
                        p1 => p1.Cno,
                        (p, p1) => new { p, p1 }
                    ).GroupJoin(
                        zalrarenKeys,
                        m => m.p.Cno,
                        key => key.Cno,
                        (m, gj) => new { m, gj }
                    )
                    .SelectMany(
                        m => m.gj.DefaultIfEmpty(),
                        (m, y1) => new { m, y1 }
                    )
                    .OrderByDescending(m => m.m.m.p.LastVisit)
                    .ThenByDescending(m => m.m.m.p.IntCno)
                    .Select(m => pMapper.Map<Patient, Chart>(m.m.m.p, pMapper.Map<Patient1, Chart>(m.m.m.p1, pMapper.Map<Chart>(m.y1))));
            return query;
        }

        /// <summary>
        /// This returns the raw Patient entities, with no Patient1 merge and no key rows.
        /// </summary>
        public IEnumerable<Patient> GetOriginalPatientsBySsn(string ssn)
        {
            return _patientDao.GetPatientsBySsn(ssn);
        }

        /// <summary>
        /// The whole Chart is mapped to a Patient1, so every mapped field is written from the
        /// Chart, not just the phone.
        /// </summary>
        public void UpdatePatientPhoneNumber(Chart chart, string phoneNumber)
        {
            chart.phone = phoneNumber;
            var patient1 = pMapper.Map<Patient1>(chart);
            _patient1Dao.Update(patient1);
        }

        public void UpdatePatientSsn(Chart chart, string ssn)
        {
            // A bare 13-digit value such as "9001011234567" becomes "900101-1234567". A value that
            // already has a dash, or is null or empty, is stored as given. A dash-free value must
            // have at least six characters, or Insert throws.
            chart.ssn = !string.IsNullOrEmpty(ssn) && !ssn.Contains("-") ? ssn.Insert(6, "-") : ssn;
            var patient = pMapper.Map<Patient>(chart);
            _patientDao.UpdateSsn(patient);
        }

        public void UpdatePatientAddress(Chart chart)
        {
            var patient = pMapper.Map<Patient>(chart);
            // The zip code is passed to the DAO separately from the mapped entity.
            _patientDao.UpdateAddress(patient, chart.address.zipCode);
        }

        public void CreatePatientWithAuth(Chart chart, string consultationRoom, string jsUserId)
        {
            LogService.Instance.Info("======================CreatePatientWithAuth START====================");

            // Stripping non-digits first means "900101-1234567" and "9001011234567" both end up as
            // "900101-1234567".
            var ssn = StringHelper.RemoveNonDigit(chart.ssn);

            if (!string.IsNullOrWhiteSpace(ssn))
            {
                ssn = ssn.Insert(6, "-");
            }

            // A missing address becomes three empty parts, so the joined field below never fails
            // on null.
            var address = new
            {
                @base = chart.address == null ? string.Empty : chart.address.@base,
                detail = chart.address == null ? string.Empty : chart.address.detail,
                zipCode = chart.address == null ? string.Empty : chart.address.zipCode,
            };

            // Regex.Replace throws on a null input, so chart.phone must be set.
            chart.phone = new System.Text.RegularExpressions.Regex("[^0-9]").Replace(chart.phone, "");
            // Eleven digits such as "01012345678" become "010-1234-5678". Ten digits such as
            // "0212345678" become "021-234-5678". Fewer than ten digits are left unhyphenated.
            chart.phone = string.IsNullOrEmpty(chart.phone) || chart.phone.Length < 10 ? chart.phone : chart.phone.Substring(0, 3) + "-" + chart.phone.Substring(3, chart.phone.Length == 10 ? 3 : 4)
                + "-" + chart.phone.Substring(chart.phone.Length == 10 ? 6 : 7);

            // Field order is ssn, name, phone, a literal "0", base and detail joined by a space,
            // then zip code, separated by SplitChar2.
            var orderData = string.Join(Constants.Literals.Symbols.SplitChar2.ToString(), new[] { ssn, chart.name, chart.phone, "0", address.@base + " " + address.detail, address.zipCode });

            var jsonString = string.Empty;
            // When SkipInsuranceQualification is true, the check flag is "0"; otherwise it is
            // AuthCheck. The routine fills jsonString through the ref argument, and that JSON must
            // carry a Cno property.
            AlromexMobileSelfCounterMethods.RegisterNewPatient(orderData, String.Empty, GlobalUtil.SkipInsuranceQualification() ? "0" : Constants.Literals.AuthCheck, consultationRoom, jsUserId, ref jsonString);
            var result = JsonConvert.DeserializeAnonymousType(jsonString, new { Cno = string.Empty });
            chart.chartNo = result.Cno;

            LogService.Instance.Info("======================CreatePatientWithAuth END====================");
        }

        public string GetNewChartNoByIntCno()
        {
            // The next number is the highest IntCno plus one, so a maximum of 1523 gives "1524".
            return (_patientDao.GetMaxIntCno() + 1).ToString();
        }

        public void UpdateChartNo(Chart chart, string cno)
        {
            // The patient is found by its current chartNo before the new cno is applied.
            var patient = _patientDao.GetPatient(chart.chartNo);
            _patientDao.UpdateChartNo(patient, cno);
        }

        public void UpdateDefaultPcId(Chart chart, string defaultPcId)
        {
            // The full entity is read, PcID is changed and the whole row is written back.
            var patient = _patientDao.GetPatient(chart.chartNo);
            patient.PcID = defaultPcId;
            _patientDao.Update(patient);
        }

        public TmpCno GetTmpCnoByCno(string cno)
        {
            return _TmpCnoDao.GetTmpCno(cno);
        }

        public void DeleteTmpCnoByCno(string cno)
        {
            _TmpCnoDao.DeleteTmpCno(cno);
        }
    }
}
