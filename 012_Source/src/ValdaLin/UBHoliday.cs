/*
 * Converts dates between the lunar and solar calendars from a per-year month-length table and
 * keeps, for one year, a string of day flags per month that IsHoliday reads. LoadHoliday fills
 * those strings from the HOLIDAY table when a database connection is available and otherwise from
 * DayData's weekday pattern, in which only Sundays carry the holiday flag. LoadHoliday must run
 * before IsHoliday, since the strings start out null. Both converters work through ref parameters
 * and only for years 1881 to 2050.
 */
using Dapper;
using System;
using System.Linq;

namespace ValdaLin
{
    public class UBHoliday
    {
        /// <summary>
        /// One 13-digit string per lunar year, index 0 being 1881 and the last of the 170 entries
        /// 2050. Both converters read 1 or 2 as a regular month of 29 or 30 days and 3 or 4 as a
        /// leap month of 29 or 30 days; a 0 in the thirteenth place means a twelve-month year.
        /// </summary>
        protected string[] lunarTable = {
                                   "1212122322121", "1212121221220", "1121121222120", "2112132122122", "2112112121220", "2121211212120",
                                   "2212321121212", "2122121121210", "2122121212120", "1232122121212", "1212121221220", "1121123221222",
                                   "1121121212220", "1212112121220", "2121231212121", "2221211212120", "1221212121210", "2123221212121",

                                   "2121212212120", "1211212232212", "1211212122210", "2121121212220", "1212132112212", "2212112112210",
                                   "2212211212120", "1221412121212", "1212122121210", "2112212122120", "1231212122212", "1211212122210",
                                   "2121123122122", "2121121122120", "2212112112120", "2212231212112", "2122121212120", "1212122121210",
                                   "2132122122121", "2112121222120", "1211212322122", "1211211221220", "2121121121220", "2122132112122",

                                   "1221212121120", "2121221212110", "2122321221212", "1121212212210", "2112121221220", "1231211221222",
                                   "1211211212220", "1221123121221", "2221121121210", "2221212112120", "1221241212112", "1212212212120",
                                   "1121212212210", "2114121212221", "2112112122210", "2211211412212", "2211211212120", "2212121121210",
                                   "2212214112121", "2122122121120", "1212122122120", "1121412122122", "1121121222120", "2112112122120",
                                   
                                   "2231211212122", "2121211212120", "2212121321212", "2122121121210", "2122121212120", "1212142121212",
                                   "1211221221220", "1121121221220", "2114112121222", "1212112121220", "2121211232122", "1221211212120",
                                   "1221212121210", "2121223212121", "2121212212120", "1211212212210", "2121321212221", "2121121212220",
                                   "1212112112210", "2223211211221", "2212211212120", "1221212321212", "1212122121210", "2112212122120",

                                   "1211232122212", "1211212122210", "2121121122210", "2212312112212", "2212112112120", "2212121232112",
                                   "2122121212110", "2212122121210", "2112124122121", "2112121221220", "1211211221220", "2121321122122",
                                   "2121121121220", "2122112112322", "1221212112120", "1221221212110", "2122123221212", "1121212212210",
                                   "2112121221220", "1211231212222", "1211211212220", "1221121121220", "1223212112121", "2221212112120",
                                   
                                   "1221221232112", "1212212122120", "1121212212210", "2112132212221", "2112112122210", "2211211212210",
                                   "2221321121212", "2212121121210", "2212212112120", "1232212122112", "1212122122110", "2121212322122",
                                   "1121121222120", "2112112122120", "2211231212122", "2121211212120", "2122121121210", "2124212112121",
                                   "2122121212120", "1212121223212", "1211212221220", "1121121221220", "2112132121222", "1212112121220",
                                   
                                   "2121211212120", "2122321121212", "1221212121210", "2121221212120", "1232121221212", "1211212212210",
                                   "2121123212221", "2121121212220", "1212112112220", "1221231211221", "2212211211220", "1212212121210",
                                   "2123212212121", "2112122122120", "1211212322212", "1211212122210", "2121121122120", "2212114112122",
                                   "2212112112120", "2212121211210", "2212232121211", "2122122121210", "2112122122120", "1231212122212",
                                   
                                   "1211211221220", "2121121321222", "2121121121220", "2122112112120", "2122141211212", "1221221212110",
                                   "2121221221210", "2114121221221" };

        protected struct holidayInfo
        {
            public int month;
            public int day;
            public int option;
            public int days;
        }

        /// <summary>
        /// Index 0 is January; each string holds one character per day, written by LoadHoliday and
        /// read by IsHoliday.
        /// </summary>
        protected string[] holiday = new string[12];

        protected holidayInfo[] specificHoliday = {
            new holidayInfo() { month = 1, day = 1, option = 1, days = 1 },
            new holidayInfo() { month = 3, day = 1, option = 2, days = 1 },
            new holidayInfo() { month = 5, day = 5, option = 2, days = 1 },
            new holidayInfo() { month = 6, day = 6, option = 1, days = 1 },
            new holidayInfo() { month = 8, day = 15, option = 2, days = 1 },
            new holidayInfo() { month = 10, day = 3, option = 2, days = 1 },
            new holidayInfo() { month = 10, day = 9, option = 2, days = 1 },
            new holidayInfo() { month = 12, day = 25, option = 1, days = 1 },
            new holidayInfo() { month = 1, day = 1, option = -3, days = 3 },
            new holidayInfo() { month = 8, day = 15, option = -3, days = 3 },
            new holidayInfo() { month = 4, day = 8, option = -2, days = 1 }
        };

        /// <summary>
        /// 음력으로부터 양력으로 변환한다.
        /// </summary>
        /// <param name="lYear"></param>
        /// <param name="lMonth"></param>
        /// <param name="lDay"></param>
        /// <param name="sYear"></param>
        /// <param name="sMonth"></param>
        /// <param name="sDay"></param>
        protected void ConvertLunarToSolar(int lYear, int lMonth, int lDay, ref int sYear, ref int sMonth, ref int sDay)
        {
            // Outside the table's years the lunar date is handed back unchanged as the solar one.
            if (lYear < 1881 || lYear > 2050)
            {
                sYear = lYear;
                sMonth = lMonth;
                sDay = lDay;
                return;
            }

            int memo = 0;
            var index = lYear - 1882;
            if (index >= 0)
            {
                // Adds the length of each lunar year before lYear: the digit sum plus 28 per
                // regular month and 26 for a leap month, since 28 plus 1 or 2 and 26 plus 3 or 4
                // both give 29 or 30. For lYear 1881 index is -1, nothing is added, and the
                // increment below selects row 0.
                for (int i = 0; i <= index; i++)
                {
                    var temp = lunarTable[i];
                    for (int j = 0; j < 13; j++)
                        memo += (temp[j] - '0');

                    if (temp[12] == '0')
                        memo += 12 * 28;
                    else
                        memo += 12 * 28 + 26;
                }
            }

            index++;
            // Month is the zero-based digit position of the wanted month; a leap month met before
            // it takes a digit of its own, so the position moves up by one. The loop sums every
            // month before that position, which means lMonth always names a regular month and a
            // leap month after it is never counted.
            var Month = lMonth - 1;
            var k = -1;
            var tempStr = lunarTable[index];
            while (true)
            {
                k++;
                if (k > 12) break;
                var temp = (tempStr[k] - '0');
                if (temp > 2)
                {
                    memo += 26 + temp;
                    Month++;
                }
                else
                {
                    if (k == Month) break;
                    memo += 28 + temp;
                }
            }

            // Adding 29 turns the count into days from solar 1881-01-01: lunar 1881-01-01 gives
            // memo 0+1+29 = 30, and AddDays(29) lands on 1881-01-30, the start date
            // ConverSolarToLunar uses.
            memo = memo + lDay + 29;

            var newDate = new DateTime(1881, 1, 1, 0, 0, 0);
            newDate = newDate.AddDays(memo - 1);

            sYear = newDate.Year;
            sMonth = newDate.Month;
            sDay = newDate.Day;
        }

        /// <summary>
        /// 양력으로부터 음력으로 변환한다.
        /// </summary>
        /// <param name="sYear"></param>
        /// <param name="sMonth"></param>
        /// <param name="sDay"></param>
        /// <param name="lYear"></param>
        /// <param name="lMonth"></param>
        /// <param name="lDay"></param>
        protected void ConverSolarToLunar(int sYear, int sMonth, int sDay, ref int lYear, ref int lMonth, ref int lDay)
        {
            if (sYear < 1881 || sYear > 2050)
            {
                lYear = sYear;
                lMonth = sMonth;
                lDay = sDay;
                return;
            }

            int temp;
            var length = lunarTable.Length;
            var lDayCnt = new int[length];

            // lDayCnt[i] becomes the length of lunar year 1881+i: digits 1 and 3 add 29 days, 2
            // and 4 add 30, and a 0 adds nothing.
            for (int i = 0; i < length; i++)
            {
                lDayCnt[i] = 0;
                var data = lunarTable[i];
                for (int j = 0; j < 12; j++)
                {
                    switch (data[j] - '0')
                    {
                        case 1:
                        case 3:
                            lDayCnt[i] += 29;
                            break;
                        case 2:
                        case 4:
                            lDayCnt[i] += 30;
                            break;
                    }
                }

                switch (data[12] - '0')
                {
                    case 1:
                    case 3:
                        lDayCnt[i] += 29;
                        break;
                    case 2:
                    case 4:
                        lDayCnt[i] += 30;
                        break;
                }
            }

            // The count is one-based from solar 1881-01-30, lunar new year 1881 in this table, so
            // 1881-01-30 gives diffDate 1.
            var stDate = new DateTime(1881, 1, 30, 0, 0, 0);
            var edDate = new DateTime(sYear, sMonth, sDay, 0, 0, 0);

            var diff = new TimeSpan();
            diff = edDate - stDate;
            var diffDate = diff.Days + 1;
            var tYear = 0;
            // Whole lunar years are subtracted until the remainder fits in one; that remainder is
            // the 1-based day within lunar year lYear.
            for (int i = 0; i < length; i++)
            {
                if (diffDate <= lDayCnt[i])
                {
                    lYear = 1881 + i;
                    tYear = i;
                    break;
                }
                diffDate = diffDate - lDayCnt[i];
            }

            var data1 = lunarTable[tYear];
            int m;
            if (data1[12] - '0' == 0)
                m = 12;
            else
                m = 13;

            int resultM = 0, resultD = 0;
            // Regular months advance resultM while a leap month keeps the number of the month
            // before it, so a day inside a leap month comes back with that month number and no
            // leap flag. For example diffDate 1 stops in the first month with month 1, day 1.
            for (int i = 0; i < m; i++)
            {
                temp = data1[i] - '0';
                if (temp <= 2)
                {
                    resultM++;
                    resultD = temp + 28;
                }
                else
                {
                    resultD = temp + 26;
                }

                if (diffDate <= resultD)
                    break;

                diffDate = diffDate - resultD;
            }
            lMonth = resultM;
            lDay = diffDate;
        }

        /// <summary>
        /// Builds one character per day: '1' for Sunday, 'T' for Saturday and '0' otherwise, so a
        /// 31-day month gives 31 characters. Any month below 1 becomes December of the year before
        /// and any above 12 January of the year after.
        /// </summary>
        protected string DayData(int year, int month)
        {
            if (month < 1)
            {
                month = 12;
                year--;
            }
            if (month > 12)
            {
                month = 1;
                year++;
            }

            var tempStr = "";
            var date1 = new DateTime(year, month, 1, 0, 0, 0);

            // The day count is the span from this month's 1st to the next month's 1st, which
            // covers leap-year Februaries.
            var year1 = year;
            var month1 = month + 1;
            if (month1 > 12)
            {
                month1 = 1;
                year1++;
            }

            var date2 = new DateTime(year1, month1, 1, 0, 0, 0);

            var diff = new TimeSpan();
            diff = date2 - date1;

            var daycnt = diff.Days;
            for (int i = 0; i < daycnt; i++)
            {
                var date3 = new DateTime(year, month, i + 1, 0, 0, 0);
                if (date3.DayOfWeek == DayOfWeek.Sunday)
                {
                    tempStr += "1";
                }
                else if (date3.DayOfWeek == DayOfWeek.Saturday)
                {
                    tempStr += "T";
                }
                else
                {
                    tempStr += "0";
                }
            }

            return tempStr;
        }

        /// <summary>
        /// Returns DayData's weekday pattern as it is, so generated months mark only Sundays for
        /// IsHoliday.
        /// </summary>
        protected string AssignHoliday(int year, int month, bool applyFor5workDay)
        {
            var tempStr = DayData(year, month);

            return tempStr;
        }

        public void LoadHoliday(int year)
        {
            // The connection is fetched outside the try block, so exceptions such as a missing
            // DBServer.ini reach the caller rather than the log. A null connection falls back to
            // generated weekday data for all twelve months.
            var conn = UBYsrDataConnection.YsrDBConnection;

            try
            {
                if(conn == null)
                {
                    for (int i = 0; i < 12; i++)
                        holiday[i] = AssignHoliday(year, i + 1, false);

                    return;
                }

                HolidayInData holidayData = new HolidayInData();
                // Only the first row for the year is used; Dapper fills HolidayInData's month1 to
                // month12 fields from the columns of the same names.
                var sqlText = string.Format(@"SELECT * FROM HOLIDAY WHERE YEAR = '{0}'", year);
                var qResult = conn.Query<HolidayInData>(sqlText);

                if (qResult.Count() > 0)
                {
                    holidayData = qResult.AsList()[0];
                    holiday[0] = holidayData.month1;
                    holiday[1] = holidayData.month2;
                    holiday[2] = holidayData.month3;
                    holiday[3] = holidayData.month4;
                    holiday[4] = holidayData.month5;
                    holiday[5] = holidayData.month6;
                    holiday[6] = holidayData.month7;
                    holiday[7] = holidayData.month8;
                    holiday[8] = holidayData.month9;
                    holiday[9] = holidayData.month10;
                    holiday[10] = holidayData.month11;
                    holiday[11] = holidayData.month12;
                }
                else
                {
                    for (int i = 0; i < 12; i++)
                        holiday[i] = AssignHoliday(year, i + 1, false);
                }
            }
            catch(Exception ex)
            {
                // Query failures are logged with a timestamp and swallowed, leaving holiday as it
                // was before the call.
                System.Diagnostics.Trace.WriteLine(string.Format("[{0:yyyy-MM-dd HH:mm:ss}] {1}{2}{3}", DateTime.Now, ex.Message, Environment.NewLine, ex.StackTrace));
            }
        }

        /// <summary>
        /// month runs 1 to 12 and day is 1-based; only '1' counts, so a Saturday's 'T' is not a
        /// holiday. Without a prior LoadHoliday the month string is null and this throws, and a day
        /// past the month's length makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public bool IsHoliday(int month, int day)
        {
            if (holiday[month - 1].Substring(day - 1, 1) == "1")
                return true;
            else
                return false;
        }

        /// <summary>
        /// One HOLIDAY row; each field is a month's day string, copied into holiday unchanged.
        /// </summary>
        protected class HolidayInData
        {
            public string month1;
            public string month2;
            public string month3;
            public string month4;
            public string month5;
            public string month6;
            public string month7;
            public string month8;
            public string month9;
            public string month10;
            public string month11;
            public string month12;
        }
    }
}
