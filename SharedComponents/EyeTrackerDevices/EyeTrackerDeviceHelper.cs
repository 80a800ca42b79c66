using System;

namespace TobiiPeltemex.SharedComponents.EyeTrackerDevices
{
    public static class EyeTrackerDeviceHelper
    {
        // The mapping is derived from the member names of IntegratedSystemVersion alone: a serial
        // number is taken to start with the name of its model ("ITX30", "ITX40", "TX60", "TX96" or
        // "TX120"), in any case. Any other serial number is of an unknown model.
        private static readonly Tuple<string, IntegratedSystemVersion>[] SerialPrefixes =
        {
            Tuple.Create("ITX30", IntegratedSystemVersion.ITX30),
            Tuple.Create("ITX40", IntegratedSystemVersion.ITX40),
            Tuple.Create("TX60", IntegratedSystemVersion.TX60),
            Tuple.Create("TX96", IntegratedSystemVersion.Tx96Or120Mown),
            Tuple.Create("TX120", IntegratedSystemVersion.Tx96Or120Mown)
        };

        public static IntegratedSystemVersion GetEyeTrackerIntegratedSystemVersion(string serialNumber)
        {
            var serial = (serialNumber ?? string.Empty).Trim();
            foreach (var prefix in SerialPrefixes)
            {
                if (serial.StartsWith(prefix.Item1, StringComparison.OrdinalIgnoreCase))
                {
                    return prefix.Item2;
                }
            }

            return IntegratedSystemVersion.Unknown;
        }
    }
}
