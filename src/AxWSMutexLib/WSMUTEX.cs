/*
 * Wraps an ActiveX control as an embedded common utility that cannot be unloaded, forwarding the
 * base wrapper's lifecycle calls and properties to the control's dispatch interface. On connection
 * it fetches the robot service and watches the controller variable $WS_RCVRY_INPROGRESS, reacting
 * to each change. The first Show also starts procedure 106 once. Every forwarding member throws
 * InvalidActiveXStateException until AttachInterfaces has set the interface.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using BelneVel.KRCModel;
using BelneVel.PlugIn;
using BelneVel.KRCModel.Robot;
using BelneVel.KRCModel.Robot.Variables;
using ControllerVariables = BelneVel.KRCModel.Robot.Variables;
using BelneVel.AxWrapper;


namespace BelneVel.CommonAxWrapper.AxWSMutexLib
{
	[ClsidAttribute("{46b93945-0811-11d5-b73e-00a0cc3e854e}")]
	[PlugInPlacementAttribute(PlugIn.DispPlacement.AboveHMI, DisplayMode = DispMode.AdditionalOption1)]
	[PlugInQuality(PlugIn.PlugInRole.CommonUtility, LoadingType = PlugInLoadingType.Embedded, CanUnLoad = false)]
	[DesignTimeVisible(true)]

	public class WSMUTEX:AxWrapperBase
	{
		PrimaryInterOp.WSMutex._DWSMutex ocx;

		AxEventMulticaster eventMulticaster;
		/// <summary>
		/// Cleared by the first Show so procedure 106 is sent only once per wrapper instance.
		/// </summary>
		bool bFirstStart = true;

        IRobot robot;
		/// <summary>
		/// Kept so the change handler can read the current value of the watched variable.
		/// </summary>
		VariableInfo wsRcvryState;

		public WSMUTEX():this(DispMode.Normal, CmdBarMode.Hidden){}

		public WSMUTEX(DispMode displayState, CmdBarMode commandBarMode):base("46b93945-0811-11d5-b73e-00a0cc3e854e", displayState, commandBarMode)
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
			// Procedures 10 through 999 raise a show request when hidden; this is also how
			// procedure 13 from a recovery change brings the module up.
			if(this.Visible == false)
				if(procID > 9 && procID < 1000) 
					this.RaiseShowRequest();

			return ocx.ModulProc(procID, parameterList);
		}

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
			
           // Runs on the first call whatever parameters are passed; later calls only show the
           // module.
           if(bFirstStart)
			{
				bFirstStart = false;
				ocx.ModulProc(106, "");
			}
		}

		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxEventMulticaster(this);		
				cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.WSMutex._DWSMutexEvents));
			}
			catch(Exception)
			{
			}
		}

		protected override void DetachSink()
		{
			try
			{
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
				// If the cast fails the interface stays null, and the recovery handler then skips
				// forwarding values other than 3.
				ocx = (PrimaryInterOp.WSMutex._DWSMutex)GetOcx();
			}
			catch(Exception)
			{
			}
		}

        protected override void OnConnection()
        {
            base.OnConnection();
            // The robot comes from the model's service provider and must be set before the
            // variable subscription below.
            this.robot = (IRobot)((IServiceProvider)krcModel).GetService(typeof(IRobot));

			StartRcvryStateSetInfo();
        }

		private void StartRcvryStateSetInfo()
		{
			//--- Einstellung Globale Variable fuer Backup
			wsRcvryState = robot.KRLVariables["$WS_RCVRY_INPROGRESS"];
			// The handler is attached to the stored variable object, so it fires on every change
			// of the controller variable.
			wsRcvryState.Changed +=
				new EventHandler(OnRcvryStateSetInfoChanged);
		}

		private void OnRcvryStateSetInfoChanged(object sender, EventArgs e)
		{
			// Value 3 opens the module through procedure 13, and every value is forwarded to the
			// control; monitoring goes on after 0, so a later recovery is still handled.
			int StateValue = wsRcvryState.ConvertToInt32(false);
			switch(StateValue)
			{
				case 3:
					{
						// Going through _ModulProc rather than the control directly applies the
						// null check and, since 13 lies in 10 to 999, raises a show request when
						// the module is hidden.
						_ModulProc( 13, "");
					}
					break;
			}
			// For values other than 3, a change arriving before the interface is attached is
			// dropped.
			if(ocx!=null)
			{
				ocx.OnAnswerRecoveryState(StateValue);
			}
		}
	}
}
