/*
 * Each call runs in fixed stages, and each stage returns its own status on failure: resolve the
 * assembly and method (NotFound), check the token (Unauthorized), log the arguments, convert them
 * (CheckPrmt), then invoke (OK or YSRError). Instance methods run on one cached object per
 * declaring type, so state held in those objects persists between calls from the page.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using EldeVia.Attr;
using EldeVia.Helper;
using EldeVia.Model;
using FenbeTix.Controllers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static EldeVia.Common.Constants;

namespace FenbeTix
{
    /// <summary>
    /// 웹-앱 브리지: 웹 화면의 호출(접두어, 클래스, 메서드, JSON 인자 배열, 토큰)을 접두어의 어셈블리(APIMatchAssembly)에서
    /// 찾아 부르고 {status, data, message} JSON 으로 답한다. [KioskInterface(false)] 가 아닌 메서드는 GetAdminToken 의 토큰이 있어야 한다.
    /// </summary>
    [ComVisible(true)]
    public class KioskBridge
    {
        /// <summary>
        /// Static, so it is shared by every bridge object; Activator.CreateInstance needs a public
        /// parameterless constructor on the declaring type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> instances = new ConcurrentDictionary<Type, object>();

        public string Call(string prefix, string className, string methodName, string args, string token)
        {
            // A null prefix is looked up as the empty string, so the lookup never receives a null
            // key.
            if (!APIMatchAssembly.Assemblydict.TryGetValue(prefix ?? "", out var assemblyName))
                return Answer(ResponseStatus.NotFound, null, "없는 접두어: " + prefix);

            JArray values;
            MethodInfo method;
            try
            {
                // Null or empty args means no arguments; text that is not a JSON array makes Parse
                // throw, which ends in NotFound below.
                values = JArray.Parse(string.IsNullOrEmpty(args) ? "[]" : args);
                var type = Types(Assembly.Load(assemblyName)).FirstOrDefault(t => t?.Name == className);
                // The first overload whose required-parameter count is at most the number of
                // values, and whose total parameter count is at least that number, is chosen; e.g.
                // three values match M(a, b, c = 1, d = 2) but not M(a).
                method = type?.GetMethods().FirstOrDefault(m => m.Name == methodName
                    && m.GetParameters().Count(p => !p.IsOptional) <= values.Count && values.Count <= m.GetParameters().Length);
            }
            catch (Exception e)
            {
                return Answer(ResponseStatus.NotFound, null, e.Message);
            }
            if (method == null)
                return Answer(ResponseStatus.NotFound, null, $"없는 메서드: {prefix} {className} {methodName}");

            // A method with no KioskInterface attribute also needs the token; only checkAuth set
            // to false skips the check.
            if ((method.GetCustomAttribute<KioskInterfaceAttribute>()?.checkAuth ?? true) && !IsAdminToken(token))
                return Answer(ResponseStatus.Unauthorized, null, "토큰 없음");

            var parameters = method.GetParameters();
            // Logged before conversion, with values shown as **** where the parameter carries
            // PrmtMasking; parameters[i] stays in range because the match above caps the number of
            // values at the parameter count.
            LogHelper.Instance.Info($"{prefix} {className}.{methodName}(" + string.Join(", ", values.Select((v, i) =>
                parameters[i].GetCustomAttribute<PrmtMaskingAttribute>() == null ? v.ToString(Formatting.None) : "****")) + ")");

            object[] arguments;
            try
            {
                // Omitted trailing values take the parameter's declared default; a value that
                // ToObject cannot convert throws and yields CheckPrmt.
                arguments = parameters.Select((p, i) => i < values.Count ? values[i].ToObject(p.ParameterType) : p.DefaultValue).ToArray();
            }
            catch (Exception e)
            {
                return Answer(ResponseStatus.CheckPrmt, null, e.Message);
            }

            try
            {
                var target = method.IsStatic ? null : instances.GetOrAdd(method.DeclaringType, Activator.CreateInstance);
                // The result is serialized inside this try block, so a serialization failure is
                // also reported as YSRError.
                var answer = Answer(ResponseStatus.OK, method.Invoke(target, arguments), null);
                // Only methods marked ResponseLogging have their full JSON answer logged.
                if (method.GetCustomAttribute<ResponseLoggingAttribute>() != null)
                    LogHelper.Instance.Info($"{prefix} {className}.{methodName} => {answer}");
                return answer;
            }
            catch (Exception e)
            {
                LogHelper.Instance.Error($"{prefix} {className}.{methodName}", e);
                // GetBaseException unwraps the TargetInvocationException that Invoke puts around
                // the method's own exception, so the page receives the inner message.
                return Answer(ResponseStatus.YSRError, null, e.GetBaseException().Message);
            }
        }

        /// <summary>
        /// GetAdminToken 이 만든 토큰: GUID(32자) + 그 해시
        /// </summary>
        private static bool IsAdminToken(string token) =>
            token != null && token.Length > 32 && CryptoHelper.Hash(token.Substring(0, 32)) == token.Substring(32);

        /// <summary>
        /// When some types fail to load, the returned array holds nulls in their place, which the
        /// t?.Name check in Call tolerates.
        /// </summary>
        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types;   // WPF 가 없는 곳(Mono)에서는 창 클래스만 빠진다
            }
        }

        /// <summary>
        /// The status is sent as its integer value; null data or message is written as JSON null.
        /// </summary>
        private static string Answer(ResponseStatus status, object data, string message) =>
            JsonConvert.SerializeObject(new { status = (int)status, data, message });
    }
}
