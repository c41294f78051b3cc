/*
 * Checks a number, or text parsed as one, against an inclusive min–max range. It returns an empty
 * string on success, or a localized message on failure, and then clears the caller's success flag.
 */
using System.Reflection;
using System.Resources;

namespace Valmebex.Logger.PrimeProbe2
{
	/// <summary>
	/// Summary description for Limit.
	/// </summary>
	public class Limit
	{
		public double Min
		{
			get
			{
				return dblMin;
			}
		}

		public double Max
		{
			get
			{
				return dblMax;
			}
		}

		public string Units
		{
			get
			{
				return strProp;
			}
		}

		/// <summary>
		/// These defaults span the whole double range, though the only constructor overwrites them.
		/// </summary>
		private double dblMin = double.MinValue;
		private double dblMax = double.MaxValue;
		private string strProp = "";
		private static ResourceManager resourceManager = new ResourceManager("Valmebex.Logger.PrimeProbe2.Language", Assembly.GetExecutingAssembly());

		public Limit(string strproperty, double a_dblMin, double a_dblMax)
		{
			this.dblMin = a_dblMin;
			this.dblMax = a_dblMax;
			this.strProp = strproperty;
		}

		private bool CheckLimit(double dblValue)
		{
			// Both ends are inclusive; NaN fails both comparisons and so counts as out of range.
			return dblValue <= dblMax && dblValue >= dblMin;
		}

		private string GetLimitString()
		{
			return string.Format("{0} {1}-{2} {3}", resourceManager.GetString("srOutOfRange"), dblMin, dblMax, strProp);
		}

		/// <summary>
		/// Empty or unparsable text gives the srNoValue message. double.TryParse uses the current
		/// culture, so the decimal separator depends on it.
		/// </summary>
		public string CheckLimit(string strText, ref bool blnSuccess)
		{
			if (strText.Length > 0)
			{
				double dblValue = 0;
				if (double.TryParse(strText, out dblValue))
				{
					return CheckLimit(dblValue, ref blnSuccess);
				}
				else
				{
					blnSuccess = false;
					return resourceManager.GetString("srNoValue");
				}
			}
			else
			{
				blnSuccess = false;
				return resourceManager.GetString("srNoValue");
			}
		}

		/// <summary>
		/// blnSuccess is only ever set to false, so it must start at true, and several checks can
		/// run before it is read. With Min 0, Max 10 and units U, the value 12 returns the
		/// srOutOfRange text followed by "0-10 U".
		/// </summary>
		public string CheckLimit(double dblValue, ref bool blnSuccess)
		{
			string strError = "";

			if (!CheckLimit(dblValue))
			{
				strError = GetLimitString();
				blnSuccess = false;
			}

			return strError;
		}
	}
}
