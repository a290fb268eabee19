/*
 * Carries a user login row and works out password expiry from pwdSetDate; both methods add six
 * months to the set time and compare the result with today.
 */
using System;

namespace TorreLio.Model
{
    public class UserInfoData
    {
        public string userid { get; set; }
        public string password { get; set; }
        public string uname { get; set; }
        public string yoyangnum { get; set; }
        public int groupID { get; set; }
        public int accessDeny { get; set; }
        public bool pwdinvalid { get; set; }
        public string pwdSetDate { get; set; }
        public string pinfoadmin { get; set; }

        /// <summary>
        /// 비밀번호 만료 체크
        /// </summary>
        /// <returns></returns>
        public ValidPassword CheckValidPassword()
        {
            // pwdSetDate must not be null, because Replace runs on it first.
            var dateTime = pwdSetDate.Replace("-", "");
            DateTime dt = DateTime.Now;
            // If the exact format does not match, the current time is used, so six months ahead
            // lands well past 15 days and the result is Valid.
            if (!DateTime.TryParseExact(pwdSetDate, "MM/dd/yyyy hh:mm:ss", null, System.Globalization.DateTimeStyles.None, out dt))
                dt = DateTime.Now;

            dt = dt.AddMonths(6);
            TimeSpan span = new TimeSpan();
            span = (dt - DateTime.Today);

            // A negative day count means the six-month point has passed (Closed), 0 to 15 gives
            // Before15day and anything higher gives Valid; for example, 10 days left yields
            // Before15day.
            if (span.Days < 0)
                return ValidPassword.Closed;
            else if (span.Days <= 15)
            {
                return ValidPassword.Before15day;
            }
            return ValidPassword.Valid;
        }
        public enum ValidPassword
        {
            Valid,
            Before15day,
            Closed
        }

        public int GetRemainDay()
        {
            var dateTime = pwdSetDate;
            dateTime = dateTime.Replace("-", "");
            // When the exact format fails, the text with hyphens removed is read as year, month
            // and day from its first eight characters; shorter or non-numeric text throws here.
            if (!DateTime.TryParseExact(pwdSetDate, "MM/dd/yyyy hh:mm:ss", null, System.Globalization.DateTimeStyles.None, out DateTime dt))
                dt = new DateTime(Convert.ToInt32(dateTime.Substring(0, 4)), Convert.ToInt32(dateTime.Substring(4, 2)), Convert.ToInt32(dateTime.Substring(6, 2)));
            dt = dt.AddMonths(6);
            TimeSpan span =new TimeSpan();
            span = (dt - DateTime.Today);

            // Days left until six months after the set date; the value is negative once that point
            // has passed.
            return span.Days;
        }

    }
}
