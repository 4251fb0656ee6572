/*
 * Wraps an ActiveX control as a plug-in above the HMI, forwarding the base wrapper's lifecycle
 * calls, procedures and properties to the control's dispatch interface. The interface is obtained
 * in AttachInterfaces and checked by every forwarding member, which throws
 * InvalidActiveXStateException while it is null; CreateSink and DetachSink manage the event
 * connection through a multicaster.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using BelneVel.AxWrapper;
using BelneVel.PlugIn;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Robot;

namespace BelneVel.CommonAxWrapper.AxWORKSPACEMONITORLib
{
	[ClsidAttribute("{934479a4-7842-11d4-b052-00a0d21afa30}")]
	[PlugInPlacementAttribute(PlugIn.DispPlacement.AboveHMI)]
	[DesignTimeVisible(true)]
	public class WORKSPACEMONITOR:AxWrapperBase
	{
		PrimaryInterOp.WorkSpaceMonitor._DWorkSpaceMonitor ocx;

		AxEventMulticaster eventMulticaster;

		public WORKSPACEMONITOR():this(DispMode.Normal, CmdBarMode.Hidden){}

		/// <summary>
		/// No module name is assigned here, so the inherited module name is left untouched.
		/// </summary>
		public WORKSPACEMONITOR(DispMode displayState, CmdBarMode commandBarMode):base("934479a4-7842-11d4-b052-00a0d21afa30", displayState, commandBarMode)
		{
		}

		protected override void _InitOCX()
		{
			if(ocx == null) throw new InvalidActiveXStateException("InitOCX", ActiveXInvokeKind.MethodInvoke);
			ocx.InitOCX();
		}

        protected override void _ExitOCX()
		{
			if(ocx == null) throw new InvalidActiveXStateException("ExitOCX", ActiveXInvokeKind.MethodInvoke);	
			ocx.ExitOCX();
		}

		protected override short _ModulProc(short procID, string parameterList)
		{
			if(ocx == null) throw new InvalidActiveXStateException("ModulProc", ActiveXInvokeKind.MethodInvoke);
			// Procedures 10 to 999 on a hidden module raise a show request first; IDs outside that
			// range, such as 5 or 1000, run without showing it.
			if(this.Visible == false)
				if(procID > 9 && procID < 1000) 
					this.RaiseShowRequest();

			return ocx.ModulProc(procID, parameterList);
		}

		/// <summary>
		/// Forwards a parameter step change unchanged; nIndex, bPlus and nStep are passed through
		/// without checks.
		/// </summary>
		protected override void _IncParam(short nIndex, bool bPlus, short nStep)
		{
			if(ocx == null) throw new InvalidActiveXStateException("IncParam", ActiveXInvokeKind.MethodInvoke);
			ocx.IncParam(nIndex, bPlus, nStep);
		}

		protected override void _NewConDB()
		{
			if(ocx == null) throw new InvalidActiveXStateException("NewConDB", ActiveXInvokeKind.MethodInvoke);
			ocx.NewConDB();
		}

		protected override void _NewLanguage()
		{
			if(ocx == null) throw new InvalidActiveXStateException("NewLanguage", ActiveXInvokeKind.MethodInvoke);
			ocx.NewLanguage();
		}

		protected override short _LogLevel
		{
			get
			{
				if(ocx == null) throw new InvalidActiveXStateException("LogLevel", ActiveXInvokeKind.PropertyGet);
				return ocx.LogLevel;
			}
			set
			{
				if(ocx == null) throw new InvalidActiveXStateException("LogLevel", ActiveXInvokeKind.PropertySet);
				ocx.LogLevel = value;
			}
		}

		protected override uint _BackColor
		{
			get
			{
				if(ocx == null) throw new InvalidActiveXStateException("BackColor", ActiveXInvokeKind.PropertyGet);
				return ocx.BackColor;
			}
			set
			{
				if(ocx == null) throw new InvalidActiveXStateException("BackColor", ActiveXInvokeKind.PropertySet);
				ocx.BackColor = value;
			}
		}

		protected override short _UserMode
		{
			get
			{
				if(ocx == null) throw new InvalidActiveXStateException("UserMode", ActiveXInvokeKind.PropertyGet);
				return ocx.UserMode;
			}
			set
			{
				if(ocx == null) throw new InvalidActiveXStateException("UserMode", ActiveXInvokeKind.PropertySet);
				ocx.UserMode = value;
			}
		}

		protected override int _DefaultWidth
		{
			get
			{
				if(ocx == null) throw new InvalidActiveXStateException("DefaultWidth", ActiveXInvokeKind.PropertyGet);
				return ocx.DefaultWidth;
			}
		}

		public override void Show(object[] parameter)
		{
			base.Show (parameter);
			
			// An empty parameter array means a plain show, which starts procedure 10 directly on
			// the control; any parameters suppress it.
			if(parameter.Length==0)
			{
				ocx.ModulProc(10, "");
			}
		}

		protected override void CreateSink()
		{
			try
			{
				// The multicaster receives the control's events on this wrapper's behalf; the
				// cookie kept in the base field is what DetachSink later disconnects.
				eventMulticaster = new AxEventMulticaster(this);		
				cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.WorkSpaceMonitor._DWorkSpaceMonitorEvents));
			}
			catch(Exception)
			{
			}
		}

		protected override void DetachSink()
		{
			try
			{
				// Any error while disconnecting is ignored, so teardown continues.
				cookie.Disconnect();
			}
			catch(Exception)
			{
			}
		}

		protected override void AttachInterfaces()
		{
			try
			{
				// A failed cast leaves the interface null rather than stopping the load.
				ocx = (PrimaryInterOp.WorkSpaceMonitor._DWorkSpaceMonitor)GetOcx();
			}
			catch(Exception)
			{
			}
		}

	}
}
