/*
 * Marks a class with the name of a public static parameterless method, which ExecuteFor finds on a
 * given type and invokes. The attribute can be applied several times to one class.
 */
using System;
using System.Reflection;

namespace PelneZa.Attribute
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class MapCreatorAttribute : System.Attribute
    {
        public MapCreatorAttribute()
        {
            this.Enabled = true;
        }

        public string MethodName { get; set; }
        public bool Enabled { get; set; }

        public void ExecuteFor(Type type)
        {
            // A disabled instance returns before the lookup, so a missing method is never reported
            // for it.
            if (!Enabled) return;

            var m = type.GetMethod(this.MethodName,
                BindingFlags.Public | BindingFlags.Static);

            if (m == null)
                throw new ArgumentException("Cannot find method " + MethodName + " for type " +
                                            type.Name + " - method must be public, static, and have empty parameters");

            // The empty argument array means a matching method that declares parameters fails here
            // rather than at lookup.
            m.Invoke(null, new object[] { });
        }
    }
}
