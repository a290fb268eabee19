/*
 * Maps local patient records (Patient, Patient1) to and from the EMR Chart model, plus a key
 * record to a Chart. The resident registration number is decrypted when building a Chart and
 * encrypted again when building a Patient. Members without explicit rules are filled by
 * AutoMapper's name matching.
 */
using AutoMapper;
using NorveTix.Model;
using QuadeRo.EMRModel;
using NorveTix;
using NorveTix.DataBase;
using LanmeVia.Helper;
using System;

namespace CalveRia.AutoMapperProfile
{
    public class PatientProfile : Profile
    {
        public PatientProfile()
        {
            // _id is ignored so the chart keeps its own identifier. The birth date is formatted
            // with the current culture's short date pattern.
            this.CreateMap<Patient, Chart>()
                .ForMember(d => d._id, o => o.Ignore())
                .ForMember(d => d.ssn, o => o.MapFrom(s => AlromexCommonMethods.UbDecrypt(s.Pregi)))
                .ForMember(d => d.chartNo, o => o.MapFrom(s => s.Cno))
                .ForMember(d => d.name, o => o.MapFrom(s => s.Name))           
                .ForMember(d => d.birthDate, o => o.MapFrom(s => s.Birthday.ToShortDateString()))
                .ForMember(d => d.gender, o => o.MapFrom(s => s.Gender.ToUpper()))
                .ForMember(d => d.address, o => o.MapFrom(s => new Address(s.Address, s.PostNum)))
                ;


            // The birth date loses its dashes ("1980-05-12" becomes "19800512") before ToDate
            // parses it. UDept is fixed to 1 and IntCno to 0. A null address gives empty Address
            // and PostNum.
            this.CreateMap<Chart, Patient>()
              .ForMember(d => d.Cno, o => o.MapFrom(s => s.chartNo))
              .ForMember(d => d.Name, o => o.MapFrom(s => s.name))
              .ForMember(d => d.Gender, o => o.MapFrom(s => s.gender))
              .ForMember(d => d.Birthday, o => o.MapFrom(s => s.birthDate.Replace("-", "").ToDate("99981231")))
              .ForMember(d => d.Pregi, o => o.MapFrom(s => AlromexCommonMethods.UbEncrypt(s.ssn)))
              .ForMember(d => d.UDept, o => o.MapFrom(s => 1))
              .ForMember(d => d.IntCno, o => o.MapFrom(s => Convert.ToInt64(0)))
              .ForMember(d => d.Address, o => o.MapFrom(s => s.address != null ? s.address.FullAddress : string.Empty))
              .ForMember(d => d.PostNum, o => o.MapFrom(s => s.address != null ? s.address.zipCode : string.Empty));

            // Only phone and comment are set explicitly; the rest go by name.
            this.CreateMap<Patient1, Chart>()
             .ForMember(d => d.phone, o => o.MapFrom(s => s.Tel2))
             .ForMember(d => d.comment, o => o.MapFrom(s => s.WMemo));


            this.CreateMap<Chart, Patient1>()
                .ForMember(d => d.Cno, o => o.MapFrom(s => s.chartNo))
                .ForMember(d => d.Tel2, o => o.MapFrom(s => s.phone))
                .ForMember(d => d.WMemo , o => o.MapFrom(s => s.comment));

            // The key record's UserKey becomes the chart's emrUserId.
            this.CreateMap<ZalraRenKeyToCno, Chart>()
            .ForMember(d => d.emrUserId, o => o.MapFrom(s => s.UserKey));
        }
    }
}
