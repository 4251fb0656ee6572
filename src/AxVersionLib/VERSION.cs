/*
 * Hosts an ActiveX control, identified by its class id, as a plug-in shown above the HMI, and
 * passes the base wrapper's lifecycle calls and properties through to the control's dispatch
 * interface. AttachInterfaces fills the interface field that each forwarding member checks, and
 * CreateSink and DetachSink connect and release the control's event interface. After connecting,
 * the control is told the application version plus a build number read from the registry.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;
using BelneVel.AxWrapper;
using BelneVel.PlugIn;
using BelneVel.KRCModel;
using BelneVel.KRCModel.Robot;
using Microsoft.Win32;

namespace BelneVel.CommonAxWrapper.AxVersionLib
{
	[ClsidAttribute("{0c42e843-b246-11cf-918d-0020af3c12ce}")]
	[DesignTimeVisible(true)]
	[PlugInPlacementAttribute(PlugIn.DispPlacement.AboveHMI)]
	
	public class VERSION:AxWrapperBase
	{
		/// <summary>
		/// Dispatch interface of the hosted control; stays null if the cast in AttachInterfaces
		/// fails, and then every forwarding member throws InvalidActiveXStateException.
		/// </summary>
		PrimaryInterOp.Version._DVersion ocx;

		AxEventMulticaster eventMulticaster;

		/// <summary>
		/// Default construction uses normal display with the command bar hidden.
		/// </summary>
		public VERSION():this( DispMode.Normal, CmdBarMode.Hidden){}

		public VERSION(DispMode displayState, CmdBarMode commandBarMode):base("0c42e843-b246-11cf-918d-0020af3c12ce", displayState, commandBarMode)
		{
			moduleName = "VERSIONOCX";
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
			// A hidden module is shown before procedures 10 through 999 run: procID 10 raises the
			// show request, while 9 or 1000 pass straight to the control.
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

		protected override void OnConnection()
		{
			base.OnConnection();
			ocx.BOFVersion = Application.ProductVersion + " B" + BuildNumber;
		}

		private string BuildNumber
		{
			get
			{
				// Stays empty if the key or the Build value is absent, or if any registry access
				// throws, since every exception is swallowed.
				string buildNumber = "";
				try
				{
					RegistryKey regKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\LANDALIA Roboter GmbH\\Version");
					object oValue = regKey.GetValue("Build");
					regKey.Close();
					if (oValue != null)
						buildNumber = oValue.ToString();
				}
				catch (Exception)
				{
				}
				return buildNumber;
			}
		}


		public override void Show(object[] parameter)
		{
			base.Show (parameter);
			
			// Procedure 10 is sent only when Show carries no parameters; it goes straight to the
			// control, so no further show request is raised.
			if(parameter.Length==0)
			{
				ocx.ModulProc(10, "");
			}
		}

		protected override void CreateSink()
		{
			try
			{
				eventMulticaster = new AxEventMulticaster(this);		
				// Failures are swallowed, leaving the control working without forwarded events.
				cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.Version._DVersionEvents));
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
				ocx = (PrimaryInterOp.Version._DVersion)GetOcx();
			}
			catch(Exception)
			{
			}
		}
	}
}
