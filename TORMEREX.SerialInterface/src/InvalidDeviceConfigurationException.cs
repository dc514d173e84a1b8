/*
 * Exception for a device configuration that cannot be used, with the standard four constructors;
 * the last one rebuilds the Serializable type from serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace TORMEREX.SerialInterface
{
    [Serializable]
    public sealed class InvalidDeviceConfigurationException: Exception
    {
        public InvalidDeviceConfigurationException()
        {}

        public InvalidDeviceConfigurationException(string message): base(message)
        {}

        public InvalidDeviceConfigurationException(string message, Exception innerException): base(message, innerException)
        {}

        public InvalidDeviceConfigurationException(SerializationInfo info, StreamingContext context): base(info, context)
        {}
    }
}
