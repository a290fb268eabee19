/*
 * A project-specific exception type; each constructor passes its arguments to the matching
 * System.Exception constructor and adds no state.
 */
using System;

namespace Zalraren
{
    public class ZalrarenException : Exception
    {
        public ZalrarenException()
        { }

        public ZalrarenException(string message)
            : base(message)
        { }

        public ZalrarenException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Serialization constructor that lets the base class rebuild the exception's data from
        /// info.
        /// </summary>
        protected ZalrarenException(
                System.Runtime.Serialization.SerializationInfo info,
                System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        { }
    }
}
