/*
 * Exception type that adds no data or behaviour of its own; its four constructors pass message,
 * inner exception or serialized state straight to the Exception base.
 */
using System;
using System.Runtime.Serialization;

namespace Galroto.Arguments
{
    [Serializable]
    public class ArgumentsReadException : Exception
    {
        public ArgumentsReadException()
        {
        }

        public ArgumentsReadException(string message) : base(message)
        {
        }

        public ArgumentsReadException(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor used when a serialized instance is rebuilt; together with the
        /// Serializable attribute it lets the exception be serialized.
        /// </summary>
        protected ArgumentsReadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
