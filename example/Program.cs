// The host example: does the host program's part with a stand-in probe plugged into the COM port
// that UserProperties remembers. Arguments: the probe's firmware version (default 3.40) and a new
// pipe diameter in mm (default 300).
using System;
using Stubs;
using Valmebex.Logger;
using Valmebex.Logger.PrimeProbe2;
using Valmebex.SerialComms;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // With no arguments the probe reports firmware 3.40 and the new diameter is 300 mm; a
            // second argument that is not a whole number makes int.Parse throw before anything is
            // set up.
            string strFirmware = args.Length > 0 ? args[0] : "3.40";
            int intDiameter = args.Length > 1 ? int.Parse(args[1]) : 300;

            // bytPort starts at 1 and is passed by ref, so the UserProperties constructor can
            // change it; every later step uses the value it holds afterwards.
            byte bytPort = 1;
            new UserProperties(ref bytPort, PrimeProbe2Logger.LOGGER_NAME);
            StandInProbe probe = new StandInProbe("ML 252", strFirmware, "100234", (int)SensorModel.PrimeMag);
            probe.FlowVelocity = 1.5;
            // Alarms are kept as "code,text", so the probe answers an alarm query with "1,10,Empty
            // pipe".
            probe.Alarms.Add("10,Empty pipe");
            // PlugIn replaces any device already on this port number.
            SerialPort.PlugIn(bytPort, probe);

            PrimeProbe2Logger logger = new PrimeProbe2Logger(CommsType.LOGGERCOMMS);
            logger.SerialPort.Settings.Port = bytPort;
            logger.UpdateProgress += (sender, e) =>
            {
                // Only text and footer updates are printed; every other update type is ignored.
                if (e.Type == ProgressUpdate.UpdateType.Text || e.Type == ProgressUpdate.UpdateType.Footer)
                    Console.WriteLine("  " + e.Value);
            };

            Console.WriteLine("Reading the probe on COM{0}", bytPort);
            if (logger.ReadAll(null, SensorModel.PrimeProbe2) != PrimeProbe2Logger.ReadBackResult.Succeeded)
            {
                Console.WriteLine("The probe on COM{0} is not a compact probe", bytPort);
                return 1;
            }
            PP2Properties properties = logger.Properties;
            Console.WriteLine("Probe {0} version {1} of {2:yyyy-MM-dd}, serial number {3}",
                logger.Version.LoggerType, logger.Version.Version, logger.Version.VersionDate, logger.SerialNumber);
            Console.WriteLine("Pipe diameter {0} mm, insertion {1}, empty pipe detection {2}",
                properties.PipeDiameter, properties.InsertionPosition.Name, properties.EmptyPipeDetection);
            Console.WriteLine("Output 1 {0}, output 2 {1}, channel 1 pulse {2} l for {3} {4}",
                properties.Output1.Description, properties.Output2.Description, properties.Channel1Pulses,
                properties.Channel1PulseTime.Value, properties.Channel1PulseTime.Units);
            Console.WriteLine("Volume units {0}, energy saving {1}, cut-off {2}, profile {3}, time constant {4}, skip threshold {5}",
                properties.VolumeUnits.Abreviation, properties.EnergySaving, properties.CutOffThreshold,
                properties.MeasureProfile.Name, properties.TimeConstant, properties.SkipThreshold);
            Console.WriteLine("Insertion factor {0}, profile factor {1}", properties.InsertionFactor, properties.ProfileFactor);

            bool blnInRange = true;
            // blnInRange starts true and stays true unless CheckLimit clears it; when it is
            // cleared, the returned text is printed instead of programming the probe.
            string strLimit = properties.limitPipeDiameter.CheckLimit(intDiameter, ref blnInRange);
            if (blnInRange)
            {
                properties.PipeDiameter = intDiameter;
                logger.ProgramAll(null, logger.SerialNumber);
            }
            else
                Console.WriteLine(strLimit);

            logger.Connect(null, bytPort);
            try
            {
                // The read-back is printed only when the new diameter was programmed.
                if (blnInRange)
                    Console.WriteLine("Pipe diameter read back: {0} mm", logger.GetPipeDiameter());
                Console.WriteLine("Flow {0}", logger.GetFlowRateValueTechnicalUnits());
                Console.WriteLine("Totalisers: positive {0}, partial positive {1}, negative {2}, partial negative {3}",
                    logger.GetVolumeTotaliser(), logger.GetVolumePartialTotaliser(),
                    logger.GetVolumeNegativeTotaliser(), logger.GetVolumePartialNegativeTotaliser());
                Console.WriteLine("Alarms: {0}", string.Join("; ", logger.GetAlarmStatus().Alarms));
                Console.WriteLine("Batteries: {0} %", string.Join(", ", logger.GetBatteryStatus().Batteries));
            }
            finally
            {
                // Disconnect runs even when one of the reads above throws, so the port is closed
                // before Main ends.
                logger.Disconnect();
            }
            return 0;
        }
    }
}
