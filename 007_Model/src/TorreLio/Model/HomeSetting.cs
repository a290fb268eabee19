/*
 * Defines one kiosk's home-screen settings, the Jinryosil entries it lists, and a set of per-day
 * hour fields. HomeSetting can fill its Jinryosil list from JSON text through a write-only
 * property. It offers a shallow Clone and a DeepCopy that copies each field into a new object.
 * IndividualHours keeps its reception, lunch and dinner spans as text with matching flags, and
 * JinryosilInfo.DeepCopy uses its Clone to copy each weekday.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using AlromexKiosk_Manager_Common.CommonType;

namespace TorreLio.Model
{
    public class HomeSetting
    {
        public string KioskID { get; set; } = "0";
        public string KioskName { get; set; } = "키오스크 이름1";
        public bool IsReceptionUse { get; set; } = true;
        public bool IsPaymentUse { get; set; } = true;
        public bool IsNoticeUse { get; set; } = false;
        public bool IsAccessabilityUse { get; set; }
        public List<Jinryosil> Jinryosils { get; set; } = new List<Jinryosil>();
        public string NoticeTitle { get; set; } = "";
        public string NoticeContent { get; set; } = "";
        public NoticeTextSizes NoticeTextSize { get; set; }

        /// <summary>
        /// Set-only, so Json.NET never writes it back out; assigning a JSON array replaces
        /// Jinryosils with the parsed list. Any exception is swallowed and the previous list stays
        /// in place, whereas the other _JSON setters reset to an empty list.
        /// </summary>
        public string Jinryosils_JSON
        {
            set
            {
                try
                {
                    Jinryosils = @JsonConvert.DeserializeObject<List<Jinryosil>>(value);
                }
                catch (Exception) { }
            }
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Strings, flags and the enum are independent afterwards, but Jinryosils is assigned by
        /// reference, so changes to entries through either object show in both.
        /// </summary>
        public HomeSetting DeepCopy()
        {
            return new HomeSetting()
            {
                KioskID = this.KioskID,
                KioskName = this.KioskName,
                Jinryosils = this.Jinryosils,
                IsReceptionUse = this.IsReceptionUse,
                IsPaymentUse = this.IsPaymentUse,
                IsNoticeUse = this.IsNoticeUse,
                IsAccessabilityUse = this.IsAccessabilityUse,
                NoticeContent = this.NoticeContent,
                NoticeTextSize = this.NoticeTextSize,
                NoticeTitle = this.NoticeTitle
            };
        }
    }

    public class Jinryosil
    {
        public string PCID { get; set; } = "";
        public bool isKioskUse { get; set; } = false;
    }

    public class IndividualHours
    {
        public string Reception_Start { get; set; } = "00:00";
        public string Reception_End { get; set; } = "00:00";
        public bool IsBreakWeek { get; set; }
        public string Lunch_Start { get; set; } = "00:00";
        public string Lunch_End { get; set; } = "00:00";
        public bool IsLunchSettingNone { get; set; }
        public string Dinner_Start { get; set; } = "00:00";
        public string Dinner_End { get; set; } = "00:00";
        public bool IsDinnerSettingNone { get; set; }

        /// <summary>
        /// All members are strings and bools, so this memberwise copy does not depend on the source
        /// afterwards.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
