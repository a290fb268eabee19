using System.Collections.Generic;
using CalveRia.Model;

namespace CalveRia.Service.Base
{
    /// <summary>
    /// 옵션을 취득합니다.
    /// </summary>
    public interface IOptionService : IBusinessService
    {
        /// <summary>
        /// 옵션을 취득합니다.
        /// </summary>
        /// <returns></returns>
        IEnumerable<Option> GetOptions();

        /// <summary>
        /// 내부 코드(room, user, sect)로 검색한 옵션 정보를 가져옵니다.
        /// </summary>
        /// <param name="room"></param>
        /// <param name="user"></param>
        /// <param name="sect"></param>
        /// <returns></returns>
        Option GetOption(string room = "FINALE", string user = "FINALE", string sect = ""); //접수창구에서 DB의 옵션테이블에서 사용자를 구분하려면 여기서 매개변수의 기본값들(room="FINALE", user="FINALE", sect="") 을 수정해야함
        // room = 예약키오스크(rsv)/아OO 문진에서 사용
        // user = 사용하는 textbox 정보(kiosk/textbox1 ~ 15, signarea, namearea, imagearea)

        /// <summary>
        /// 옵션 정보를 저장합니다.
        /// </summary>
        /// <param name="option"></param>
        void SaveOption(Option option);

        /// <summary>
        /// 옵션 정보를 제거합니다.
        /// </summary>
        /// <param name="option"></param>
        void DeleteOption(Option option);
    }
}
