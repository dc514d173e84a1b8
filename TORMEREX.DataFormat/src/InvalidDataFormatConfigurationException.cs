/*
 * Sealed exception for a data format that does not match an expected format. It offers the four
 * usual exception constructors, including the serialization constructor that a [Serializable]
 * exception uses to rebuild itself from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace TORMEREX.DataFormat
{
    /// <summary>
    /// Thrown where a data format and not match an expected format.
    /// </summary>
    [Serializable]
    public sealed class InvalidDataFormatConfigurationException : Exception
    {
        public InvalidDataFormatConfigurationException()
        {
        }

        public InvalidDataFormatConfigurationException(string message) : base(message)
        {
        }

        public InvalidDataFormatConfigurationException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public InvalidDataFormatConfigurationException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }  
    }
}
