/*
 * Wraps an object of type T in a remoting proxy that logs a trace line before and after each
 * intercepted call and forwards the call to the wrapped object by reflection. Exceptions are
 * logged and returned to the caller inside the reply message.
 */
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using LanmeVia.Log;

namespace LanmeVia.Proxy;

using System;

public class TraceProxy<T> : RealProxy
{

    private readonly T _decorated;

    public TraceProxy(T decorated)
        : base(typeof(T))
    {
        _decorated = decorated;
    }

    private static void Log(string msg)
    {
        LogService.Instance.Trace(msg);
    }

    public override IMessage Invoke(IMessage msg)
    {
        var methodCall = msg as IMethodCallMessage;
        var methodInfo = methodCall?.MethodBase as MethodInfo;

        Log(
            $"Before Executing '{methodCall?.MethodName}' in " +
            $"{methodInfo?.DeclaringType?.FullName}");

        try
        {
            var args = methodCall?.Args;
            // Reflection wraps exceptions thrown by the target in TargetInvocationException, which
            // the catch below unwraps so callers see the original.
            var result = methodInfo?.Invoke(_decorated, args);

            Log(
                $"After Executing '{methodCall?.MethodName}' in " +
                $"{methodInfo?.DeclaringType?.FullName}");

            // Passing args back as the out-argument array lets by-ref parameters updated by Invoke
            // reach the caller.
            return new ReturnMessage(result, args, args?.Length ?? 0, methodCall?.LogicalCallContext, methodCall);
        }
        catch (Exception e)
        {
            Log(
                $"Exception {e} Executing '{methodCall?.MethodName}' in {methodInfo?.DeclaringType?.FullName}");
            return new ReturnMessage(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e, methodCall);
        }
    }
}
