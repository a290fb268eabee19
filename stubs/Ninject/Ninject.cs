// Stand-in for the Ninject dependency-injection library, which no registry here serves.
// Only the members the code calls: StandardKernel with NinjectModule bindings (Bind<T>().To<TImpl>()),
// Get<T> by binding metadata, by name and with ConstructorArgument. It creates the bound classes for real
// (a new instance per call, as Ninject's default transient scope), filling constructor parameters from the
// given arguments or from other bindings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Modules;
using Ninject.Parameters;
using Ninject.Planning.Bindings;

namespace Ninject.Planning.Bindings
{
    public interface IBindingMetadata
    {
        string Name { get; }
    }

    public class Binding : IBindingMetadata
    {
        public Type Service { get; set; }
        public Type Implementation { get; set; }
        /// <summary>
        /// Name has no setter, so every binding here is unnamed and a lookup by a non-null name
        /// never matches; Ninject lets a binding be named.
        /// </summary>
        public string Name { get; }
    }

    public class BindingToSyntax<T>
    {
        private readonly Binding _binding;

        public BindingToSyntax(Binding binding) { _binding = binding; }

        public BindingToSyntax<T> To<TImplementation>() where TImplementation : T
        {
            _binding.Implementation = typeof(TImplementation);
            return this;
        }
    }
}

namespace Ninject.Parameters
{
    public interface IParameter
    {
        string Name { get; }
        object Value { get; }
    }

    public class ConstructorArgument : IParameter
    {
        public ConstructorArgument(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public object Value { get; }
    }
}

namespace Ninject.Modules
{
    public interface INinjectModule
    {
        void OnLoad(List<Binding> bindings);
    }

    public abstract class NinjectModule : INinjectModule
    {
        private List<Binding> _bindings;

        public abstract void Load();

        public BindingToSyntax<T> Bind<T>()
        {
            var binding = new Binding { Service = typeof(T), Implementation = typeof(T) };
            _bindings.Add(binding);
            return new BindingToSyntax<T>(binding);
        }

        void INinjectModule.OnLoad(List<Binding> bindings)
        {
            _bindings = bindings;
            Load();
        }
    }
}

namespace Ninject
{
    public interface IKernel
    {
        object Get(Type service, Func<IBindingMetadata, bool> constraint, params IParameter[] parameters);
    }

    public class StandardKernel : IKernel
    {
        private readonly List<Binding> _bindings = new List<Binding>();

        public StandardKernel(params INinjectModule[] modules)
        {
            foreach (var module in modules)
            {
                module.OnLoad(_bindings);
            }
        }

        public object Get(Type service, Func<IBindingMetadata, bool> constraint, params IParameter[] parameters)
        {
            // When several bindings match, the last one is used, whereas Ninject throws an
            // ActivationException.
            var binding = _bindings.LastOrDefault(b => b.Service == service && (constraint == null || constraint(b)));
            var implementation = binding?.Implementation
                ?? (!service.IsAbstract && !service.IsInterface ? service : throw new ActivationException("No matching bindings are available for " + service.FullName));

            // 주어진 인자와 바인딩으로 채울 수 있는 생성자 중 매개변수가 가장 많은 것
            foreach (var ctor in implementation.GetConstructors().OrderByDescending(c => c.GetParameters().Length))
            {
                var args = new List<object>();
                // A parameter is filled only from a given argument or an unnamed binding of its
                // exact type. Ninject also builds unbound concrete parameter types, while here
                // such a constructor is skipped.
                foreach (var p in ctor.GetParameters())
                {
                    var given = parameters.FirstOrDefault(a => a.Name == p.Name);
                    if (given != null)
                        args.Add(given.Value);
                    else if (_bindings.Any(b => b.Service == p.ParameterType && b.Name == null))
                        args.Add(Get(p.ParameterType, m => m.Name == null));
                    else
                        break;
                }

                if (args.Count == ctor.GetParameters().Length)
                {
                    try
                    {
                        return ctor.Invoke(args.ToArray());
                    }
                    catch (TargetInvocationException e)
                    {
                        throw new ActivationException("Error activating " + implementation.FullName, e.InnerException);
                    }
                }
            }

            throw new ActivationException("No usable constructor for " + implementation.FullName);
        }
    }

    public class ActivationException : Exception
    {
        public ActivationException(string message, Exception inner = null) : base(message, inner) { }
    }

    public static class ResolutionExtensions
    {
        public static T Get<T>(this IKernel kernel, Func<IBindingMetadata, bool> constraint, params IParameter[] parameters)
            => (T)kernel.Get(typeof(T), constraint, parameters);

        public static T Get<T>(this IKernel kernel, params IParameter[] parameters)
            => (T)kernel.Get(typeof(T), null, parameters);

        public static T Get<T>(this IKernel kernel, string name, params IParameter[] parameters)
            => (T)kernel.Get(typeof(T), m => m.Name == name, parameters);
    }
}
