/*
 * Wraps one ActiveX control behind the AxWrapperBase contract by forwarding each overridden member
 * to the typed interface kept in ocx. AttachInterfaces fills ocx by casting GetOcx, and CreateSink
 * then connects an AxEventMulticaster to the control's event interface. Every underscore-prefixed
 * member checks ocx first and throws InvalidActiveXStateException, naming itself and the call
 * kind, while it is null. A hidden control gets a show request before dialog ids reach it, and
 * Show sends an initial dialog call.
 */
namespace BelneVel.CommonAxWrapper.AxANALOGIO
{
	using System;
	using PlugIn;
	using Forms = System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// The AxControl Wrapper for 13821724-b855-11d3-b46c-00a0d21afa30.
	/// </summary>
	[Forms.AxHost.ClsidAttribute(@"{13821724-b855-11d3-b46c-00a0d21afa30}")]
	[PlugInPlacementAttribute(DispPlacement.AX_CONTROL_01)]
	[DesignTimeVisibleAttribute(true)]
	public class ANALOGIO : AxWrapper.AxWrapperBase
	{
		/// <summary>
		/// The instance of the strong-typed secondary ocx.
		/// </summary>
		private PrimaryInterOp.AnalogIO._DAnalogIO ocx;
		/// <summary>
		/// The instance of the event-multicaster, for receiving native events.
		/// </summary>
		private AxEventMulticaster eventMulticaster;
		/// <summary>
		/// The constructor of the AxSecondaryOcx class in assembly X.
		/// </summary>
		public ANALOGIO() : this(DispMode.CompleteInterface, CmdBarMode.None)
		{
		}

		/// <summary>
		/// The constructor of the AxPrimaryOcx class in assembly X.
		/// </summary>
		public ANALOGIO(DispMode displayState, CmdBarMode commandBarMode) :
			base("13821724-b855-11d3-b46c-00a0d21afa30", displayState, commandBarMode)
		{
		}

		#region BASE METHODS

		protected override void _InitOCX()
		{
			// Null here means AttachInterfaces has not run or its cast failed; the same guard
			// repeats in each member below with the matching name and invoke kind.
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("InitOCX", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.InitOCX();
		}
		protected override void _ExitOCX()
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("ExitOCX", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.ExitOCX();
		}
		protected override short _ModulProc(short procID, string parameterList)
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("ModulProc", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			// Ids 10 through 999 make a hidden control raise a show request before forwarding:
			// procID 10 while not Visible raises it, 9 or 1000 do not, and a visible control never
			// does.
			if(!Visible && procID > 9 && procID < 1000)
				RaiseShowRequest();
			return ocx.ModulProc(procID, parameterList);
		}
		protected override void _IncParam(short nIndex, bool bPlus, short nStep)
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("IncParam", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.IncParam(nIndex, bPlus, nStep);
		}
		protected override void _NewConDB()
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("NewConDB", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.NewConDB();
		}
		protected override void _NewLanguage()
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("NewLanguage", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.NewLanguage();
		}
		protected override short _LogLevel
		{
			get
			{
				if(ocx == null)
					throw new Forms.AxHost.InvalidActiveXStateException("LogLevel", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.LogLevel;
			}
			set
			{
				if(ocx == null)
					throw new Forms.AxHost.InvalidActiveXStateException("LogLevel", Forms.AxHost.ActiveXInvokeKind.PropertySet);
				ocx.LogLevel = value;
			}
		}
		/// <summary>
		/// The color passes as an unsigned 32-bit value in both directions with no conversion in
		/// the wrapper.
		/// </summary>
		protected override UInt32 _BackColor
		{
			get
			{
				if(ocx == null)
					throw new Forms.AxHost.InvalidActiveXStateException("BackColor", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.BackColor;
			}
			set
			{
				if(ocx == null)
					throw new Forms.AxHost.InvalidActiveXStateException("BackColor", Forms.AxHost.ActiveXInvokeKind.PropertySet);
				ocx.BackColor = value;
			}
		}
		protected override short _UserMode
		{
			get
			{
				if(ocx == null)
					throw new Forms.AxHost.InvalidActiveXStateException("UserMode", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.UserMode;
			}
			set
			{
				if(ocx == null)
					throw new Forms.AxHost.InvalidActiveXStateException("UserMode", Forms.AxHost.ActiveXInvokeKind.PropertySet);
				ocx.UserMode = value;
			}
		}
		/// <summary>
		/// Read-only: only a getter is overridden, so the width always comes from the control.
		/// </summary>
		protected override int _DefaultWidth
		{
			get
			{
				if(ocx == null)
					throw new Forms.AxHost.InvalidActiveXStateException("DefaultWidth", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				return ocx.DefaultWidth;
			}
		}
		#region GENERIC METHODS - INTERNAL USE ONLY
		public override void Show(object[] parameter)
		{
			base.Show(parameter);
			// we need a special initialisation for analogIO
			if(parameter.Length == 0)
			{
				// An empty parameter array calls ModulProc 10 directly on ocx, which bypasses both
				// the null guard and the show request in _ModulProc; a null array throws on Length
				// first.
				ocx.ModulProc(10, "");
			}
		}
		#endregion
		#region SINK METHODS - INTERNAL USE ONLY
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxEventMulticaster(this);
				// This relies on ocx having been set by AttachInterfaces; any exception is
				// swallowed, so the cookie is not set by this call and no events arrive.
				cookie = new Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.AnalogIO._DAnalogIOEvents));
			}
			catch(Exception) {}
		}
		protected override void DetachSink()
		{
			try
			{
				// This sink shuts the control down before disconnecting; both calls share one try,
				// so if ExitOCX throws, Disconnect is skipped.
				ocx.ExitOCX();
				cookie.Disconnect();
			}
			catch(Exception) {}
		}
		protected override void AttachInterfaces()
		{
			try
			{
				// If the cast throws, ocx stays null and every guarded member throws on use.
				ocx = (PrimaryInterOp.AnalogIO._DAnalogIO)GetOcx();
			}
			catch(Exception) {}
		}
		#endregion

		#endregion

	}
}
