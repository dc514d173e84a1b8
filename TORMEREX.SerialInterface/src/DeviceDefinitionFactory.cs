/*
 * Turns device settings into DeviceDefinition objects. LoadDeviceDefinitions walks the configured
 * device elements in collection order and converts each one. The serial settings are copied
 * straight from the element, and the data format is resolved through the supplied format factory.
 * UpdateConnectionSettings builds a fresh definition that keeps an existing device's name and
 * format but takes new port, framing and feature values. Both paths share one private helper that
 * copies the seven connection values, so a new connection setting has to be added there and passed
 * by both callers.
 */
using System.Collections.Generic;
using TORMEREX.DataFormat;

namespace TORMEREX.SerialInterface
{
    /// <summary>
    /// Lets callers obtain definitions without setting DeviceDefinition properties, whose setters
    /// are not public outside this assembly.
    /// </summary>
    public interface IDeviceDefinitionFactory
    {
        IList<IDeviceDefinition> LoadDeviceDefinitions(DeviceConfigurationSection deviceConfigurationSection,
                                                        IDataFormatFactory dataFormatFactory);

        IDeviceDefinition UpdateConnectionSettings(IDeviceDefinition currentDevice, string portName, int baudRate,
                                                   System.IO.Ports.Parity parity, int dataBits, 
                                                   System.IO.Ports.StopBits stopBits, bool enableUpload, bool enableWeather);
    }

    public class DeviceDefinitionFactory : IDeviceDefinitionFactory
    {
        public IList<IDeviceDefinition> LoadDeviceDefinitions(DeviceConfigurationSection deviceConfigurationSection,
                                                              IDataFormatFactory dataFormatFactory)
        {
            var deviceDefinitions = new List<IDeviceDefinition>();

            // The result follows the order of the configuration's devices collection.
            foreach (DeviceElement deviceElement in deviceConfigurationSection.Devices)
            {
                var deviceDefinition = LoadDevice(deviceElement, dataFormatFactory);
                if (deviceDefinition != null)
                {
                    deviceDefinitions.Add(deviceDefinition);
                }
            }
            return deviceDefinitions;
        }

        public IDeviceDefinition UpdateConnectionSettings(IDeviceDefinition currentDevice, string portName, int baudRate,
                                                   System.IO.Ports.Parity parity, int dataBits, 
                                                   System.IO.Ports.StopBits stopBits, bool enableUpload, bool enableWeather)
        {
            // A new object is built because IDeviceDefinition exposes no setters; currentDevice is
            // left unchanged, and the caller must use the returned instance.
            var deviceDefinition = new DeviceDefinition();
            deviceDefinition.DeviceName = currentDevice.DeviceName;
            UpdateConnectionSettings(deviceDefinition, portName, baudRate, parity, dataBits, stopBits, enableUpload, enableWeather);
            // The returned definition refers to the same Format object as currentDevice rather
            // than a copy of it.
            deviceDefinition.Format = currentDevice.Format;
            return deviceDefinition;
        }

        private static IDeviceDefinition LoadDevice(DeviceElement deviceElement, IDataFormatFactory dataFormatFactory)
        {
            var deviceDefinition = new DeviceDefinition();
            deviceDefinition.DeviceName = deviceElement.Name;
            UpdateConnectionSettings(deviceDefinition, deviceElement.PortName, deviceElement.BaudRate, deviceElement.Parity, 
                                                       deviceElement.DataBits, deviceElement.StopBits, deviceElement.EnableUpload,
                                                       deviceElement.EnableWeather);

            // Only this step uses the factory; every connection value above is taken from the
            // element as read.
            deviceDefinition.Format = dataFormatFactory.LoadDataFormat(deviceElement.DataFormat);
            return deviceDefinition;
        }

        /// <summary>
        /// Shared by both paths; DeviceName and Format are left for the caller to set.
        /// </summary>
        private static void UpdateConnectionSettings(DeviceDefinition deviceDefinition, string portName, int baudRate, 
            System.IO.Ports.Parity parity, int dataBits, System.IO.Ports.StopBits stopBits, bool enableUpload,
                                                   bool enableWeather)
        {
            deviceDefinition.BaudRate = baudRate;
            deviceDefinition.DataBits = dataBits;
            deviceDefinition.Parity = parity;
            deviceDefinition.PortName = portName;
            deviceDefinition.StopBits = stopBits;
            deviceDefinition.EnableUpload = enableUpload;
            deviceDefinition.EnableWeather = enableWeather;
        }
    }
}
