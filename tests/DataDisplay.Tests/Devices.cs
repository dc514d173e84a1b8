using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using TORMEREX.DataFormat;
using TORMEREX.SerialInterface;

namespace DataDisplay.Tests
{
    /// <summary>The devices of the program's own App.config, loaded as the program loads them.</summary>
    public static class Devices
    {
        public static string RepositoryRoot
        {
            get
            {
                var dir = new DirectoryInfo(AppContext.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "DataDisplay.sln")))
                {
                    dir = dir.Parent;
                }
                return dir.FullName;
            }
        }

        public static IList<IDeviceDefinition> Load()
        {
            var map = new ExeConfigurationFileMap
            {
                ExeConfigFilename = Path.Combine(RepositoryRoot, "DataDisplayApp", "src", "DataDisplayApp", "App.config")
            };
            var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            var section = (DeviceConfigurationSection) config.GetSection("deviceConfiguration");
            return new DeviceDefinitionFactory().LoadDeviceDefinitions(section, new DataFormatFactory());
        }

        public static IDeviceDefinition Weather { get { return Load().First(d => d.EnableWeather); } }

        public static IDeviceDefinition Gps { get { return Load().First(d => !d.EnableWeather); } }
    }
}
