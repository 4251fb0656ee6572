/*
 * Binds an ActiveX control to AxWrapperBase, with ocx as the typed handle that each override uses.
 * AttachInterfaces must assign ocx before anything else works: CreateSink passes it to the event
 * connection, and every underscore-prefixed member throws InvalidActiveXStateException while it is
 * null. Dialog ids forwarded through _ModulProc can trigger a show request on a hidden control,
 * and Show with no parameters opens dialog 10 directly.
 */
namespace BelneVel.CommonAxWrapper.AxInterrupt
{
	using System;
	using PlugIn;
	using Forms = System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// The AxControl Wrapper for 653a7989-8766-11d1-b408-00a0246aeb18.
	/// </summary>
	[Forms.AxHost.ClsidAttribute(@"{653a7989-8766-11d1-b408-00a0246aeb18}")]
	[PlugInPlacementAttribute(DispPlacement.AX_CONTROL_01)]
	[DesignTimeVisibleAttribute(true)]
	public class INTERRUPT : AxWrapper.AxWrapperBase
	{
		/// <summary>
		/// The instance of the strong-typed secondary ocx.
		/// </summary>
		private PrimaryInterOp.Interrupt._DInterrupt ocx;
		/// <summary>
		/// The instance of the event-multicaster, for receiving native events.
		/// </summary>
		private AxEventMulticaster eventMulticaster;
		/// <summary>
		/// The constructor of the AxSecondaryOcx class in assembly X.
		/// </summary>
		public INTERRUPT() : this(DispMode.CompleteInterface, CmdBarMode.None)
		{
		}

		/// <summary>
		/// The constructor of the AxSecondaryOcx class in assembly X.
		/// </summary>
		public INTERRUPT(DispMode displayState, CmdBarMode commandBarMode) :
			base("653a7989-8766-11d1-b408-00a0246aeb18", displayState, commandBarMode)
		{
		}

		#region BASE METHODS

		protected override void _InitOCX()
		{
			// The guard turns a missing control into InvalidActiveXStateException instead of a
			// null reference; each member below repeats it with its own name.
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
			// Only ids above 9 and below 1000 raise the show request, and only while the control
			// is not Visible; id 10 on a hidden control raises it, and id 0 never does.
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
		/// <summary>
		/// Log level reads and writes go to the control unchanged, so any range checks belong to
		/// the control.
		/// </summary>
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
		/// The width is read-only here and comes from the control on each access.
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
			// The array must not be null, because Length is read without a check.
			if(parameter.Length == 0)
			{
				// Dialog 10 is sent on ocx directly, bypassing the null guard and the show request
				// that _ModulProc would apply.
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
				// A failure in either constructor is swallowed, so the control may run without its
				// events reaching the multicaster.
				cookie = new Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.Interrupt._DInterruptEvents));
			}
			catch(Exception) {}
		}
		protected override void DetachSink()
		{
			try
			{
				// Only the connection is released, and errors such as a cookie that was never set
				// are swallowed.
				cookie.Disconnect();
			}
			catch(Exception) {}
		}
		protected override void AttachInterfaces()
		{
			try
			{
				// The cast result becomes the only handle the guarded members use; if it throws,
				// ocx keeps its previous value.
				ocx = (PrimaryInterOp.Interrupt._DInterrupt)GetOcx();
			}
			catch(Exception) {}
		}
		#endregion

		#endregion
	}
}
