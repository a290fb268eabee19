/*
 * Calls CreateMedicalReceipt in MedicalReceiptImpl.dll and returns its text output. It sets the
 * DLL search folder from PathUtil and turns chartNo, wno, jsDate (as yyyy-MM-dd), doctorOfficeId
 * and doctorId into StringBuilder arguments. The native side gets an empty buffer with 4096
 * characters of capacity, whose contents become outputData, and its boolean result is returned
 * unchanged.
 */
using System.Runtime.InteropServices;
using System.Text;
using DalviVia.Consts;

namespace DalviVia.Utils
{
    public static class MedicalReceiptImplMethods
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetDllDirectory(string lpPathName);

        [DllImport("MedicalReceiptImpl.dll",
        CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Unicode)]
        private static extern bool CreateMedicalReceipt(
            StringBuilder chartNo, StringBuilder wno, StringBuilder jsDate, 
            StringBuilder doctorOfficeId, StringBuilder doctorId,
            StringBuilder outputData);

        const int Capacity = 4096;
        public static bool CreateMedicalReceipt(string chartNo, int wno, System.DateTime jsDate,string doctorOfficeId, string doctorId, ref string outputData)
        {
            // This runs on every call, so the folder is found again each time by probing the drive
            // candidates.
            SetDllDirectory(PathUtil.GetAlromexZalrarenPath());
            var outputDataSb = new StringBuilder(Capacity);

            var result = CreateMedicalReceipt(
                new StringBuilder(chartNo),
                new StringBuilder(wno.ToString()),
                new StringBuilder(jsDate.ToString("yyyy-MM-dd")),
                new StringBuilder(doctorOfficeId),
                new StringBuilder(doctorId),
                outputDataSb);

            outputData = outputDataSb.ToString();
            return result;
        }
    }
}
