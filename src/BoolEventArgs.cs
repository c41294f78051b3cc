/*
 * Turns a logger reply into an on/off flag. ParseResponse expects exactly two space-separated
 * tokens and reads the return code after the colon in the second one. OFF gives false; ON, EXECUTE
 * or OK give true; any other code sets IsReturnCode instead.
 */
using System;
using System.Resources;

namespace Valmebex.Logger.PrimeProbe2
{
	/// <summary>
	/// Summary description for BoolEventArgs.
	/// </summary>
	public class BoolEventArgs : LoggerResponseEventArgs, ILoggerResponseEventArgs
	{
		public BoolEventArgs(LoggerResponseEventArgs objLoggerResponseEventArgs) : base(objLoggerResponseEventArgs)
		{
		}
		#region ILoggerResponseEventArgs Members

		public bool Value
		{
			get
			{
				return m_blnValue;
			}
		}
		bool m_blnValue;

		public ReturnCodes ReturnCode
		{
			get
			{
				return m_ReturnCode;
			}
		}
		ReturnCodes m_ReturnCode;

		public bool IsReturnCode
		{
			get
			{
				return m_blnIsReturnCode;
			}
		}
		bool m_blnIsReturnCode;

		/// <summary>
		/// Returns false when the token count is not two, or on any exception, e.g. a second token
		/// without a colon, where sv[1] is out of range.
		/// </summary>
		public bool ParseResponse(LoggerResponseEventArgs objLoggerResponseEventArgs, Logger objLogger)
		{
			try
			{
				string s = Logger.ArrayToString(objLoggerResponseEventArgs.Response);
				string[] values = s.Split(' ');

				if (values.Length == 2)
				{
					string[] sv = values[1].Split(':');

					m_ReturnCode = ReturnCodes.Parse(sv[1]);
					if (m_ReturnCode.returnCode == ReturnCodes.Codes.OFF)
					{
						m_blnValue = false;
					}
					else  if (m_ReturnCode.returnCode == ReturnCodes.Codes.ON ||
							m_ReturnCode.returnCode == ReturnCodes.Codes.EXECUTE ||
							m_ReturnCode.returnCode == ReturnCodes.Codes.OK)
					{
						m_blnValue = true;
					}
					else
						m_blnIsReturnCode = true;
				}
				else
					return false;
			}
			catch
			{
				return false;
			}

			return true;
		}

		public void Clear()
		{
		}

		#endregion
	}
}
