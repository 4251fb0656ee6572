namespace BelneVel.CommonAxWrapper
{
	using System.Windows.Forms;
	using PrimaryInterOp.AnalogIO;
	using PrimaryInterOp.AutoEx;
	using PrimaryInterOp.ConfigMon;
	using PrimaryInterOp.Interrupt;
	using PrimaryInterOp.Justage;
	using PrimaryInterOp.MouseConfig;
	using PrimaryInterOp.Tool;
	using PrimaryInterOp.Trace;
	using PrimaryInterOp.Version;
	using PrimaryInterOp.WorkSpaceMonitor;
	using PrimaryInterOp.WSMutex;
	using PrimaryInterOp.OnlineHelp;
	using PrimaryInterOp.ParaList;
	using PrimaryInterOp.UserMode;
	using PrimaryInterOp.DriverReset;
	/// <summary>
	/// The EventMulticaster class that contains all Supported Ax-Events, by using the wrapperbase as base for delegate invokation.
	/// </summary>
	public class AxEventMulticaster :
		AxWrapper.AxEventMulticasterBase,
		_DAnalogIOEvents,
		_DAutoExEvents,
		_DConfigMonEvents,
		_DInterruptEvents,
		_DJustageEvents,
		_DMouseConfigEvents,
		_DToolEvents,
		_DTraceEvents,
		_DVersionEvents,
		_DWorkSpaceMonitorEvents,
		_DWSMutexEvents
	{
		/// <summary>
		/// Constructor, takes as parameter the multicaster base-class for it's associated wrapper-class.
		/// </summary>
		/// <param name="parent">The <c>AxWrapperBase</c> instance this multicaster is associated with.</param>
		public AxEventMulticaster(AxWrapper.AxWrapperBase parent) : base(parent) {}
	}
}
