/*
 * Holds one HOSINFO row's four columns as public fields for Dapper.
 */
namespace ValdaLin.Data
{
    public class HosInfoData
    {
        public string yoyangnum;
        public string HName;
        public string sujnum;
        public string address;
    }
}
