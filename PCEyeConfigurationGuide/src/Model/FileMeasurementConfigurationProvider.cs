/*
 * Loads the known-host configuration by deserializing XML with DataContractSerializer from the
 * path the application resolves for ConfigurationFileId. A missing file or content that cannot be
 * deserialized is logged as a warning, and an empty configuration is returned instead, so the
 * guide carries on without predefined measurements.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml;
using Tobii.ISConfig.Common.ViewModel;
using TobiiPeltemex.SharedComponents.Logging;

namespace Tobii.PCEye.ConfigurationGuide.Model
{
    public class FileMeasurementConfigurationProvider : IMeasurementConfigurationProvider
    {
        #region Class members

        public static String ConfigurationFileId = "FileMeasurementConfiguration";

        private readonly IApplication _application;
        
        #endregion

        #region Constructor

        public FileMeasurementConfigurationProvider(IApplication application)
        {
            _application = application;
        }

        #endregion

        public EyeTrackingMeasurementConfiguration GetConfiguration()
        {
            try
            {
                var configFilePath = _application.GetConfigurationFilePath(ConfigurationFileId);

                var deserializer = new DataContractSerializer(typeof(EyeTrackingMeasurementConfiguration));
                // DTD processing is ignored and the resolver is null, so the reader does not fetch
                // external DTDs or entities.
                using (var reader = new XmlTextReader(configFilePath) { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null })
                {
                    return (EyeTrackingMeasurementConfiguration) deserializer.ReadObject(reader);
                }
            }
            catch (FileNotFoundException fnfe)
            {
                Log.Warn("Failed to find configuration file for predefined measurements, proceeding...", fnfe);
            }
            catch (SerializationException se)
            {
                Log.Warn("Failed to deserialize predefined configurations, proceeding...", se);
            }

            // Reached only after one of the two logged failures; other exception types are not
            // caught here.
            return new EyeTrackingMeasurementConfiguration();
        }
    }
}
