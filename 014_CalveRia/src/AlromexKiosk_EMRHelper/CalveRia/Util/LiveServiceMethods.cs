/*
 * Sends one automation command to a native library found in the directory from
 * PathUtil.GetYsrExePath, and returns its text reply together with whether the native call
 * returned zero.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using LanmeVia.Log;
using LanmeVia.Util;

namespace CalveRia.Util
{
    public static class LiveServiceMethods
    {
        const int Capacity = 10240;

        [DllImport("appinterface.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern int fctSendMessageAutomation(short command, StringBuilder paramStr, StringBuilder ouputData);

        public static bool SendMessageAutomation(short command, string paramStr, ref string outputData)
        {
            try
            {
                NativeMethods.SetDllDirectory(PathUtil.GetYsrExePath());

                // The reply buffer is created with a capacity of 10240 characters, and its text is
                // read back into outputData after the native call.
                var result = new StringBuilder(Capacity);
                var resultInt = fctSendMessageAutomation(command, new StringBuilder(paramStr), result);
                outputData = result.ToString();
                // Only a native return code of 0 counts as success. Any exception is logged with
                // the command and parameters and becomes false, leaving outputData as the caller
                // passed it.
                return resultInt == 0;
            }
            catch(Exception OEx)
            {
                LogService.Instance.Error(OEx.Message);
                LogService.Instance.Debug($"[command]: {command}");
                LogService.Instance.Debug($"[paramStr]: {paramStr}");
                return false;
            }
        }
    }
}
