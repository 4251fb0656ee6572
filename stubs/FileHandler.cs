// Stand-in for the HMI's file handler plug-in (BelneVel.PlugIn.FileHandler): it announces each
// data procedure through DoMP and runs it only when no listener cancelled it.
namespace BelneVel.PlugIn.FileHandler
{
	using System;

	public delegate void DoMPEventHandler(object sender, DoMPEventArgs ea);

	public class DoMPEventArgs : EventArgs
	{
		public readonly ModulProcs ProcID;
		public bool Cancel;

		public DoMPEventArgs(ModulProcs procID)
		{
			ProcID = procID;
		}
	}

	public interface IFileHandler
	{
		event DoMPEventHandler DoMP;
	}

	[PlugInQuality(PlugInRole.FileHandling)]
	public class DataFileHandler : IFileHandler
	{
		public event DoMPEventHandler DoMP;

		/// <summary>
		/// Runs a data procedure on the named file; false when a DoMP listener cancelled it.
		/// </summary>
		public bool Run(ModulProcs procID, string fileName)
		{
			DoMPEventArgs ea = new DoMPEventArgs(procID);
			if (DoMP != null)
				DoMP(this, ea);
			return !ea.Cancel;
		}
	}
}
