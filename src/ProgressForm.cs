/*
 * Declares delegate types for progress-reporting calls, each taking no argument, an int or a
 * string, plus an event handler type that passes a sender and a ProgressUpdate.
 */
using System.Windows.Forms;
using System.Resources;

namespace Valmebex.Logger.PrimeProbe2
{
    public delegate void Progress_Increment();
    public delegate void Progress_SetMax(int a_intMaxValue);
    public delegate void Progress_SetFooter(string a_strMessage);
    public delegate void Progress_SetText(string a_strMessage);
    public delegate void Progress_SetTitle(string a_strMessage);
    public delegate void Progress_SetValue(int a_intValue);
    public delegate void Progress_Close();
	public delegate void Progress_Clear();
	public delegate void ProgressUpdateEvent(object sender, ProgressUpdate e);
}
