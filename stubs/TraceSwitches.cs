// Stand-in for the HMI framework's trace switches (BelneVel.TraceSwitches): the one switch the
// plug-ins ask before they report a failed event.
namespace BelneVel
{
	using System.Diagnostics;

	public static class TraceSwitches
	{
		public static readonly TraceSwitch General = new TraceSwitch("General", "HMI plug-ins");
	}
}
