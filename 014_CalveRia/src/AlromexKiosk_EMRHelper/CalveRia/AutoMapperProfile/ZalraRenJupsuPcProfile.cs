using AutoMapper;

namespace CalveRia.AutoMapperProfile
{
    /// <summary>
    /// ALROMEX_KIOSK 모델 간 DTO변환 프로파일
    /// </summary>
    public class ZalraRenJupsuPcProfile : Profile
    {
        /// <summary>
        /// 생성자
        /// </summary>
        public ZalraRenJupsuPcProfile()
        {
            this.CreateMap<NorveTix.Model.ZalraRenJupsuPc, CalveRia.Model.ZalraRenJupsuPc>();
            this.CreateMap<CalveRia.Model.ZalraRenJupsuPc, NorveTix.Model.ZalraRenJupsuPc>();
        }
    }
}
