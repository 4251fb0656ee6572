/*
 * Wraps another ActiveX control as a centrally placed plug-in. AttachInterfaces obtains the typed
 * control, CreateSink connects its events, and each hidden OCX member checks the interface for
 * null before forwarding. A ModulProc call with an ID from 10 to 999 while the plug-in is hidden
 * first asks for the plug-in to be shown. Showing with no parameters also asks the control to
 * initialise its data list.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.CommonAxWrapper.AxMouseConfigLib
{
	/// <summary>
	/// This CLSID and the one passed to the base constructor are the same string and must be
	/// changed together.
	/// </summary>
	[ClsidAttribute("83e0aba3-8702-11d3-8524-0020af3c12ce")]
	[DesignTimeVisible(true)]
	[PlugInPlacement(DispPlacement.Center)]
	public class MOUSECONFIG : BelneVel.AxWrapper.AxWrapperBase
	{	
		/// <summary>
		/// Stays null if attaching fails, in which case every forwarding member throws
		/// InvalidActiveXStateException.
		/// </summary>
		private PrimaryInterOp.MouseConfig._DMouseConfig ocx;
		private AxEventMulticaster eventMulticaster;

		#region Konstruktors
		public MOUSECONFIG() : this(DispMode.Free, CmdBarMode.Command)
		{
		}

		public MOUSECONFIG(DispMode displayState, CmdBarMode commandBarMode) : base("83e0aba3-8702-11d3-8524-0020af3c12ce", displayState, commandBarMode)
		{
		}

		#endregion

		#region AxWrapperBase Implementierung
		// Hiding Ocx Calls

		protected override void CreateSink()
		{
			// A failure to create the sink or the cookie is swallowed, and the control then runs
			// without an event sink.
			try
			{
				eventMulticaster = new AxEventMulticaster(this);
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.MouseConfig._DMouseConfigEvents));
			}
			catch (Exception)
			{
			}
		}

		protected override void DetachSink()
		{
			// Errors are swallowed, including the case where the cookie was never created.
			try
			{
				cookie.Disconnect();
			}
			catch(System.Exception)
			{
			}
		}
		protected override void AttachInterfaces()
		{
			try
			{
				// A failed GetOcx or cast leaves ocx unchanged, and the null checks below handle
				// that.
				ocx = (PrimaryInterOp.MouseConfig._DMouseConfig)GetOcx();
			}
			catch(System.Exception)
			{
			}
		}

		// _InitOCX
		protected override void _InitOCX()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("InitOCX", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.InitOCX();
		}

		// _ExitOCX
		protected override void _ExitOCX()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ExitOCX", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.ExitOCX();
		}

		// _ModulProc
		protected override short _ModulProc(short procID, string parameterList)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("ModulProc", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// For example, procID 10 while hidden raises the show request before forwarding, while
			// 9 or 1000 do not; a visible plug-in only forwards.
			if (!this.Visible && procID > 9 && procID < 1000)
				RaiseShowRequest();
			return ocx.ModulProc(procID, parameterList);
		}

		// _IncParam
		protected override void _IncParam(short nIndex, bool bPlus, short nStep)
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("IncParam", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.IncParam(nIndex, bPlus, nStep);
		}

		// _NewConDB
		protected override void _NewConDB()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("NewConDB", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.NewConDB();
		}

		// _NewLanguage
		protected override void _NewLanguage()
		{
			if (ocx == null)
			{
				throw new AxHost.InvalidActiveXStateException("NewLanguage", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			ocx.NewLanguage();
		}

		// LogLevel
		protected override short _LogLevel
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("LogLevel", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.LogLevel;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("LogLevel", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.LogLevel = value;
			}
		}

		// BackColor
		protected override uint _BackColor
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("BackColor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.BackColor;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("BackColor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.BackColor = value;
			}
		}

		// UserMode
		protected override short _UserMode
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("UserMode", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.UserMode;
			}
			set
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("UserMode", AxHost.ActiveXInvokeKind.PropertySet);
				}
				ocx.UserMode = value;
			}
		}

		// DefaultWidth
		protected override int _DefaultWidth
		{
			get
			{
				if (ocx == null)
				{
					throw new AxHost.InvalidActiveXStateException("DefaultWidth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ocx.DefaultWidth;
			}
		}
	
		/// <summary>
		/// timeButton.Show(parameter) wird aufgerufen,
		/// nachdem das Plugin sichtbar ist
		/// </summary>
		public override void Show(object[] parameter)
		{
			base.Show (parameter);
			// The parameter array must not be null. An empty array triggers InitDataList by
			// calling the control directly rather than through _ModulProc, so neither the null
			// check nor the show request applies.
			if (parameter.Length == 0)
			{
				ocx.ModulProc ((short) ModulProcs.InitDataList, "");
			}
		}
		#endregion
	}
}
