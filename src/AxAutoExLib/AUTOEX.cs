/*
 * Adapts an ActiveX control to AxWrapperBase, so that host calls for initialization, dialog
 * selection, parameter stepping, database and language reloads, and display properties all pass
 * straight to the typed interface in ocx. The ocx field is only assigned in AttachInterfaces, and
 * CreateSink passes that same object to the connection point for event delivery. Until ocx is set,
 * each underscore-prefixed member throws InvalidActiveXStateException rather than calling through.
 * Hidden controls request to be shown before dialog ids are forwarded.
 */
namespace BelneVel.CommonAxWrapper.AxAutoExLib
{
	using System;
	using PlugIn;
	using Forms = System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// The AxControl Wrapper for b6e0ed44-0c53-11d4-8147-00a0d21a877e.
	/// </summary>
	[Forms.AxHost.ClsidAttribute(@"{b6e0ed44-0c53-11d4-8147-00a0d21a877e}")]
	[PlugInPlacementAttribute(DispPlacement.AX_CONTROL_01)]
	[DesignTimeVisibleAttribute(true)]
	public class AUTOEX : AxWrapper.AxWrapperBase
	{
		/// <summary>
		/// The instance of the strong-typed secondary ocx.
		/// </summary>
		private PrimaryInterOp.AutoEx._DAutoEx ocx;
		/// <summary>
		/// The instance of the event-multicaster, for receiving native events.
		/// </summary>
		private AxEventMulticaster eventMulticaster;
		/// <summary>
		/// The constructor of the AxSecondaryOcx class in assembly X.
		/// </summary>
		public AUTOEX()
			: this(DispMode.CompleteInterface, CmdBarMode.None)
		{
		}

		/// <summary>
		/// The constructor of the AxSecondaryOcx class in assembly X.
		/// </summary>
		public AUTOEX(DispMode displayState, CmdBarMode commandBarMode)
			: base("b6e0ed44-0c53-11d4-8147-00a0d21a877e", displayState, commandBarMode)
		{
		}

		#region BASE METHODS

		protected override void _InitOCX()
		{
			// Each guard below reports the member name and whether it was a method call, property
			// get or property set, so the exception tells which access came too early.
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
			// A procID of 10 to 999 on a hidden control first raises a show request; for example
			// 500 does, while 5 or 2000 go straight to the control.
			if(!Visible && procID > 9 && procID < 1000)
				RaiseShowRequest();
			return ocx.ModulProc(procID, parameterList);
		}
		protected override void _IncParam(short nIndex, bool bPlus, short nStep)
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("IncParam", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			// The step direction and size are handed over unchanged; the wrapper does no range
			// checking of its own.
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
		/// Only a getter exists, so the base class cannot assign a width through this wrapper.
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
			// Parameters are only checked for count, and a null array throws here.
			if(parameter.Length == 0)
			{
				// This call goes straight to ocx, so it carries neither the null guard nor the
				// show request of _ModulProc.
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
				// The event interface type selects which connection point of the control the
				// multicaster joins; failures are swallowed and leave event delivery unconnected.
				cookie = new Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.AutoEx._DAutoExEvents));
			}
			catch(Exception) {}
		}
		protected override void DetachSink()
		{
			try
			{
				// Only the event connection is released here; the control is not told to exit.
				cookie.Disconnect();
			}
			catch(Exception) {}
		}
		protected override void AttachInterfaces()
		{
			try
			{
				// A failed cast is swallowed, leaving ocx null so that later guarded calls throw.
				ocx = (PrimaryInterOp.AutoEx._DAutoEx)GetOcx();
			}
			catch(Exception) {}
		}
		#endregion

		#endregion
	}
}
