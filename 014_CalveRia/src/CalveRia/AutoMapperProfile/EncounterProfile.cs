/*
 * Registers three AutoMapper maps for the encounter (접수) record: stored Js rows to the business
 * Encounter, Pc records to Encounter, and Encounter back to Js. The Js and Encounter maps mirror
 * each other. On the way out, each date-time is split into a date column and an "HH:mm:ss" text
 * column, and on the way in the two are joined again. Enums travel as ints, and flags as 1/0, or
 * "1"/"0" for KtFlag. The guardian's registration number is encrypted with UbEncrypt when written
 * to Js and decrypted with UbDecrypt when read back. Subject is written as two digits, so 7
 * becomes "07". The Pc map fills only the room, subject, registering user and hospital. The
 * reverse map leaves many Js columns ignored, so mapping does not touch them.
 */
using System;
using AutoMapper;
using CalveRia.Model;
using LanmeVia.CommonType;
using LanmeVia.Helper;
using NorveTix.DataBase;
using NorveTix.Model;


namespace CalveRia.AutoMapperProfile
{
    /// <summary>
    /// 접수와 관련된 AutoMapper 프로필
    /// </summary>
    public class EncounterProfile : Profile
    {
        /// <summary>
        /// DAO -> Business
        /// </summary>
        public EncounterProfile()
        {
            // RegisteredDateTime and ConsultationDateTime both take their date from JsDate, with
            // JsTime or JinTime supplying the time; Convert.ToDateTime parses the joined text
            // under the current culture. RepeatCnt packs two values: the tens digit minus one is
            // VeteranGrade and the units digit minus one is VeteranClaimType. For example, 23
            // gives grade 1 and claim type 2, and the reverse map rebuilds (1+1)*10+(2+1)=23; 0
            // stands for both being 0. A Subject that is empty after trimming maps to 0; any other
            // value is parsed as an int. A blank IsDisRegData becomes eight '|' characters.
            // DischargeType is read from a DischargeType column here but written to JrResult in
            // the reverse map.
            CreateMap<Js, Encounter>()
                .ForMember(d => d.Year, o => o.MapFrom(s => s.Year))
                .ForMember(d => d.VisitNumber, o => o.MapFrom(s => s.Wno))
                .ForMember(d => d.AdmissionNumber, o => o.MapFrom(s => s.AdmNo))
                .ForMember(d => d.PatientNumber, o => o.MapFrom(s => s.Cno))
                .ForMember(d => d.AgeInfo, o => o.MapFrom(s => s.Age))
                .ForMember(d => d.RegisteredUserID, o => o.MapFrom(s => s.JsUid))
                .ForMember(d => d.RegisteredDateTime, o => o.MapFrom(s => Convert.ToDateTime(s.JsDate.ToShortDateString() + " " + ObjectHelper.GetTimeSpanFromObj(s.JsTime))))
                .ForMember(d => d.EncounterType, o => o.MapFrom(s => (EncounterTypes)s.ChoJae))
                .ForMember(d => d.DayNightHoliday, o => o.MapFrom(s => (DayNightHolidayTypes)s.JuYaKong))
                .ForMember(d => d.PatientSharingType, o => o.MapFrom(s => (PatientSharingTypes)s.JjGubun))
                .ForMember(d => d.TbJinryo, o => o.MapFrom(s => (AlromexTbJinryo)s.TbJinryo))
                .ForMember(d => d.UDept, o => o.MapFrom(s => (AlromexUDepts)s.UDept))
                .ForMember(d => d.UnionCode, o => o.MapFrom(s => s.UCode))
                .ForMember(d => d.CardNumber, o => o.MapFrom(s => s.CardNum))
                .ForMember(d => d.GuardianName, o => o.MapFrom(s => s.Father))
                .ForMember(d => d.ConsultationRoom, o => o.MapFrom(s => s.Jinryosil))
                .ForMember(d => d.Subject, o => o.MapFrom(s => string.IsNullOrEmpty(s.Subject.Trim()) ? 0 : (Subjects)Convert.ToInt32(s.Subject)))
                .ForMember(d => d.ConsultationDateTime, o => o.MapFrom(s => Convert.ToDateTime(s.JsDate.ToShortDateString() + " " + ObjectHelper.GetTimeSpanFromObj(s.JinTime))))
                .ForMember(d => d.LastConsultationDateTime, o => o.MapFrom(s => Convert.ToDateTime(s.LastJinDate.ToShortDateString() + " " + ObjectHelper.GetTimeSpanFromObj(s.LastJinTime))))
                .ForMember(d => d.Discount, o => o.MapFrom(s => s.Discount))
                .ForMember(d => d.DischargeType, o => o.MapFrom(s => s.DischargeType))
                .ForMember(d => d.PreviousVisitNumber, o => o.MapFrom(s => s.PrevJs))
                .ForMember(d => d.DateOfDisaster, o => o.MapFrom(s => s.OccurDate))
                .ForMember(d => d.Symptom, o => o.MapFrom(s => s.Phenom))
                .ForMember(d => d.MaxMedicationDaysOfinternalMedicine, o => o.MapFrom(s => s.BTudays))
                .ForMember(d => d.PhysicalTherapyID, o => o.MapFrom(s => s.MulriUid))
                .ForMember(d => d.DoctorUserID, o => o.MapFrom(s => s.DoctorUid))
                .ForMember(d => d.GuardianRrn, o => o.MapFrom(s =>AlromexCommonMethods.UbDecrypt( s.FRegi)))
                .ForMember(d => d.IsClaimable, o => o.MapFrom(s => s.BCg == 1 ? true : false))
                .ForMember(d => d.IsNewCard, o => o.MapFrom(s => s.NewCard == 1 ? true : false))
                .ForMember(d => d.IsKidneyDialysis, o => o.MapFrom(s => s.OneDay == 1 ? true : false))
                .ForMember(d => d.VeteranGrade, o => o.MapFrom(s => s.RepeatCnt == 0 ? 0 : (VeteranGrades)(s.RepeatCnt / 10 - 1)))
                .ForMember(d => d.VeteranClaimType, o => o.MapFrom(s => s.RepeatCnt == 0 ? 0 : (VeteranClaimTypes)(s.RepeatCnt % 10 - 1)))
                .ForMember(d => d.SpdExceptionCode, o => o.MapFrom(s => s.BunupCode))
                .ForMember(d => d.PrescriptionDate, o => o.MapFrom(s => s.GyobuDate))
                .ForMember(d => d.PrescriptionNumber, o => o.MapFrom(s => s.GyobuNum))
                .ForMember(d => d.DurMemo, o => o.MapFrom(s => s.PresMemo))
                .ForMember(d => d.IsCheckup1, o => o.MapFrom(s => s.KtFlag=="1" ? true : false))
                .ForMember(d => d.Checkup, o => o.MapFrom(s => s.Gumjin))
                .ForMember(d => d.FirstConsultationDate, o => o.MapFrom(s => s.FirstJinDate))
                .ForMember(d => d.PaymentGuaranteeNumber, o => o.MapFrom(s => s.JbPayNum))
                .ForMember(d => d.RegisteredDiseaseFlags, o => o.MapFrom(s => s.IsDisReg))
                .ForMember(d => d.RegisteredDiseaseData, o => o.MapFrom(s => (!string.IsNullOrWhiteSpace(s.IsDisRegData) ? s.IsDisRegData : new string('|', 8))))
                .ForMember(d => d.CertType, o => o.MapFrom(s => s.CertType))
                ;

            // 접수 상태 To Business 세팅(예약 등록 시 사용하기 때문에 분리)
            CreateMap<Pc, Encounter>()
                .ForMember(d => d.ConsultationRoom, o => o.MapFrom(s => s.PcID))
                .ForMember(d => d.Subject, o => o.MapFrom(s => (Subjects)Convert.ToInt32(s.Subject)))
                .ForMember(d => d.RegisteredUserID, o => o.MapFrom(s => s.SubManagerUserID))
                .ForMember(d => d.HospitalID, o => o.MapFrom(s => s.HospitalID))
                ;


            // Business -> DAO
            CreateMap<Encounter, Js>()
                .ForMember(d => d.Year, o => o.MapFrom(s => s.Year))
                .ForMember(d => d.Wno, o => o.MapFrom(s => s.VisitNumber))
                .ForMember(d => d.AdmNo, o => o.MapFrom(s => s.AdmissionNumber))
                .ForMember(d => d.Cno, o => o.MapFrom(s => s.PatientNumber))
                .ForMember(d => d.Age, o => o.MapFrom(s => s.AgeInfo))
                .ForMember(d => d.JsUid, o => o.MapFrom(s => s.RegisteredUserID))
                .ForMember(d => d.JsDate, o => o.MapFrom(s => s.RegisteredDateTime.Date))
                .ForMember(d => d.JsTime, o => o.MapFrom(s => s.RegisteredDateTime.ToString("HH:mm:ss")))
                .ForMember(d => d.ChoJae, o => o.MapFrom(s => (int)s.EncounterType))
                .ForMember(d => d.JuYaKong, o => o.MapFrom(s => (int)s.DayNightHoliday))
                .ForMember(d => d.JjGubun, o => o.MapFrom(s => (int)s.PatientSharingType))
                .ForMember(d => d.TbJinryo, o => o.MapFrom(s => (int)s.TbJinryo))
                .ForMember(d => d.UDept, o => o.MapFrom(s => (int)s.UDept))
                .ForMember(d => d.UCode, o => o.MapFrom(s => s.UnionCode))
                .ForMember(d => d.CardNum, o => o.MapFrom(s => s.CardNumber))
                .ForMember(d => d.Father, o => o.MapFrom(s => s.GuardianName))
                .ForMember(d => d.Jinryosil, o => o.MapFrom(s => s.ConsultationRoom))
                .ForMember(d => d.Subject, o => o.MapFrom(s => ((int)s.Subject).ToString("D2")))
                .ForMember(d => d.JinTime, o => o.MapFrom(s => s.ConsultationDateTime.ToString("HH:mm:ss")))
                .ForMember(d => d.LastJinDate, o => o.MapFrom(s => s.LastConsultationDateTime.Date))
                .ForMember(d => d.LastJinTime, o => o.MapFrom(s => s.LastConsultationDateTime.ToString("HH:mm:ss")))
                .ForMember(d => d.Discount, o => o.MapFrom(s => s.Discount))
                .ForMember(d => d.JrResult, o => o.MapFrom(s => (int)s.DischargeType))
                .ForMember(d => d.PrevJs, o => o.MapFrom(s => s.PreviousVisitNumber))
                .ForMember(d => d.OccurDate, o => o.MapFrom(s => s.DateOfDisaster))
                .ForMember(d => d.Phenom, o => o.MapFrom(s => s.Symptom))
                .ForMember(d => d.BTudays, o => o.MapFrom(s => s.MaxMedicationDaysOfinternalMedicine))
                .ForMember(d => d.MulriUid, o => o.MapFrom(s => s.PhysicalTherapyID))
                .ForMember(d => d.DoctorUid, o => o.MapFrom(s => s.DoctorUserID))
                .ForMember(d => d.FRegi, o => o.MapFrom(s => AlromexCommonMethods.UbEncrypt(s.GuardianRrn)))
                .ForMember(d => d.BCg, o => o.MapFrom(s => s.IsClaimable ? 1 : 0))
                .ForMember(d => d.NewCard, o => o.MapFrom(s => s.IsNewCard ? 1 : 0))
                .ForMember(d => d.OneDay, o => o.MapFrom(s => s.IsKidneyDialysis ? 1 : 0))
                .ForMember(d => d.RepeatCnt, o => o.MapFrom(s => (int)s.VeteranGrade == 0 && (int)s.VeteranClaimType == 0 ? 0 : ((int)s.VeteranGrade + 1) * 10 + ((int)s.VeteranClaimType + 1)))
                .ForMember(d => d.BunupCode, o => o.MapFrom(s => s.SpdExceptionCode))
                .ForMember(d => d.GyobuDate, o => o.MapFrom(s => s.PrescriptionDate))
                .ForMember(d => d.GyobuNum, o => o.MapFrom(s => s.PrescriptionNumber))
                .ForMember(d => d.PresMemo, o => o.MapFrom(s => s.DurMemo))
                .ForMember(d => d.KtFlag, o => o.MapFrom(s => s.IsCheckup1 ? "1" : "0"))
                .ForMember(d => d.Gumjin, o => o.MapFrom(s => s.Checkup))
                .ForMember(d => d.FirstJinDate, o => o.MapFrom(s => s.FirstConsultationDate))
                .ForMember(d => d.JbPayNum, o => o.MapFrom(s => s.PaymentGuaranteeNumber))
                .ForMember(d => d.IsDisReg, o => o.MapFrom(s => s.RegisteredDiseaseFlags))
                .ForMember(d => d.IsDisRegData, o => o.MapFrom(s => s.RegisteredDiseaseData))
                .ForMember(d => d.DisReg, o => o.Ignore())
                .ForMember(d => d.State, o => o.Ignore()) // 원무가 등록
                .ForMember(d => d.YakgukNo, o => o.Ignore()) // 원무가 등록
                .ForMember(d => d.Tr01, o => o.Ignore())
                .ForMember(d => d.Tr02, o => o.Ignore())
                .ForMember(d => d.Tr03, o => o.Ignore())
                .ForMember(d => d.Tr04, o => o.Ignore())
                .ForMember(d => d.Tr05, o => o.Ignore())
                .ForMember(d => d.Tr06, o => o.Ignore())
                .ForMember(d => d.Tr07, o => o.Ignore())
                .ForMember(d => d.Tr08, o => o.Ignore())
                .ForMember(d => d.Tr09, o => o.Ignore())
                .ForMember(d => d.Tr10, o => o.Ignore())
                .ForMember(d => d.Tr11, o => o.Ignore())
                .ForMember(d => d.Tr12, o => o.Ignore())
                .ForMember(d => d.Tr13, o => o.Ignore())
                .ForMember(d => d.Tr14, o => o.Ignore())
                .ForMember(d => d.Tr15, o => o.Ignore())
                .ForMember(d => d.JTudays, o => o.Ignore()) // 처방에서 등록
                .ForMember(d => d.ImsangUid, o => o.Ignore())
                .ForMember(d => d.BangsaUid, o => o.Ignore())
                .ForMember(d => d.JojeUid, o => o.Ignore())
                .ForMember(d => d.CRelation, o => o.Ignore())
                .ForMember(d => d.Chunggu, o => o.Ignore())
                .ForMember(d => d.Progress, o => o.Ignore()) // 등록 시 0(신규), 접수 시 예비, 진료상황 표시 시 1
                .ForMember(d => d.EkgUid, o => o.Ignore())
                .ForMember(d => d.Shut, o => o.Ignore())
                .ForMember(d => d.MachId, o => o.Ignore())
                .ForMember(d => d.RadioId, o => o.Ignore())
                .ForMember(d => d.DocSetup, o => o.Ignore())
                .ForMember(d => d.MResult, o => o.Ignore())
                .ForMember(d => d.JColor, o => o.Ignore())
                .ForMember(d => d.TrValidDate, o => o.Ignore())
                .ForMember(d => d.PharmName, o => o.Ignore())
                .ForMember(d => d.PharmNo, o => o.Ignore())
                .ForMember(d => d.IsVat, o => o.Ignore())
                ;
        }
    }
}
