/*
 * Builds JSON request files that ask the GnNet side to process fee (수납) records, and writes each
 * one to the folder given by PathUtil.GetYsrAEIRequestPath(). Both public overloads fill the same
 * private request DTO with fixed header fields and one item per fee. They then serialize it with
 * Json.NET and write it under a name made by GenerateRequetFilename, which relies on
 * GenerateRandomString. Any failure is logged and turned into a false return rather than an
 * exception, and nothing is written if the failure happens before the write.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CalveRia.Util;
using CalveRia.Workflow.Base;
using LanmeVia.Constant;
using LanmeVia.Log;
using LanmeVia.Util;
using QuadeRo.EMRModel;

namespace CalveRia.Workflow
{
    public class GnNetWorkflow : IGnNetWorkflow
    {
        #region private

        /// <summary>
        /// JsonProperty names fix the wire keys, so the file looks like
        /// {"runMode":…,"moduleName":…,"admOpd":…,"data":[…]}; renaming a C# property does not
        /// change the JSON, but editing an attribute does.
        /// </summary>
        private class GnNetReceiveFeeRequest
        {
            [JsonProperty("runMode")]
            public int RunMode { get; set; }

            [JsonProperty("moduleName")]
            public string ModuleName { get; set; }

            [JsonProperty("admOpd")]
            public string AdmOpd { get; set; }

            [JsonProperty("data")]
            public List<GnNetReceiveFeeItem> DataList { get; set; }
        }

        /// <summary>
        /// One entry in the "data" array: chart number as "cno", date as "jsdate" and visit number
        /// as "wno", which is serialized as a JSON number because it is an int.
        /// </summary>
        private class GnNetReceiveFeeItem
        {
            [JsonProperty("cno")]
            public string ChartNo { get; set; }
            
            [JsonProperty("jsdate")]
            public string JsDate { get; set; }
            
            [JsonProperty("wno")]
            public int VisitNo { get; set; }
        }

        /// <summary>
        /// GnNet RequestReceiveFeeData 요청 파일명 생성 메소드
        /// </summary>
        private string GenerateRequetFilename()
        {
            // The name is a 17-digit local timestamp to the millisecond, an underscore, 32 random
            // characters and ".json". The random part keeps two requests made in the same
            // millisecond from overwriting each other.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff") + "_" + GenerateRandomString(32) + ".json";
        }

        #endregion

        #region IGnNetWorkflow 구현부

        /// <summary>
        /// EMR로부터 받아온 수납 데이터리스트를 GnNet에 정리하라고 요청하기 위한 파일 생성 메서드
        /// </summary>
        /// <param name="fees">수납 데이터 리스트</param>
        public bool RequestReceiveFeeDataGeneration(Fee[] fees)
        {
            try
            {
                // Each call creates a new file rather than appending to an existing one.
                string requetPath = Path.Combine(PathUtil.GetYsrAEIRequestPath(), GenerateRequetFilename());

                // The header fields are the same in both overloads: RunMode from
                // Constants.Literals.Numerics.Zero, the running executable's friendly name, and
                // the fixed flag "O".
                GnNetReceiveFeeRequest gnNetReceiveFeeRequest = new GnNetReceiveFeeRequest
                {
                    RunMode = Constants.Literals.Numerics.Zero,
                    ModuleName = AppDomain.CurrentDomain.FriendlyName,
                    AdmOpd = "O",
                    DataList = new List<GnNetReceiveFeeItem>()
                };

                // A null array throws NullReferenceException and is caught below, returning false.
                // An empty array still writes a file with an empty "data" list.
                foreach (var fee in fees)
                {
                    // Only the date part of createdAt is kept, as yyyy-MM-dd. Convert.ToInt32
                    // throws on a non-numeric or out-of-range id, and because the write comes
                    // after the loop, no partial file is left behind.
                    var gnNetReceiveFeeItem = new GnNetReceiveFeeItem
                    {
                        ChartNo = fee.chart.chartNo,
                        JsDate = fee.receipt.createdAt.ToString("yyyy-MM-dd"),
                        VisitNo = Convert.ToInt32(fee.receipt.id)
                    };

                    gnNetReceiveFeeRequest.DataList.Add(gnNetReceiveFeeItem);
                }

                // The whole request is serialized in one step and written with Encoding.Default,
                // the platform's default encoding, so the reader must decode with the same one.
                File.WriteAllText(requetPath, JsonConvert.SerializeObject(gnNetReceiveFeeRequest), Encoding.Default);

                return true;
            }
            catch (Exception exception)
            {
                // Only the message is logged, and at Info level; the caller learns of the failure
                // only through the false result.
                LogService.Instance.Info(exception.Message);

                return false;
            }
        }

        /// <summary>
        /// EMR로부터 받아온 모바일수납 데이터리스트를 GnNet에 정리하라고 요청하기 위한 파일 생성 메서드
        /// </summary>
        /// <param name="mobileFee">수납 데이터 리스트</param>
        public bool RequestReceiveFeeDataGeneration(MobileFee mobileFee)
        {
            try
            {
                string requetPath = Path.Combine(PathUtil.GetYsrAEIRequestPath(), GenerateRequetFilename());

                GnNetReceiveFeeRequest gnNetReceiveFeeRequest = new GnNetReceiveFeeRequest
                {
                    RunMode = Constants.Literals.Numerics.Zero,
                    ModuleName = AppDomain.CurrentDomain.FriendlyName,
                    AdmOpd = "O",
                    DataList = new List<GnNetReceiveFeeItem>()
                };

                // Single-record variant: the same file shape, but with exactly one item taken from
                // the mobile fee.
                var gnNetReceiveFeeItem = new GnNetReceiveFeeItem
                {
                    ChartNo = mobileFee.chart.chartNo,
                    JsDate = mobileFee.receipt.createdAt.ToString("yyyy-MM-dd"),
                    VisitNo = Convert.ToInt32(mobileFee.receipt.id)
                };

                gnNetReceiveFeeRequest.DataList.Add(gnNetReceiveFeeItem);

                File.WriteAllText(requetPath, JsonConvert.SerializeObject(gnNetReceiveFeeRequest), Encoding.Default);

                return true;
            }
            catch (Exception exception)
            {
                LogService.Instance.Info(exception.Message);

                return false;
            }
        }

        #endregion

        /// <summary>
        /// 파라미터 자리수에 맞춘 랜덤 문자열을 생성해 주는 메서드
        /// </summary>
        /// <param name="length">파라미터 자리수</param>
        /// <returns>length 길이의 문자열이 반환된다.</returns>
        private string GenerateRandomString(int length)
        {
            var builder = new StringBuilder();
            // Builds the alphabet in a fixed order: a–z, then 0–9, then A–Z, 62 characters in all.
            for (var i = Convert.ToInt32('a'); i <= Convert.ToInt32('z'); i += Constants.Literals.Numerics.One)
                builder.Append((char)i);
            for (var i = Convert.ToInt32('0'); i <= Convert.ToInt32('9'); i += Constants.Literals.Numerics.One)
                builder.Append((char)i);
            for (var i = Convert.ToInt32('A'); i <= Convert.ToInt32('Z'); i += Constants.Literals.Numerics.One)
                builder.Append((char)i);

            var characters = builder.ToString().ToCharArray();

            builder.Clear();

            var random = new Random();
            // Each of the length positions gets a character picked at random from that alphabet,
            // so the result always has exactly length characters.
            for (var i = Constants.Literals.Numerics.Zero; i < length; i += Constants.Literals.Numerics.One)
            {
                int randomNum = random.Next(characters.Length - 1);
                builder.Append(characters[randomNum]);
            }

            return builder.ToString();
        }
    }
}
