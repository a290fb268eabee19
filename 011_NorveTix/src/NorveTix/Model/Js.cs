/*
 * Wide property model of one Js row keyed by Year, Wno, AdmNo and Cno. It carries visit dates and
 * times, staff UIDs, Tr01 to Tr15 ints, and many string and int flag fields. Its only logic is
 * DischargeType, which maps the raw JrResult int onto the DischargeTypes enum. That mapping uses
 * AdmNo to decide whether a stored 귀가 result stands.
 */
using System;
using LanmeVia.CommonType;

namespace NorveTix.Model
{
    public class Js
    {
        public int Year { get; set; }
        public int Wno { get; set; }
        public int AdmNo { get; set; }
        public string Cno { get; set; } = null!;
        public string Age { get; set; } = null!;
        public string JsUid { get; set; } = null!;
        public DateTime JsDate { get; set; }
        public int ChoJae { get; set; }
        public int JuYaKong { get; set; }
        public int JjGubun { get; set; }
        public int TbJinryo { get; set; }
        public int UDept { get; set; }
        public string UCode { get; set; } = null!;
        public string CardNum { get; set; } = null!;
        public string Father { get; set; }
        public int State { get; set; }
        public string Jinryosil { get; set; } = null!;
        public string Subject { get; set; }
        /// <summary>
        /// JinTime, JsTime and LastJinTime are typed object, so their runtime type must be checked
        /// before use.
        /// </summary>
        public object JinTime { get; set; }
        public DateTime LastJinDate { get; set; }
        public int YakgukNo { get; set; }
        public int Discount { get; set; }
        /// <summary>
        /// JrResult is read directly by DischargeType below; callers wanting the enum should use
        /// that property rather than casting this value.
        /// </summary>
        public int JrResult { get; set; }
        public int PrevJs { get; set; }
        public DateTime OccurDate { get; set; }
        public int Tr01 { get; set; }
        public int Tr02 { get; set; }
        public int Tr03 { get; set; }
        public int Tr04 { get; set; }
        public int Tr05 { get; set; }
        public int Tr06 { get; set; }
        public int Tr07 { get; set; }
        public int Tr08 { get; set; }
        public int Tr09 { get; set; }
        public int Tr10 { get; set; }
        public int Tr11 { get; set; }
        public int Tr12 { get; set; }
        public int Tr13 { get; set; }
        public int Tr14 { get; set; }
        public int Tr15 { get; set; }
        public string Phenom { get; set; }
        public int JTudays { get; set; }
        public int BTudays { get; set; }
        public string ImsangUid { get; set; } = null!;
        public string BangsaUid { get; set; } = null!;
        public string MulriUid { get; set; } = null!;
        public string JojeUid { get; set; } = null!;
        public string DoctorUid { get; set; } = null!;
        public int CRelation { get; set; }
        public string FRegi { get; set; }
        public object JsTime { get; set; }
        public object LastJinTime { get; set; }
        public int Chunggu { get; set; }
        public int Progress { get; set; }
        public int BCg { get; set; }
        public string EkgUid { get; set; } = null!;
        public string Shut { get; set; }
        public int MachId { get; set; }
        public int RadioId { get; set; }
        public int DocSetup { get; set; }
        public int NewCard { get; set; }
        public string MResult { get; set; }
        public int JColor { get; set; }
        public int OneDay { get; set; }
        public int RepeatCnt { get; set; }
        public string TrValidDate { get; set; }
        public string BunupCode { get; set; }
        public string GyobuDate { get; set; }
        public string GyobuNum { get; set; }
        public string PresMemo { get; set; }
        public string PharmName { get; set; }
        public string PharmNo { get; set; }
        public string KtFlag { get; set; }
        public string IsDisReg { get; set; }
        public int Gumjin { get; set; }
        public DateTime FirstJinDate { get; set; }
        public string JbPayNum { get; set; }
        public int IsVat { get; set; }
        public string IsDisRegData { get; set; }
        public string DisReg { get; set; }
        public int CertType { get; set; } //증명서 타입

        /// <summary>
        /// The result depends only on JrResult and AdmNo. Raw values are normalized, so the
        /// property can differ from a plain (DischargeTypes)JrResult cast.
        /// </summary>
        public DischargeTypes DischargeType
        {
            get
            {
                switch (JrResult)
                {
                    case (int)DischargeTypes.귀가:
                        // A stored 귀가 stands only when AdmNo > 0; otherwise it becomes 강제종료. For
                        // example, AdmNo 12 gives 귀가, while AdmNo 0 gives 강제종료.
                        return this.AdmNo > 0 ? (DischargeTypes)JrResult : DischargeTypes.강제종료;

                    case (int)DischargeTypes.재원:
                    case (int)DischargeTypes.귀원:
                    case (int)DischargeTypes.즉입원:
                    // These four results pass through unchanged.
                    case (int)DischargeTypes.전원: return (DischargeTypes)JrResult;

                    case (int)DischargeTypes.통원:
                        // 통원 is reported as 귀가, regardless of AdmNo.
                        return DischargeTypes.귀가;

                    // A row still in 대기 is reported as 강제종료.
                    case (int)DischargeTypes.대기: return DischargeTypes.강제종료;

                    // Any JrResult matching none of the listed cases, such as an undefined int, is
                    // reported as 귀가.
                    default: return DischargeTypes.귀가;
                }
            }
        }
    }
}
