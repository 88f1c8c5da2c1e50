// Config runtime replacement (not the original library): the error thrown when table data does not fit its reader.
using System;

namespace Bright.Serialization
{
    public class SerializationException : Exception
    {
        public SerializationException(string message) : base(message)
        {
        }
    }
}
