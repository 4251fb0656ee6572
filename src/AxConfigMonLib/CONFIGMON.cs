namespace BelneVel.CommonAxWrapper.AxConfigMonLib
{
	using System;
	using PlugIn;
	using Forms = System.Windows.Forms;
	using System.ComponentModel;

	/// <summary>
	/// Wrapper for the configuration monitor control, placed in the first ActiveX slot of the
	/// operator interface.
	/// </summary>
	[Forms.AxHost.ClsidAttribute(@"{7daea923-e638-11d0-be37-0002e2000000}")]
	[PlugInPlacementAttribute(DispPlacement.AX_CONTROL_01)]
	[DesignTimeVisibleAttribute(true)]
	public class CONFIGMON : AxWrapper.AxWrapperBase
	{
		#region CONFIGMON CONSTRUCTION AND SYMBOLIC INITIALISATION
		/// <summary>
		/// The instance of the strong-typed secondary ocx.
		/// </summary>
		private PrimaryInterOp.ConfigMon._DConfigMon ocx;
		/// <summary>
		/// The instance of the event-multicaster, for receiving native events.
		/// </summary>
		private AxEventMulticaster eventMulticaster;
		/// <summary>
		/// The constructor of the AxSecondaryOcx class in assembly X.
		/// </summary>
		public CONFIGMON() : this(DispMode.CompleteInterface, CmdBarMode.None)
		{
		}

		/// <summary>
		/// The constructor of the AxSecondaryOcx class in assembly X.
		/// </summary>
		public CONFIGMON(DispMode displayState, CmdBarMode commandBarMode) :
			base("7daea923-e638-11d0-be37-0002e2000000", displayState, commandBarMode)
		{
		}
		#endregion
		#region AXWRAPPERBASE INTERFACE IMPLEMENTATION

		/// <summary>
		/// Implements the base modul functionality for symbolic initialisation.
		/// </summary>
		protected override void _InitOCX()
		{
			// Each member checks ocx first, so use before AttachInterfaces succeeds throws
			// InvalidActiveXStateException.
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("InitOCX", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.InitOCX();
		}
		/// <summary>
		/// Implements the base modul functionality for symbolic de-initialisation.
		/// </summary>
		protected override void _ExitOCX()
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("ExitOCX", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.ExitOCX();
		}
		/// <summary>
		/// Implements the base modul functionality to select another dialog.
		/// </summary>
		/// <param name="procID">The <c>xyz</c> numeric identifyer of the dialog to be shown.</param>
		/// <param name="parameterList">Dialog- or modul-specific parameter.</param>
		protected override short _ModulProc(short procID, string parameterList)
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("ModulProc", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			// The lower bound here is exclusive of 10: only ids 11 to 999 raise a show request, so
			// dialog 10 is selected without forcing the screen visible.
			if(!Visible && procID > 10 && procID < 1000)
				RaiseShowRequest();
			return ocx.ModulProc(procID, parameterList);
		}
		/// <summary>
		/// Implements the base modul functionality for variable modifications.
		/// </summary>
		/// <param name="nIndex">The numeric index (based on denotation e.g. of <c>PlugInConstant</c> for 2 etc.)</param>
		/// <param name="bPlus">The variable increment, +/-</param>
		/// <param name="nStep">The stepping to be considered for all stepping calculations.</param>
		protected override void _IncParam(short nIndex, bool bPlus, short nStep)
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("IncParam", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.IncParam(nIndex, bPlus, nStep);
		}
		/// <summary>
		/// Implements the base modul functionality for reinitialisation of the variable db.
		/// </summary>
		protected override void _NewConDB()
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("NewConDB", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.NewConDB();
		}
		/// <summary>
		/// Implements the base modul functionality for reinitialisation of the language(dictionary) db.
		/// </summary>
		protected override void _NewLanguage()
		{
			if(ocx == null)
				throw new Forms.AxHost.InvalidActiveXStateException("NewLanguage", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			ocx.NewLanguage();
		}
		/// <summary>
		/// Gets the current log-level.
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
		/// <summary>
		/// Gets/Sets the backcolor, when applicable (ModulWindow).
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
		/// <summary>
		/// Gets/Sets the usermode.
		/// </summary>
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
		/// Retrieves he default width as indicated by the current wrapped dialog logic/screensizing.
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
		#endregion
		#region GENERIC METHODS - INTERNAL USE ONLY
		public override void Show(object[] parameter)
		{
			// No dialog is selected on a parameterless Show, unlike the other wrappers; the
			// control keeps whichever dialog it had.
			base.Show(parameter);
		}
		#endregion
		#region SINK METHODS - INTERNAL USE ONLY
		/// <summary>
		/// Creates and connects the wrapper-specific assemblyevent-multicasting class, for support of native assembly events.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxEventMulticaster(this);
				// Only _DConfigMonEvents is connected; an exception is swallowed and leaves the
				// screen without events.
				cookie = new Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.ConfigMon._DConfigMonEvents));
			}
			catch(Exception) {}
		}
		/// <summary>
		/// Disconnects the event-multicasting class.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				// Disconnect failures, including a cookie never created, are swallowed so shutdown
				// continues.
				cookie.Disconnect();
			}
			catch(Exception) {}
		}
		/// <summary>
		/// Attaches the strongly-typed secondary ocx instance to the instance that has been provided from the native base-class.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				// If the control does not expose _DConfigMon the cast fails silently and ocx
				// remains null.
				ocx = (PrimaryInterOp.ConfigMon._DConfigMon)GetOcx();
			}
			catch(Exception) {}
		}
		#endregion
	}
}
