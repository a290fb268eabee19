/*
 * Wraps a native export of DetailedMedicalExpenseImpl.dll that writes detailed medical expense
 * output as text. The public overload points the DLL search path at PathUtil's Zalraren folder and
 * converts every argument to a StringBuilder. It then calls the native function and copies the
 * text written into a preallocated buffer back to the caller.
 */
using System.Runtime.InteropServices;
using System.Text;
using DalviVia.Consts;

namespace DalviVia.Utils
{
    public static class DetailedMedicalExpenseImplMethods
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetDllDirectory(string lpPathName);

        [DllImport("DetailedMedicalExpenseImpl.dll",
        CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Unicode)]
        private static extern bool CreateDetailedMedicalExpense(
            StringBuilder chartNo, StringBuilder admOpd, StringBuilder jsDate, 
            StringBuilder wno, StringBuilder doctorId, StringBuilder applicantName, StringBuilder relationship,
            StringBuilder staffId,
            StringBuilder outputData);

        const int Capacity = 4096;
        public static bool CreateDetailedMedicalExpense(
            string chartNo, EnumCareServiceType admOpd, System.DateTime jsDate,
            int wno, string doctorId, string applicantName, string realtionship,
            string staffId, 
            ref string outputData)
        {
            // The search folder is set before the native call so the loader can find the DLL
            // there; the result of SetDllDirectory is not checked.
            SetDllDirectory(PathUtil.GetAlromexZalrarenPath());
            // The native side receives an empty buffer that starts with a capacity of 4096
            // characters, and whatever it writes there becomes outputData.
            var outputDataSb = new StringBuilder(Capacity);

            // admOpd is passed as its numeric enum value, jsDate as date-only yyyy-MM-dd text, and
            // wno as its decimal text.
            var result = CreateDetailedMedicalExpense(
                new StringBuilder(chartNo),
                new StringBuilder(((int)admOpd).ToString()),
                new StringBuilder(jsDate.ToString("yyyy-MM-dd")),
                new StringBuilder(wno.ToString()),
                new StringBuilder(doctorId),
                new StringBuilder(applicantName),
                new StringBuilder(realtionship),
                new StringBuilder(staffId),
                outputDataSb);

            outputData = outputDataSb.ToString();
            return result;
        }
    }
}
