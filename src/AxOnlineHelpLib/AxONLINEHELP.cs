/*
 * Wraps the help control as a plug-in in the help-view role and relays its KeyState event: the
 * control calls the multicaster, which calls ONLINEHELP.RaiseKeyState, which raises the public
 * event. Show either starts general help or sends a three-part request to the control. Only when
 * the control returns zero does it run the base Show and record that help is displayed; a nonzero
 * result restores the display mode and exits the control. OnCancel clears that record so that the
 * next request can make the plug-in visible again.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.PlugIn;

namespace BelneVel.CommonAxWrapper.AxOnlineHelpLib
{
	/// <summary>
	/// Handles the help control's key state, as raised by <see cref="ONLINEHELP.KeyState"/>.
	/// </summary>
	public delegate void KeyStateEventHandler(object sender, int nState);

	/// <summary>
	/// Registered on the control's event interface by CreateSink; parent is the owning ONLINEHELP.
	/// </summary>
	public class AxEventMulticaster : BelneVel.AxWrapper.AxEventMulticasterBase , PrimaryInterOp.OnlineHelp._DOnlineHelpEvents
	{
		public AxEventMulticaster(ONLINEHELP parent) : base(parent)
		{
		}

		/// <summary>
		/// Exceptions from KeyState subscribers are caught so they never return into the control.
		/// They are reported through Trace.Fail only when the general error switch is on, and are
		/// otherwise dropped.
		/// </summary>
		public virtual void KeyState(int nState)
		{
			try
			{
				((ONLINEHELP)parent).RaiseKeyState(nState);
			}
			catch (System.Exception e)
			{
				if (BelneVel.TraceSwitches.General.TraceError)
					System.Diagnostics.Trace.Fail("RaiseKeyState Failed in " + parent.Name, e.Message); 
			}
		}
	}

	[ClsidAttribute("4583dcc8-d604-11d2-8480-00a0d205a720")]
	[DesignTimeVisible(true)]
	[PlugInQuality(BelneVel.PlugIn.PlugInRole.HelpView)] 
	[PlugInPlacement(DispPlacement.BottomRightSmall)]
	public class ONLINEHELP : BelneVel.AxWrapper.AxWrapperBase
	{	
		/// <summary>
		/// Stays null if attaching fails, in which case the forwarding members throw
		/// InvalidActiveXStateException.
		/// </summary>
		private PrimaryInterOp.OnlineHelp._DOnlineHelp ocx;
		private AxEventMulticaster eventMulticaster;

		// is the Help already displayed
		private bool alreadyDisplayed;

		#region Konstruktors
		public ONLINEHELP() : this(DispMode.Free, CmdBarMode.Command)
		{
		}

		public ONLINEHELP(DispMode displayState, CmdBarMode commandBarMode) : base("4583dcc8-d604-11d2-8480-00a0d205a720", displayState, commandBarMode)
		{
		}

		#endregion

		#region AxWrapperBase Implementierung
		// Hiding Ocx Calls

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
			// No show request is raised here; visibility is changed only in Show.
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
		#endregion

		#region AxWrapperBase Overridden Funktionen
		/// <summary>
		/// timeButton.Show(parameter) wird aufgerufen,
		/// nachdem das Plugin sichtbar ist
		/// </summary>
		public override void Show(object[] parameter)
		{
			// The mode is saved first so that both failure paths can put it back.
			DispMode oldDisplayMode = thisPlugInDisplay.DisplayMode;

			// An empty array means general help via Init. A non-empty array needs at least three
			// elements, none of them null, because indexes 0 to 2 are read and ToString is called
			// on each.
			if (parameter.Length == 0)
			{
				// wenn das OCX nicht gesetzt wird, auch nicht anzeigen !!!
				thisPlugInDisplay.DisplayMode = DispMode.Forced;

				// Any nonzero result counts as failure; the display mode is restored and the
				// control exits before returning.
				if (ocx.ModulProc ((short) ModulProcs.Init, "") != 0)
				{
					// restore old settings
					thisPlugInDisplay.DisplayMode = oldDisplayMode;
					// cleanup the OCX
					ocx.ModulProc ((short) ModulProcs.Exit, "");
					return;
				}
			}
			else
			{
				// Visible is set only on the first display after a cancel; while help is already
				// displayed, the current mode is kept.
				if (!alreadyDisplayed)
				{
					// nur zeigen, wenn es nicht eine spezielle Instanz gibt
					thisPlugInDisplay.DisplayMode = DispMode.Visible;
				}

				// The three values are joined with semicolons, so {"A", 12, "B"} becomes "A;12;B";
				// any further elements are ignored.
				if(ocx.ModulProc ((short)ModulProcs.SpecialHelp, 
				    parameter[0].ToString() + ";" +
					parameter[1].ToString() + ";" +
					parameter[2].ToString()) != 0)
				{
					// restore old settings
					thisPlugInDisplay.DisplayMode = oldDisplayMode;
					// cleanup the OCX
					ocx.ModulProc ((short) ModulProcs.Exit, "");
					return;
				}
			}

			// ausführen des Pflicht-Prog
			base.Show(new object[0]);
			// Reached only after the control call succeeded and base Show ran with an empty array,
			// so the help parameters never reach the base.
			alreadyDisplayed = true;
		}

		/// <summary>
		/// A failure while connecting the sink is swallowed, and no KeyState events arrive.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxEventMulticaster(this);
				cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.OnlineHelp._DOnlineHelpEvents));
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Disconnect errors, including a cookie that was never created, are swallowed.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				cookie.Disconnect();
			}
			catch(System.Exception)
			{
			}
		}
		/// <summary>
		/// A failed GetOcx or cast leaves ocx null, and the guards above then throw.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				ocx = (PrimaryInterOp.OnlineHelp._DOnlineHelp)GetOcx();
			}
			catch(System.Exception)
			{
			}
		}

		/// <summary>
		/// Close Button pressed
		/// </summary>
		protected override void OnCancel()
		{
			// Cleared so that a later Show with parameters sets Visible again; RaiseSubmitFocus is
			// raised before the base cancel handling runs.
			this.alreadyDisplayed = false;
			this.RaiseSubmitFocus ();
			base.OnCancel();
		}
		#endregion

		#region Raise Events
		/// <summary>occurs when the help control reports its key state. </summary>
		public event KeyStateEventHandler KeyState;

		/// <summary>
		/// Called by the multicaster when the control raises KeyState. Subscribers run
		/// synchronously, and any exception they throw returns to the multicaster, which catches
		/// it.
		/// </summary>
		internal void RaiseKeyState(int nState)
		{
			// With no subscriber the key state is dropped silently.
			if (KeyState != null)
			{
				KeyState(this, nState);
			}
		}
		#endregion
	}
}
