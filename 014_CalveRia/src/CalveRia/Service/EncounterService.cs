/*
 * Wraps the encounter DAO obtained from the kernel so callers deal in Encounter models. Reads
 * fetch NorveTix.Model.Js records and convert them through a mapper built from EncounterProfile.
 * Updates pass their arguments straight to the DAO, and chart-number changes on related data are
 * spread over several DAO calls issued in a fixed sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NorveTix.Repository;

using LanmeVia.CommonType;

using CalveRia.DI;
using CalveRia.Model;
using CalveRia.Service.Base;
using CalveRia.AutoMapperProfile;

namespace CalveRia.Service
{
    public class EncounterService : IEncounterService
    {
        private readonly IJsDao _jsDao = KernelFactory.GetInstance<IJsDao>();
        /// <summary>
        /// Each service instance builds its own mapper configuration from EncounterProfile when it
        /// is constructed.
        /// </summary>
        private readonly AutoMapper.Mapper encounterMapper = new AutoMapper.Mapper(new AutoMapper.MapperConfiguration(cfg => cfg.AddProfile<EncounterProfile>()));
        public IEnumerable<Encounter> GetEncounters(PatientClasses patientClass, DateTime begin, DateTime end)
        {
            // Select is deferred, so nothing is mapped until the caller enumerates the result, and
            // each enumeration maps every record again.
            return _jsDao.GetJsList(patientClass, begin, end).Select(src => encounterMapper.Map<Encounter>(src));
        }

        public Encounter GetEncounter(PatientClasses patientClass, int year, int visitNumber)
        {
            NorveTix.Model.Js js = _jsDao.GetJs(patientClass, year, visitNumber);
            Encounter encounter = encounterMapper.Map<Encounter>(js);
            return encounter;
        }
        public void UpdateJsTime(PatientClasses patientClasses, int year, int visitNumber, DateTime jsTime)
        {
            _jsDao.UpdateJsTime(patientClasses, year, visitNumber, jsTime);
        }

        public void UpdateChartNo(PatientClasses patientClasses, int year, int visitNumber, string cno)
        {
            _jsDao.UpdateChartNo(patientClasses, year, visitNumber, cno);
        }

        public void UpdateChartNoOnRelatedData(string currentCno, string newCno)
        {
            // The three calls run one after another; if one throws, the ones after it are not
            // made.
            _jsDao.UpdateChartNoOnFamily(currentCno, newCno);
            _jsDao.UpdateChartNoOnVital(currentCno, newCno);
            _jsDao.UpdateChartNoOnGroupVital(currentCno, newCno);
        }

        public void UpdateChartNoOnRelatedOfflineRrvData(string currentCno, string newCno)
        {
            // Shares the family update with UpdateChartNoOnRelatedData, but then updates the
            // consult memo data instead of the vital tables.
            _jsDao.UpdateChartNoOnFamily(currentCno, newCno);
            _jsDao.UpdateChartNoOnPatientConsultMemo(currentCno, newCno);
        }

        public Encounter GetLastEncounter(PatientClasses patientClass, DateTime begin, DateTime end, string cno)
        {
            NorveTix.Model.Js js = _jsDao.GetLastJs(patientClass, begin, end, cno);
            Encounter encounter = encounterMapper.Map<Encounter>(js);
            return encounter;
        }

        public void UpdateJsoCertType(PatientClasses patientClass, int year, string cno, int certType)
        {
            _jsDao.UpdateJsoCertType(patientClass, year, cno, certType);
        }
    }
}
