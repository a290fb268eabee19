/*
 * Registers AutoMapper maps that move reservation data between the DAO and business models, build
 * a business reservation from an EMR Receipt, add its chart number from an EMR Chart, and turn a
 * stored reservation into visitor info for the completion screen. The Receipt and Chart maps fill
 * different members of the same business type.
 */
using System;

using AutoMapper;

using LanmeVia.Helper;


using CommonType = LanmeVia.CommonType;

using DaoModel = NorveTix.Model;
using BusinessModel = CalveRia.Model;

namespace CalveRia.AutoMapperProfile
{
	public class ZalraRenRsvProfile : Profile
	{

		public ZalraRenRsvProfile()
		{
			// RsvType and Source are set explicitly, and the other members match by name.
			CreateMap<DaoModel.ZalraRenRsv, BusinessModel.ZalraRenRsv>()
				.ForMember(d => d.RsvType, o => o.MapFrom(s => s.RsvType))
				.ForMember(d => d.Source, o => o.MapFrom(s => s.Source))
			;
			// The reverse direction has no member rules, so it depends on name matching alone.
			CreateMap<BusinessModel.ZalraRenRsv, DaoModel.ZalraRenRsv>();


			// Sdate, Stime, Requestedtime and Jsyear all come from createdAt. A createdAt of
			// 14:05:09 gives both times as "14:05:09" in 24-hour form. Isnewpatient only ever
			// becomes 2 (newPatient true) or 0, never 3.
			CreateMap<QuadeRo.EMRModel.Receipt, BusinessModel.ZalraRenRsv>()
				//회원번호: 내부키값
				.ForMember(d => d.Rkey, o => o.MapFrom(s => s._id))
				//회원명
				.ForMember(d => d.Name, o => o.MapFrom(s => s.userName))
				//생년월일
				.ForMember(d => d.Birthday, o => o.MapFrom(s => StringHelper.ToDate(s.birthDate, "99981231")))
				//성별구분(남 or 여, Man , Woman 모두 수용)
				.ForMember(d => d.Gender, o => o.MapFrom(s => s.gender))
				//핸드폰번호
				.ForMember(d => d.Phone, o => o.MapFrom(s => StringHelper.ToEmptyString(s.userPhone)))
				//증상
				.ForMember(d => d.Memo, o => o.MapFrom(s => StringHelper.ToEmptyString(s.symptomText)))
				//대기순번
				.ForMember(d => d.Wno, o => o.MapFrom(s => Convert.ToInt32(s.id)))
				//접수일자
				.ForMember(d => d.Sdate, o => o.MapFrom(s => s.createdAt))
				//접수시간
				.ForMember(d => d.Stime, o => o.MapFrom(s => s.createdAt.ToString("HH:mm:ss")))
				//접수시간
				.ForMember(d => d.Requestedtime, o => o.MapFrom(s => s.createdAt.ToString("HH:mm:ss")))
				//진료실, Default로 사용하는 KEY는 가상번호계산 참조
				.ForMember(d => d.Jinryosil, o => o.MapFrom(s => s.key))
				//접수년도
				.ForMember(d => d.Jsyear, o => o.MapFrom(s => Convert.ToInt32(s.createdAt.Year)))
				//대기인원, 예상대기시간
				.ForMember(d => d.Waitrank, o => o.MapFrom(s => s.treatWaiting))
				//초진여부 : 0 = 초진, 3 = 재진, 2 = 장기미방문
				.ForMember(d => d.Isnewpatient, o => o.MapFrom(s => s.newPatient ? 2 : 0))
				//사용자 ID
				.ForMember(d => d.UserKey, o => o.MapFrom(s => s.userId))
				.ForMember(d => d.ChildKey, o => o.MapFrom(s => StringHelper.ToEmptyString(s.familyMemberId)))
			;

			// Only Cno is configured here, and unlisted members follow name matching. The visitor
			// info map below sets VisitType to Default for every reservation and casts PaymentPlan
			// to int.
			CreateMap<QuadeRo.EMRModel.Chart, BusinessModel.ZalraRenRsv>()
				//초진번호조회, 차트번호, 초진여부가 0 또는 2일 경우 필요
				.ForMember(d => d.Cno, o => o.MapFrom(s => s.chartNo));

			//예약완료 화면 표시용
			CreateMap<DaoModel.ZalraRenRsv, QuadeRo.Zalraren.ZalrarenVisitorInfo>()
				.ForMember(d => d.VisitType, o => o.MapFrom(s => QuadeRo.Zalraren.ZalrarenVisitType.Default))
				.ForMember(d => d.PaymentPlan, o => o.MapFrom(s => (int)s.PaymentPlan))
				.ForMember(d => d.Key, o => o.MapFrom(s => s.Rkey))
				.ForMember(d => d.PrescriptionForPatient, o => o.MapFrom(s => s.ReqPrescriptionForPatient))
				.ForMember(d => d.PrescriptionForPharmacy, o => o.MapFrom(s => s.ReqPrescriptionForPharmacy))
				.ForMember(d => d.TreatmentReceipt, o => o.MapFrom(s => s.ReqMedicalReceipt))
				.ForMember(d => d.TreatmentDetailReceipt, o => o.MapFrom(s => s.ReqDetailedMedicalExpense))
			;

		}
	}
}
