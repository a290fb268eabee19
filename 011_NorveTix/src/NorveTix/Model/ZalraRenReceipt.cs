/*
 * Holds one reception record: patient identity and contact, queue and visit fields, payment plan
 * and requested documents. Its only logic, FormattedPhoneNumber, recomputes a display number from
 * Phone on each read and never writes back.
 */
using System;
using System.Text.RegularExpressions;
using LanmeVia.Util;
using LanmeVia.ZalrarenPaymentType;
using Symbols = LanmeVia.Constant.Constants.Literals.Symbols;

namespace NorveTix.Model
{
    public class ZalraRenReceipt
    {
        public int Id { get; set; }
        public string? Jkey { get; set; }

        public string Name { get; set; } = null!;
        public DateTime Birthday { get; set; }
        public string Gender { get; set; } = null!;
        public string? Phone { get; set; }

        public string? Memo { get; set; }
        public int Status { get; set; }
        public string? Cno { get; set; }
        public int? Wno { get; set; }
        public DateTime? Jsdate { get; set; }
        public object? Jstime { get; set; }
        public DateTime Writetime { get; set; }
        public string? Jinryosil { get; set; }
        public string? Jsyear { get; set; }
        public int? Waitrank { get; set; }
        public int Isnewpatient { get; set; }
        public int ReceiptType { get; set; }

        /// <summary>
        /// 사용자키
        /// </summary>
        public string? UserKey { get; set; }

        /// <summary>
        /// 종속키
        /// </summary>
        public string? ChildKey { get; set; }

        public EnumPaymentPlan PaymentPlan { get; set; }

        ///<summary>
        /// 약처방 병원 보관
        ///</summary>
        public int ReqPrescriptionForPatient { get; set; }

        /// <summary>
        /// 약처방 약국 전달
        /// </summary>
        public int ReqPrescriptionForPharmacy { get; set; }

        public int ReqMedicalReceipt { get; set; }

        public int ReqDetailedMedicalExpense { get; set; }

        /// <summary>
        /// 변환된 번호
        /// </summary>
        public string FormattedPhoneNumber
        {
            get
            {
                // Stays empty for a null, blank or unmatched Phone, and for an undashed landline
                // number.
                string pnum = string.Empty;

                if (!string.IsNullOrWhiteSpace(Phone))
                {
                    // Landlines start with 02, or with 0 and then a digit other than 1 or 2 and a
                    // nonzero digit, and are kept only if they contain Symbols.Dash. Mobiles start
                    // with 01 and a digit, and undashed ones are split with Symbols.Dash. For
                    // "01012345678", [..3] gives "010", [3..^4] gives "1234" and [^4..] gives
                    // "5678". The ^4 end lets the middle part be 3 or 4 digits.
                    if (Regex.IsMatch(Phone, @"^(02|0[^1-2][1-9])(-[0-9]{3,4}-|[0-9]{3,4})[0-9]{4}$"))
                        pnum = Phone.Contains(Symbols.Dash) ? Phone : string.Empty;
                    else if (Regex.IsMatch(Phone, @"^01[0-9](-[0-9]{3,4}-|[0-9]{3,4})[0-9]{4}$"))
                        pnum = Phone.Contains(Symbols.Dash) ? Phone : Phone[..3] + Symbols.Dash + Phone[3..^4] + Symbols.Dash + Phone[^4..];
                }

                return pnum;
            }
        }
    }
}
