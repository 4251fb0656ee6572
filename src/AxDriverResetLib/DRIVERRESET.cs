/*
 * Wraps a control whose events ask the host to run or open a file. A local AxEventMulticaster
 * receives those events and passes them to its DRIVERRESET parent, which turns them into commands
 * on krcModel. All other members forward to the typed interface in ocx after a null check, the
 * same as the other wrappers.
 */
namespace BelneVel.CommonAxWrapper.AxDriverResetLib
{
	using System;
	using System.ComponentModel;
	using System.Diagnostics;
	using Forms = System.Windows.Forms;
	using PlugIn;
	using KRCModel;
	using KRCModel.Commands;
	using PrimaryInterOp.Version;
	using PrimaryInterOp.DriverReset;

	/// <summary>
	/// Declared in this namespace, this multicaster is the one DRIVERRESET resolves by simple name,
	/// so it implements only the driver reset event interface.
	/// </summary>
	public class AxEventMulticaster :
		AxWrapper.AxEventMulticasterBase,
		_DDriverResetEvents
	{
		/// <summary>
		/// The parent is typed as DRIVERRESET, which makes the casts in the handlers below succeed.
		/// </summary>
		public AxEventMulticaster(DRIVERRESET parent) : base(parent) {} 

		/// <summary>
		/// Any exception from the parent's handler is caught so it never goes back to the native
		/// caller; it is only reported through Trace.Fail when error tracing is switched on.
		/// </summary>
		public virtual void Execute(string strFileName)
		{
			try
			{
				((DRIVERRESET)parent).OnExecute(strFileName);
			}
			catch(Exception ex)
			{
				if(TraceSwitches.General.TraceError)
				{
					Trace.Fail("OnExecute Failed in " + parent.Name, ex.Message);
				}
			}
		}

		/// <summary>
		/// The edit mode is passed through unchanged; OnEditFile chooses the access suffix from it.
		/// </summary>
		public virtual void OpenFile(string strFileName, short nEditMode)
		{
			try
			{
				((DRIVERRESET)parent).OnEditFile(strFileName, nEditMode);
			}
			catch(Exception ex)
			{
				if(TraceSwitches.General.TraceError)
				{
					Trace.Fail("OnEditFile Failed in " + parent.Name, ex.Message);
				}
			}
		}
	}

	[PlugInPlacementAttribute(DispPlacement.AX_CONTROL_01)]
	[DesignTimeVisibleAttribute(true)]
	[Forms.AxHost.ClsidAttribute(@"{ec85c124-5efa-11d3-996a-00a0d21a877e}")]
	[DefaultEvent("OpenFile")]
	public class DRIVERRESET: AxWrapper.AxWrapperBase
	{
		private PrimaryInterOp.DriverReset._DDriverReset ocx;
		private AxEventMulticaster eventMulticaster;
		
		public DRIVERRESET() : this(DispMode.CompleteInterface, CmdBarMode.None) {}

		public DRIVERRESET(DispMode displayState, CmdBarMode commandBarMode) : base("ec85c124-5efa-11d3-996a-00a0d21a877e", displayState, commandBarMode) {}

		protected override void _InitOCX()
		{
			if (ocx == null)
			{
				throw new Forms.AxHost.InvalidActiveXStateException("InitOCX", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.InitOCX();
		}

		protected override void _ExitOCX()
		{
			if (ocx == null)
			{
				throw new Forms.AxHost.InvalidActiveXStateException("ExitOCX", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ExitOCX();
		}

		protected override short _ModulProc(short procID, string parameterList)
		{
			if (ocx == null)
			{
				throw new Forms.AxHost.InvalidActiveXStateException("ModulProc", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// A hidden control requests to be shown for procIDs 10 to 999 before the call is
			// forwarded; for example 42 does, while 9 or 1000 do not.
			if (!Visible && procID > 9 && procID < 1000)
			{
				RaiseShowRequest();
			}
			return ocx.ModulProc(procID, parameterList);
		}

		protected override void _IncParam(short nIndex, bool bPlus, short nStep)
		{
			if (ocx == null)
			{
				throw new Forms.AxHost.InvalidActiveXStateException("IncParam", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.IncParam(nIndex, bPlus, nStep);
		}

		protected override void _NewConDB()
		{
			if (ocx == null)
			{
				throw new Forms.AxHost.InvalidActiveXStateException("NewConDB", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.NewConDB();
		}

		protected override void _NewLanguage()
		{
			if (ocx == null)
			{
				throw new Forms.AxHost.InvalidActiveXStateException("NewLanguage", Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.NewLanguage();
		}

		protected override short _LogLevel
		{
			get
			{
				if (ocx == null)
				{
					throw new Forms.AxHost.InvalidActiveXStateException("LogLevel", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.LogLevel;
			}
			set
			{
				if (ocx == null)
				{
					throw new Forms.AxHost.InvalidActiveXStateException("LogLevel", Forms.AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.LogLevel = value;
			}
		}

		protected override uint _BackColor
		{
			get
			{
				if (ocx == null)
				{
					throw new Forms.AxHost.InvalidActiveXStateException("BackColor", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.BackColor;
			}
			set
			{
				if (ocx == null)
				{
					throw new Forms.AxHost.InvalidActiveXStateException("BackColor", Forms.AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.BackColor = value;
			}
		}

		protected override short _UserMode
		{
			get
			{
				if (ocx == null)
				{
					throw new Forms.AxHost.InvalidActiveXStateException("UserMode", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.UserMode;
			}
			set
			{
				if (ocx == null)
				{
					throw new Forms.AxHost.InvalidActiveXStateException("UserMode", Forms.AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.UserMode = value;
			}
		}

		protected override int _DefaultWidth
		{
			get
			{
				if (ocx == null)
				{
					throw new Forms.AxHost.InvalidActiveXStateException("DefaultWidth", Forms.AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.DefaultWidth;
			}
		}

		public override void Show(object[] parameter)
		{
			base.Show(parameter);
			// A null array throws on Length, and an empty array sends dialog 10 straight to ocx
			// without the null guard or show request.
			if (parameter.Length == 0)
			{
				ocx.ModulProc(10, "");
			}
		}

		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxEventMulticaster(this);
				// Events reach the handlers above only when this connection succeeds; exceptions
				// here are swallowed.
				cookie = new Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.DriverReset._DDriverResetEvents));
			}
			catch (Exception)
			{
			}
		}

		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch (Exception)
			{
			}
		}

		protected override void AttachInterfaces()
		{
			try
			{
				// ocx stays null if the cast throws, so every guarded member then throws.
				ocx = (PrimaryInterOp.DriverReset._DDriverReset)GetOcx();
			}
			catch (Exception)
			{
			}
		}

		internal void OnExecute(string strFileName)
		{
			// Without a model the execute request is dropped silently.
			if (krcModel != null)
			{
				// The file name goes as the parameter of procedure 11 on the HMI module.
				krcModel.Commands.Invoke(new ModulProcIdentifyer("HMI", 11, strFileName));
			}
		}

		internal void OnEditFile(string strFileName, short nEditMode)
		{
			if (krcModel != null)
			{
				string text;
				// Mode 2 opens read-only, and every other value, including 0 and negative values,
				// gets full edit.
				switch (nEditMode)
				{
				case 2:
					text = ";READONLY";
					break;
				default:
					text = ";FULLEDIT";
					break;
				}
				// The file name and suffix are joined with no separator beyond the semicolon in
				// the suffix, so for example a.src with mode 2 becomes a.src;READONLY for
				// procedure 5027 of XEDIT.
				krcModel.Commands.Invoke(new ModulProcIdentifyer("XEDIT", 5027, strFileName + text));
			}
		}
	}
}
