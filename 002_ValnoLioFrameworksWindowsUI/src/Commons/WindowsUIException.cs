/*
 * Exception type for the Windows UI layer, with the usual four constructors. The protected one
 * lets the base class restore its state from SerializationInfo when deserializing.
 */
using System;
using System.Runtime.Serialization;

namespace ValnoLio.Frameworks.WindowsUI.Commons
{
    public class WindowsUIException : Exception
    {
        public WindowsUIException() : base() { }
        public WindowsUIException(string message): base (message) { }
        public WindowsUIException(string message, Exception innerException) : base(message, innerException) { }
        protected WindowsUIException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
