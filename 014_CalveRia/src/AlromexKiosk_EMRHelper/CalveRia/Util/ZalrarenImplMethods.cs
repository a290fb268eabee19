/*
 * Wraps a native library loaded from the PathUtil.GetYsrToolPath directory in two entry points,
 * each running one command between an Init and a Dest call. ExecuteZalrarenWorker reports only the
 * library's boolean result, while ExecuteZalrarenWorkerWithReturn also copies a text reply into
 * outputData. Both point the DLL search directory at the tool folder before the first native call
 * and log each step. Unlike LiveServiceMethods, they log failures and then rethrow them, so
 * callers see the exceptions.
 */
using Newtonsoft.Json;
using System;
using System.Runtime.InteropServices;
using System.Text;
using LanmeVia.Log;
using LanmeVia.Util;

namespace CalveRia.Util
{
    public static class ZalrarenImplMethods
    {
        /// <summary>
        /// Size in characters of the reply buffer handed to ExecuteAPICall, compared with 10240 in
        /// LiveServiceMethods.
        /// </summary>
        const int Capacity = 2048;

        [DllImport("ZalrarenImpl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void Init();

        [DllImport("ZalrarenImpl.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool Execute(StringBuilder command, StringBuilder paramStr);

        [DllImport("ZalrarenImpl.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        private static extern bool ExecuteAPICall(StringBuilder command, StringBuilder paramStr, StringBuilder responseStr);

        [DllImport("ZalrarenImpl.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void Dest();

        public static bool ExecuteZalrarenWorker(string command, string paramStr)
        {
            LogService.Instance.Info($"========={nameof(ExecuteZalrarenWorker)} 시작: {DateTime.Now}===========");
            try
            {
                LogService.Instance.Info($"{nameof(ExecuteZalrarenWorker)} command: {command} {Environment.NewLine} paramstr: {paramStr}");

                // This must run before Init, because a DllImport library is located on the first
                // call into it.
                NativeMethods.SetDllDirectory(PathUtil.GetYsrToolPath());

                LogService.Instance.Info("[Init]: Prepare");
                Init();
                LogService.Instance.Info("[Init]: Done");

                LogService.Instance.Info("[Execute]: Prepare");
                // Both strings are wrapped in fresh StringBuilders because the native signatures
                // take StringBuilder parameters.
                var result = Execute(new StringBuilder(command), new StringBuilder(paramStr));
                LogService.Instance.Info($"[Execute]: Done - {result}");
                return result;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message);
                throw;
            }
            finally
            {
                // Dest runs in finally, so it follows a true result, a false result and an
                // exception alike. It runs even when SetDllDirectory or Init itself throws.
                Dest();
                LogService.Instance.Info($"========={nameof(ExecuteZalrarenWorker)} 종료: {DateTime.Now}===========");
            }
        }

        /// <summary>
        /// This follows the same sequence as ExecuteZalrarenWorker, but calls ExecuteAPICall with a
        /// reply buffer instead of Execute.
        /// </summary>
        public static bool ExecuteZalrarenWorkerWithReturn(string command, string paramStr, ref string outputData)
        {
            LogService.Instance.Info($"========={nameof(ExecuteZalrarenWorkerWithReturn)} 시작: {DateTime.Now}===========");
            try
            {
                NativeMethods.SetDllDirectory(PathUtil.GetYsrToolPath());

                LogService.Instance.Info($"{nameof(ExecuteZalrarenWorkerWithReturn)} command: {command} {Environment.NewLine} paramstr: {paramStr}");
                Init();
                var responseStr = new StringBuilder(Capacity);

                LogService.Instance.Info("[ExecuteAPICall]: Prepare");
                // The reply is copied only when the call returns true. On false, outputData keeps
                // the caller's value, so callers should check the return value before reading it.
                if (ExecuteAPICall(new StringBuilder(command), new StringBuilder(paramStr), responseStr))
                {
                    LogService.Instance.Info("[ExecuteAPICall]: Done - True");
                    outputData = responseStr.ToString();
                    LogService.Instance.Info($"[{nameof(ExecuteZalrarenWorkerWithReturn)} outputData]: {outputData}");
                    return true;
                }

                LogService.Instance.Info("[ExecuteAPICall]: Done - False");
                return false;
            }
            catch (Exception ex)
            {
                LogService.Instance.Error(ex.Message);
                throw;
            }
            finally
            {
                // As in ExecuteZalrarenWorker, Dest runs after every outcome, including the
                // rethrown exception.
                Dest();
                LogService.Instance.Info($"========={nameof(ExecuteZalrarenWorkerWithReturn)} 종료: {DateTime.Now}===========");
            }
        }
    }
}
