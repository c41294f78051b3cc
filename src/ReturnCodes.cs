/*
 * Wraps a logger status code. Parse maps reply text to a code, and Check treats only OK and
 * RANGE_ADJ as success. CheckReturn throws for anything else, using the localized text that
 * ToString takes from the Language resources.
 */
using System;
using System.Resources;
using System.Reflection;

namespace Valmebex.Logger.PrimeProbe2
{
	/// <summary>
	/// Summary description for ReturnCodes.
	/// </summary>
	public class ReturnCodes 
	{
		private static ResourceManager resourceManager = new ResourceManager("Valmebex.Logger.PrimeProbe2.Language", Assembly.GetExecutingAssembly());

		/// <summary>
		/// Members are numbered 0 to 10 in this order, and PulseTimeEventArgs casts numeric codes
		/// onto them, so inserting or reordering members changes how replies are read.
		/// </summary>
		public enum Codes 
		{
			OK, 
			CMD_ERR, 
			PARAM_ERR, 
			EXEC_ERR, 
			RANGE_ADJ, 
			ACCESS_ERR,
			BUFFER_FULL,EXECUTE,OFF,ON,
			UNKNOWN
		}
		private Codes m_eCode = Codes.UNKNOWN;

		public ReturnCodes(Codes a_eCode)
		{
			m_eCode = a_eCode;
		}

		/// <summary>
		/// The match is exact and case-sensitive: "ok" or " OK" gives UNKNOWN, as does null, which
		/// a string switch sends to default. No text maps to ACCESS_ERR. Every path returns a new
		/// object, never null.
		/// </summary>
		public static ReturnCodes Parse(string strResponse)
		{
			ReturnCodes rc = null;

			switch (strResponse)
			{
				case "OK":
					rc = new ReturnCodes(Codes.OK);
					break;
				case "CMD ERR":
					rc = new ReturnCodes(Codes.CMD_ERR);
					break;
				case "PARAM ERR":
					rc = new ReturnCodes(Codes.PARAM_ERR);
					break;
				case "EXEC ERR":
					rc = new ReturnCodes(Codes.EXEC_ERR);
						break;
				case "RANGE ADJ":
					rc = new ReturnCodes(Codes.RANGE_ADJ);
						break;
				case "BUFFER FULL":
					rc = new ReturnCodes(Codes.BUFFER_FULL);
						break;
				case "EXECUTE":
					rc = new ReturnCodes(Codes.EXECUTE);
						break;
				case "OFF":
					rc = new ReturnCodes(Codes.OFF);
						break;
				case "ON":
					rc = new ReturnCodes(Codes.ON);
						break;
				default:
					rc = new ReturnCodes(Codes.UNKNOWN);
					break;
			}

			return rc;
		}

		public override string ToString()
		{
			string s = "";
			// Only OK, CMD_ERR, PARAM_ERR and ACCESS_ERR have their own text; the rest, including
			// RANGE_ADJ, EXEC_ERR, ON and OFF, use srUNKNOWN_ERR.
			switch (m_eCode)
			{
				case Codes.OK:
					s = resourceManager.GetString("srOK");
					break;
				case Codes.CMD_ERR:
					s = resourceManager.GetString("srCMD_ERR");
					break;
				case Codes.PARAM_ERR:
					s = resourceManager.GetString("srPARAM_ERR");
					break;
				case Codes.ACCESS_ERR:
					s = resourceManager.GetString("srACCESS_ERR");
					break;
				default:
					s = resourceManager.GetString("srUNKNOWN_ERR");
					break;
			}
			return s;
		}

		public Codes returnCode
		{
			get
			{
				return m_eCode;
			}
		}

		public bool Check()
		{
			return m_eCode == Codes.OK || m_eCode == Codes.RANGE_ADJ;
		}

		/// <summary>
		/// Throws a plain Exception whose message is the localized text, a space, then strInfo; OK
		/// and RANGE_ADJ return silently.
		/// </summary>
		public void CheckReturn(string strInfo)
		{
			if (!Check())
			{
				throw new Exception(this.ToString() + " " + strInfo);
			}
		}
	}
}
