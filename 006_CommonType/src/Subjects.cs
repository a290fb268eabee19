namespace AlromexKiosk_Manager_Common.CommonType
{
    public enum Subjects
    {
        /// <summary>
        /// 00
        /// </summary>
        일반의,

        /// <summary>
        /// 01
        /// </summary>
        내과,

        /// <summary>
        /// 02
        /// </summary>
        신경과,

        /// <summary>
        /// 03
        /// </summary>
        정신건강의학과,

        /// <summary>
        /// 04
        /// </summary>
        외과,

        /// <summary>
        /// 05
        /// </summary>
        정형외과,

        /// <summary>
        /// 06
        /// </summary>
        신경외과,

        /// <summary>
        /// 07
        /// </summary>
        흉부외과,

        /// <summary>
        /// 08
        /// </summary>
        성형외과,

        /// <summary>
        /// 09
        /// </summary>
        마취통증의학과,

        /// <summary>
        /// 10
        /// </summary>
        산부인과,

        /// <summary>
        /// 11
        /// </summary>
        소아청소년과,

        /// <summary>
        /// 12
        /// </summary>
        안과,

        /// <summary>
        /// 13
        /// </summary>
        이비인후과,

        /// <summary>
        /// 14
        /// </summary>
        피부과,

        /// <summary>
        /// 15
        /// </summary>
        비뇨기과,

        /// <summary>
        /// 16
        /// </summary>
        영상의학과,

        /// <summary>
        /// 17
        /// </summary>
        방사선종양학과,

        /// <summary>
        /// 19
        /// </summary>
        진단검사의학과,

        /// <summary>
        /// 20
        /// </summary>
        결핵과 = 20,

        /// <summary>
        /// 21
        /// </summary>
        재활의학과,

        /// <summary>
        /// 22
        /// </summary>
        핵의학과,

        /// <summary>
        /// 23
        /// </summary>
        가정의학과,

        /// <summary>
        /// 24
        /// </summary>
        응급의학과,

        /// <summary>
        /// 25
        /// </summary>
        직업환경의학과,

        /// <summary>
        /// 26
        /// </summary>
        예방의학과,

        /// <summary>
        /// 28
        /// </summary>
        응급실 = 28
    }
}
