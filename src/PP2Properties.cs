/*
 * Holds a probe's settings as properties, with numeric limits for checking entered values and
 * helpers that compare two sets of settings. Pipe diameter and insertion position drive the
 * insertion and profile factors. Their setters call UpdateFiFp, which recomputes both factors
 * through ProfilingMaths while automatic mode is on, and then raise a change event. SetFiFp loads
 * factors from outside and stays in automatic mode only if they match the computed ones. EqualTo
 * turns differing fields into a list of command codes, and Clone copies values through the same
 * setters, so the copy's factors are recomputed rather than copied.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Collections.Generic;
using Valmebex.Measure;

namespace Valmebex.Logger.PrimeProbe2
{
	/// <summary>
	/// PP2Properties.SensorModel holds a plain int rather than this type, so comparing it with
	/// these members needs a cast.
	/// </summary>
	[Flags]
	public enum SensorModel
	{
		PrimeProbe2Remote = 0x0E,
		PrimeProbe2 = 0x10,
		PrimeMag = 0x04
	}

	public class PP2Properties : ICloneable
	{
		// delegates
		public delegate void PipeChangedHandler(int newDiameter);
		public delegate void SensorInsertionChangedHandler(SensorInsertion sensorinsertion);

		// constants
		private const double DblFullScaleConst = 0.008;
		/// <summary>
		/// Starting value of Velocity and the value ResetVelocity restores.
		/// </summary>
		public const double DEFAULT_VELOCITY = 2;

		// static members
		private static ResourceManager resources = new ResourceManager("Valmebex.Logger.PrimeProbe2.Language", Assembly.GetExecutingAssembly());

		//members
		private int m_intPipeDiameter = 50;  
		private bool m_blnEmptyPipeDetect;
		/// <summary>
		/// Together with the pipe diameter, this position's Value is the input ProfilingMaths uses
		/// for the automatic factors.
		/// </summary>
		private SensorInsertion m_SensorInsertion = new SensorInsertion(SensorInsertion.Position.CentreLine);
		private bool m_blnEmptyPipeCalib;  
		private bool m_blnZeroPointCalib;  
		private bool m_blnZeroPointReset;
		private double m_dblFullScale;  
		private MeasureProfile m_MeasureProfile = new MeasureProfile(MeasureProfile.Characteristic.MaxLife);
		private Unit m_Volume = VolumeUnit.GetUnit(VolumeUnit.Units.Litres);
		private Unit m_Flow = FlowUnit.GetUnit(FlowUnit.Units.LitresPerSec);
		private int m_intVolumeTotalDP;
		private double m_dblCh1PulseValue;

		private Duration m_Ch1PulseTime = PulseDuration.GetUnit(PulseDuration.TimeUnits.MilliSecs);
		private double m_dblCh2PulseValue;

		private Duration m_Ch2PulseTime = PulseDuration.GetUnit(PulseDuration.TimeUnits.MilliSecs);
		private double m_dblFilterTimeConst;  
		private int m_intSkipThreshold;  
		/// <summary>
		/// EqualTo compares this only to one decimal place, so smaller changes are not reported.
		/// </summary>
		private double m_dblCutOffThreshold = 0.5;  
		private int m_intSampleTime = 1;  
		private Outputs m_Output1 = new Outputs(Outputs.Function.OFF);
		private Outputs m_Output2 = new Outputs(Outputs.Function.OFF);
		private Languages m_Language = new Languages(Languages.Language.EN);
		private bool m_blnVolTotFwdReset;
		private bool m_blnVolPartFwdReset;
		private bool m_blnVolTotRevReset;
		private bool m_blnVolPartRevReset;
		private bool m_blnEnergySaving = true;
		/// <summary>
		/// Both factors start at 0.5 and are not computed at construction. They first follow the
		/// automatic calculation when PipeDiameter or InsertionPosition is set or UpdateFiFp is
		/// called.
		/// </summary>
		private double m_dblInsertionFactor = 0.5;
		private double m_dblProfileFactor = 0.5;
		private int m_intEnergySavingSampleNumber = 2;
		/// <summary>
		/// When true, UpdateFiFp overwrites both factors from ProfilingMaths. SetFiFp clears it
		/// whenever the supplied factors differ from the computed ones.
		/// </summary>
		private bool blnAutomatic = true;
		private bool m_blnResetTotalisers;

		//limits
		public Limit limitPipeDiameter = new Limit("mm", 50, 10000);
		/// <summary>
		/// Starting value only: GetFullScaleLimit replaces this field with a limit in the current
		/// flow unit each time it runs.
		/// </summary>
		private Limit limitFullScale = new Limit("m3/h", 56, 1394);
		/// <summary>
		/// Bounds are in litres, and CheckPulseRange converts pulse values to litres before
		/// checking them.
		/// </summary>
		public Limit limitPulseValue = new Limit("litres", 0.00001, 99999.9);
		public Limit limitTimeConstant = new Limit("secs", 0, 6000);
		public Limit limit331TimeConstant = new Limit("secs", 0, 15);
		public Limit limitSkipThreshold = new Limit("%", 0, 125);
		public Limit limitCutOffThreshold = new Limit("%", 0, 25);
		public Limit limitMeasureInterval = new Limit("secs", 1, 999);
		public Limit limitSampleTime = new Limit("secs", 1, 999);
		public Limit limitProfilingFactor = new Limit("factor", 0.5, 9.9999);
		public Limit limitEnergySavingSample = new Limit("number", 0, 99);

		//other members
		private int m_intSensorModel;
		PrimeWorks.CommonData.DataUnitsType m_PipeDiameterDisplayUnits;
		/// <summary>
		/// Exposed directly through Batteries, whose setter replaces the list rather than copying
		/// into it.
		/// </summary>
		List<int> m_batteries = new List<int>();
		private double m_Velocity = DEFAULT_VELOCITY;
		private LoggerType m_MaximumOutputFrequency = new LoggerType(LoggerInfo.eType.XiLog);
		// events
		public event PipeChangedHandler PipeDiameterChanged;
		public event SensorInsertionChangedHandler SensorInsertionChanged;
		
		// properties
		public List<int> Batteries { get { return m_batteries;} set{m_batteries = value;}}
		public SensorInsertion InsertionPosition
		{
			get
			{
				return m_SensorInsertion;  
			}
			set
			{
				// Factors are recomputed before the event fires, so handlers already see the
				// updated insertion and profile factors. The event fires on every assignment, even
				// when the value is unchanged.
				m_SensorInsertion = value;
				UpdateFiFp();
				if (SensorInsertionChanged!=null)
					SensorInsertionChanged(m_SensorInsertion);
			}
		}
		public MeasureProfile MeasureProfile
		{
			get{return m_MeasureProfile;}
			set{m_MeasureProfile = value;}
		}
		public int SensorModel
		{
			get
			{
				return m_intSensorModel;
			}
			set
			{
				m_intSensorModel = value;
			}
		}

		public int PipeDiameter
		{
			get
			{
				return m_intPipeDiameter;  
			}
			set
			{
				// As with InsertionPosition, the factors are updated first. The event then fires
				// on every assignment, whether or not the value is equal to the old one.
				m_intPipeDiameter = value;
				UpdateFiFp();

				if (PipeDiameterChanged !=null)
					PipeDiameterChanged(m_intPipeDiameter);
			}
		}
		public PrimeWorks.CommonData.DataUnitsType PipeDiameterDisplayUnits
		{
			get
			{
				return m_PipeDiameterDisplayUnits;
			}
			set
			{
				m_PipeDiameterDisplayUnits = value;
			}
		}

		/// <summary>
		/// CheckFullScaleRange compares this against a limit expressed in the current flow unit.
		/// </summary>
		public double FullScale
		{
			get
			{
				return m_dblFullScale;  
			}
			set
			{
				m_dblFullScale = value;
			}
		}

		public Unit VolumeUnits
		{
			get
			{
				return m_Volume;
			}
			// Changing the unit does not rescale the stored pulse values. CheckPulseRange reads
			// them as being in whatever unit is set at check time.
			set
			{
				m_Volume = value;
			}
		}
		public Unit FlowUnits
		{
			get
			{
				return m_Flow;
			}
			// Changing the unit does not rescale FullScale. The next GetFullScaleLimit call
			// expresses the limit in the new unit.
			set
			{
				m_Flow = value;
			}
		}
		public int VolumeTotalDP
		{
			get
			{
				return m_intVolumeTotalDP;  
			}
			set
			{
				m_intVolumeTotalDP = value;
			}
		}
		public double Channel1Pulses
		{
			get
			{
				return m_dblCh1PulseValue;  
			}
			set
			{
				m_dblCh1PulseValue = value;
			}
		}
		public double Channel2Pulses
		{
			get
			{
				return m_dblCh2PulseValue;  
			}
			set
			{
				m_dblCh2PulseValue = value;
			}
		}
		public Duration Channel1PulseTime
		{
			get
			{
				return m_Ch1PulseTime;  
			}
			set
			{
				m_Ch1PulseTime = value;
			}
		}
		public Duration Channel2PulseTime
		{
			get
			{
				return m_Ch2PulseTime;  
			}
			set
			{
				m_Ch2PulseTime = value;
			}
		}
		public double TimeConstant
		{
			get
			{
				return m_dblFilterTimeConst;  
			}
			set
			{
				m_dblFilterTimeConst = value;
			}
		}

		public int SkipThreshold
		{
			get
			{
				return m_intSkipThreshold;  
			}
			set
			{
				m_intSkipThreshold = value;
			}
		}
		public double CutOffThreshold
		{
			get
			{
				return m_dblCutOffThreshold;  
			}
			set
			{
				m_dblCutOffThreshold = value;
			}
		}
		public int SampleTime
		{
			get
			{
				return m_intSampleTime;  
			}
			set
			{
				m_intSampleTime = value;
			}
		}

		public Outputs Output1
		{
			get
			{
				return m_Output1;  
			}
			set
			{
				m_Output1 = value;
			}
		}
		public Outputs Output2
		{
			get
			{
				return m_Output2;  
			}
			set
			{
				m_Output2 = value;
			}
		}

		public Languages Language
		{
			get
			{
				return m_Language;  
			}
			set
			{
				m_Language = value;
			}
		}

		public bool EmptyPipeDetection
		{
			get
			{
				return m_blnEmptyPipeDetect;  
			}
			set
			{
				m_blnEmptyPipeDetect = value;
			}
		}


		public bool EmptyPipeCalibration
		{
			get
			{
				return m_blnEmptyPipeCalib;  
			}
			set
			{
				m_blnEmptyPipeCalib = value;
			}
		}
		public bool ZeroPointCalibration
		{
			get
			{
				return m_blnZeroPointCalib;  
			}
			set
			{
				m_blnZeroPointCalib = value;
			}
		}
		public bool ZeroPointReset
		{
			get
			{
				return m_blnZeroPointReset;  
			}
			set
			{
				m_blnZeroPointReset = value;
			}
		}

		public bool TotalFwdReset
		{
			get
			{
				return m_blnVolTotFwdReset;  
			}
			set
			{
				m_blnVolTotFwdReset = value;
			}
		}
		public bool PartialFwdReset
		{
			get
			{
				return m_blnVolPartFwdReset;  
			}
			set
			{
				m_blnVolPartFwdReset = value;
			}
		}
		public bool TotalRevReset
		{
			get
			{
				return m_blnVolTotRevReset;  
			}
			set
			{
				m_blnVolTotRevReset = value;
			}
		}
		public bool PartialRevReset
		{
			get
			{
				return m_blnVolPartRevReset;  
			}
			set
			{
				m_blnVolPartRevReset = value;
			}
		}
		public bool ResetTotalisers
		{
			get
			{
				return m_blnResetTotalisers;  
			}
			set
			{
				m_blnResetTotalisers = value;
			}
		}
		
		/// <summary>
		/// Recomputed on each read, and as a side effect replaces limitFullScale.
		/// </summary>
		public Limit FullScaleLimit
		{
			get
			{
				return GetFullScaleLimit();
			}
		}

		public bool EnergySaving
		{
			get
			{
				return m_blnEnergySaving;
			}
			set
			{
				m_blnEnergySaving = value;
			}
		}
		public int EnergySavingSampleNumber
		{
			get
			{
				return m_intEnergySavingSampleNumber;
			}
			set
			{
				m_intEnergySavingSampleNumber = value;
			}
		}
		
		public double InsertionFactor
		{
			get
			{
				return m_dblInsertionFactor;
			}
			set
			{
				m_dblInsertionFactor = value;
			}
		}
		public double ProfileFactor
		{
			get
			{
				return m_dblProfileFactor;
			}
			set
			{
				m_dblProfileFactor = value;
			}
		}
		/// <summary>
		/// Setting this to true does not recompute the factors at once. They change on the next
		/// PipeDiameter or InsertionPosition assignment or UpdateFiFp call.
		/// </summary>
		public bool AutomaticFactors
		{
			get
			{
				return blnAutomatic;
			}
			set
			{
				blnAutomatic = value;
			}
		}
		public LoggerType MaximumOutputFrequency
		{
			get{return m_MaximumOutputFrequency;}			
			set{m_MaximumOutputFrequency = value;} 
		}
		public double Velocity{get{return m_Velocity;} set{m_Velocity = value;}}

		/// <summary>
		/// Derives the range from the pipe diameter in litres per second, then converts both ends
		/// into the selected flow unit. For a diameter of 50: max = 50 * 50 * 0.008 = 20 L/s and
		/// min = 20 / 25 = 0.8 L/s, before conversion.
		/// </summary>
		Limit GetFullScaleLimit()
		{
			double dblMax = m_intPipeDiameter * m_intPipeDiameter * DblFullScaleConst;
			double dblMin = dblMax/25;

			Unit units = FlowUnit.GetUnit(Valmebex.Measure.FlowUnit.Units.LitresPerSec);

			dblMax = units.ConvertTo(dblMax, m_Flow);
			dblMin = units.ConvertTo(dblMin, m_Flow);

			return limitFullScale = new Limit(m_Flow.Abreviation, dblMin, dblMax);

		}
		/// <summary>
		/// Inclusive at both ends. FullScale is read as being in the current flow unit, the unit
		/// the limit is built in.
		/// </summary>
		public bool CheckFullScaleRange()
		{
			Limit limitFs = GetFullScaleLimit();

			return (m_dblFullScale<=limitFs.Max && m_dblFullScale>=limitFs.Min);
		}
		/// <summary>
		/// blnSuccess and the returned text both come from Limit.CheckLimit, applied after the
		/// value is converted to litres.
		/// </summary>
		public string CheckCh1PulseRange(ref bool blnSuccess)
		{
			return CheckPulseRange(m_dblCh1PulseValue, ref blnSuccess);
		}
		public string CheckCh2PulseRange(ref bool blnSuccess)
		{
			return CheckPulseRange(m_dblCh2PulseValue, ref blnSuccess);
		}
		private string CheckPulseRange(double pulseValue, ref bool blnSuccess)
		{
			//The pulse is now always in the same units as selected for volume.
			
			Unit units = VolumeUnit.GetUnit(VolumeUnit.Units.Litres);
			// The pulse value is held in the selected volume unit and limitPulseValue is in
			// litres, so the value is converted to litres before the check.
			double dblTemp = VolumeUnits.ConvertTo(pulseValue, units); //this converts the pulse value into L to do the limit check

			return limitPulseValue.CheckLimit(dblTemp, ref blnSuccess);
		}

		/// <summary>
		/// Must run after PipeDiameter and InsertionPosition hold their final values, since the
		/// automatic factors it compares against come from them. The given factors are stored
		/// either way. Only the mode depends on the comparison, which uses exact double equality.
		/// </summary>
		public void SetFiFp(double Fi, double Fp)
		{
			ProfilingMaths maths = new ProfilingMaths(m_intPipeDiameter, m_SensorInsertion.Value);

			blnAutomatic = maths.GetFi() == Fi && maths.GetFp() == Fp; //if the memory already has the same values as in .properties file, then stay in automatic mode.

			m_dblInsertionFactor = Fi;
			m_dblProfileFactor = Fp;
		}
		/// <summary>
		/// Returns one command code for each compared field whose value differs, in a fixed order;
		/// an empty list means none of these fields differ. Other fields, such as units, pulse
		/// values or sample time, add no entry. newproperties must not be null.
		/// </summary>
		public List<ChangeInfo> EqualTo(PP2Properties newproperties)//returns the properties associated with something that has changed
		{
			List<ChangeInfo> changes = new List<ChangeInfo>();
			
			if(newproperties.PipeDiameter != m_intPipeDiameter)
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.PDIMV));
			}
			if (newproperties.InsertionPosition.Value != m_SensorInsertion.Value)
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.SIPOS));
			}
			if (newproperties.EmptyPipeDetection != m_blnEmptyPipeDetect)
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.EPDEN));
			}
			// The casts make this a reference comparison: two distinct Duration objects count as a
			// change even if they describe the same time.
			if ((object)newproperties.Channel1PulseTime != (object)m_Ch1PulseTime)
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.CH1PT));
			}
			if (newproperties.TimeConstant != m_dblFilterTimeConst)
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.MFTCV));
			}
			if (newproperties.SkipThreshold != m_intSkipThreshold)
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.MFSKT));
			}
			// Rounding to one decimal means 0.54 and 0.46 both compare as 0.5, so no change is
			// reported.
			if (Math.Round(newproperties.CutOffThreshold, 1) != Math.Round(m_dblCutOffThreshold, 1))
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.MFCUT));
			}
			// Only each output's Funct is compared.
			if (newproperties.Output1.Funct != m_Output1.Funct) 
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.OUT1F));
			}
			if (newproperties.Output2.Funct != m_Output2.Funct) 
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.OUT2F));
			}
			if (newproperties.EnergySaving != m_blnEnergySaving) 
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.ENSVE));
			}
			if (newproperties.MeasureProfile.Value != m_MeasureProfile.Value)
			{
				changes.Add(new ChangeInfo(PrimeProbe2Commands.Commands.MPROF));
			}

			return changes;
		}

		/// <summary>
		/// If nothing has changed on the probe, then it will remain in the mode is was in before (i.e. if in automatic mode, it will update the values in the program to remain in automatic)
		/// </summary>
		public void UpdateFiFp()
		{
			// In manual mode both factors are left as they are, whatever the diameter or position.
			if (blnAutomatic)
			{
				ProfilingMaths maths = new ProfilingMaths(m_intPipeDiameter, m_SensorInsertion.Value);

				m_dblInsertionFactor = maths.GetFi();  
				m_dblProfileFactor = maths.GetFp();  
			}
		}	

		public void ResetVelocity()
		{
			Velocity = DEFAULT_VELOCITY;
		}
		/// <summary>
		/// Assigns through the public setters, so PipeDiameter and InsertionPosition each trigger
		/// UpdateFiFp on the new instance. Because the new instance starts in automatic mode, its
		/// factors are recomputed from the copied diameter and position. No outside handlers run,
		/// since none are attached yet.
		/// </summary>
		public object Clone()
		{
			PP2Properties p = new PP2Properties();

			p.PipeDiameter = m_intPipeDiameter;
			p.InsertionPosition = m_SensorInsertion;
			p.EmptyPipeDetection = m_blnEmptyPipeDetect;
			p.EmptyPipeCalibration = m_blnEmptyPipeCalib;
			p.ZeroPointCalibration = m_blnZeroPointCalib;
			p.ZeroPointReset = m_blnZeroPointReset;
			p.FullScale = m_dblFullScale;  
			p.VolumeTotalDP = m_intVolumeTotalDP;
			p.VolumeUnits = m_Volume;
			p.FlowUnits = m_Flow;
			p.Channel1Pulses = m_dblCh1PulseValue;
			p.Channel2Pulses = m_dblCh2PulseValue; 
			p.Channel1PulseTime = m_Ch1PulseTime;
			p.Channel2PulseTime = m_Ch2PulseTime;
			p.TimeConstant = m_dblFilterTimeConst;
			p.SkipThreshold = m_intSkipThreshold;
			p.CutOffThreshold = m_dblCutOffThreshold;
			p.SampleTime = m_intSampleTime;
			p.Output1 = m_Output1;
			p.Output2 = m_Output2;
			p.Language = m_Language;
			p.TotalFwdReset = m_blnVolTotFwdReset;
			p.PartialFwdReset = m_blnVolPartFwdReset;
			p.TotalRevReset = m_blnVolTotRevReset;
			p.PartialRevReset = m_blnVolPartRevReset;
			p.EnergySaving = m_blnEnergySaving;
			p.EnergySavingSampleNumber = m_intEnergySavingSampleNumber;
			p.MeasureProfile = m_MeasureProfile;
			p.ResetTotalisers = m_blnResetTotalisers;

			// SensorModel, PipeDiameterDisplayUnits, Batteries, Velocity, MaximumOutputFrequency
			// and AutomaticFactors are not assigned and keep the new instance's defaults. The two
			// factors come from UpdateFiFp instead.
			return p;
		}
	}
}
