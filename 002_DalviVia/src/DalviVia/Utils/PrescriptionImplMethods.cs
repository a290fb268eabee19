/*
 * Produces prescription output text through one of two native exports of PrescriptionImpl.dll,
 * chosen by isThisForPharmacy. Both exports take the same arguments. The wrapper first points the
 * DLL search path at PathUtil's Zalraren folder and builds the StringBuilder arguments once. It
 * then calls the pharmacy export or the standard one and copies the output buffer into outputData.
 */
using System.Runtime.InteropServices;
using System.Text;
using DalviVia.Consts;

namespace DalviVia.Utils 
{
    class PrescriptionImplMethods
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool SetDllDirectory(string lpPathName);

        [DllImport("PrescriptionImpl.dll", 
        CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Unicode)]
        private static extern bool CreatePrescription(
            StringBuilder chartNo, StringBuilder wno, StringBuilder jsDate, StringBuilder doctorOfficeId,StringBuilder doctorId, StringBuilder outputData);

        [DllImport("PrescriptionImpl.dll",
        CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Unicode)]
        private static extern bool CreatePrescriptionForPharmacy(
            StringBuilder chartNo, StringBuilder wno, StringBuilder jsDate, StringBuilder doctorOfficeId, StringBuilder doctorId, StringBuilder outputData);

        const int Capacity = 4096;
        public static bool CreatePrescription(string chartNo, int wno, System.DateTime jsDate,string doctorOfficeId, string doctorId, bool isThisForPharmacy, ref string outputData)
        {
            SetDllDirectory(PathUtil.GetAlromexZalrarenPath());
            // The inputs are wrapped as StringBuilders to match the native signatures, and a null
            // chartNo or id gives an empty builder.
            var chartNoSb = new StringBuilder(chartNo);
            var wnoSb = new StringBuilder(wno.ToString());
            // jsDate is sent as date-only yyyy-MM-dd text, and wno as its decimal text.
            var jsDateSb = new StringBuilder(jsDate.ToString("yyyy-MM-dd"));
            var doctorOfficeIdSb = new StringBuilder(doctorOfficeId);
            var doctorIdSb = new StringBuilder(doctorId);
            // The output buffer starts empty with a capacity of 4096 characters, and the chosen
            // export writes its text into it.
            var outputDataSb = new StringBuilder(Capacity);

            bool result;
            // true selects CreatePrescriptionForPharmacy and false selects CreatePrescription, and
            // the result is whatever the chosen export returns.
            if(isThisForPharmacy)
            {
                result = CreatePrescriptionForPharmacy(chartNoSb, wnoSb, jsDateSb, doctorOfficeIdSb, doctorIdSb, outputDataSb);
            }
            else
            {
                result = CreatePrescription(chartNoSb, wnoSb, jsDateSb, doctorOfficeIdSb, doctorIdSb, outputDataSb);
            }

            outputData = outputDataSb.ToString();
            return result;
        }
    }
}
