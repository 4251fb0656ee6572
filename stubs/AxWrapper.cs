// Stand-in for the HMI's ActiveX wrapper base (BelneVel.AxWrapper). The real base hosts a native
// control through COM; this one hands the wrapper the stand-in control registered for its CLSID,
// keeps its own visible state, creates no window handle, and joins a control's events to the
// wrapper's multicaster directly, since no connection point can connect here.
namespace BelneVel.AxWrapper
{
	using System;
	using System.Windows.Forms;
	using BelneVel.KRCModel;
	using BelneVel.PlugIn;
	using PrimaryInterOp;

	public delegate void ShowRequestEventHandler(AxWrapperBase sender, bool online);

	public abstract class AxWrapperBase : AxHost
	{
		private readonly string clsid;
		private object control;
		private bool visible;
		protected ConnectionPointCookie cookie;
		protected IKRCModel krcModel;
		protected PlugInDisplay thisPlugInDisplay;
		protected string moduleName;

		public event ShowRequestEventHandler ShowRequest;
		public event EventHandler CloseRequest;
		public event EventHandler SubmitFocus;

		protected AxWrapperBase(string clsid, DispMode displayState, CmdBarMode commandBarMode) : base(clsid)
		{
			this.clsid = clsid;
			thisPlugInDisplay = new PlugInDisplay(displayState);
		}

		/// <summary>
		/// The stand-in control registered for this wrapper's CLSID, null when none is.
		/// </summary>
		public new object GetOcx()
		{
			if (control == null)
				control = StandInControl.Create(clsid);
			return control;
		}

		public new bool Visible
		{
			get { return visible; }
			set { SetVisibleCore(value); }
		}

		protected override void SetVisibleCore(bool value)
		{
			visible = value;
		}

		public DispMode DisplayMode
		{
			get { return thisPlugInDisplay.DisplayMode; }
			set { thisPlugInDisplay.DisplayMode = value; }
		}

		public void Connect(IKRCModel model)
		{
			AttachInterfaces();
			CreateSink();
			_InitOCX();
			krcModel = model;
			OnConnection();
		}

		public void Disconnect()
		{
			OnDisconnection();
			_ExitOCX();
			DetachSink();
		}

		protected virtual void OnConnection() {}

		protected virtual void OnDisconnection() {}

		public virtual void Show(object[] parameter)
		{
			Visible = true;
		}

		public void Cancel()
		{
			OnCancel();
		}

		protected virtual void OnCancel()
		{
			RaiseCloseRequest();
		}

		public void ShowConfiguration()
		{
			OnShowConfiguration();
		}

		protected virtual void OnShowConfiguration() {}

		protected virtual void RaiseCloseRequest()
		{
			Visible = false;
			if (CloseRequest != null)
				CloseRequest(this, EventArgs.Empty);
		}

		protected void RaiseShowRequest()
		{
			RaiseShowRequest(false);
		}

		protected void RaiseShowRequest(bool online)
		{
			if (ShowRequest != null)
				ShowRequest(this, online);
		}

		protected void RaiseSubmitFocus()
		{
			if (SubmitFocus != null)
				SubmitFocus(this, EventArgs.Empty);
		}

		public short ModulProc(short procID, string parameterList) { return _ModulProc(procID, parameterList); }
		public void IncParam(short nIndex, bool bPlus, short nStep) { _IncParam(nIndex, bPlus, nStep); }
		public void NewConDB() { _NewConDB(); }
		public void NewLanguage() { _NewLanguage(); }
		public short LogLevel { get { return _LogLevel; } set { _LogLevel = value; } }
		public new uint BackColor { get { return _BackColor; } set { _BackColor = value; } }
		public short UserMode { get { return _UserMode; } set { _UserMode = value; } }
		public int DefaultWidth { get { return _DefaultWidth; } }

		protected abstract void _InitOCX();
		protected abstract void _ExitOCX();
		protected abstract short _ModulProc(short procID, string parameterList);
		protected abstract void _IncParam(short nIndex, bool bPlus, short nStep);
		protected abstract void _NewConDB();
		protected abstract void _NewLanguage();
		protected abstract short _LogLevel { get; set; }
		protected abstract uint _BackColor { get; set; }
		protected abstract short _UserMode { get; set; }
		protected abstract int _DefaultWidth { get; }
	}

	/// <summary>
	/// Base of the wrappers' event multicasters: hands itself to the parent's control as its sink.
	/// </summary>
	public class AxEventMulticasterBase
	{
		protected AxWrapperBase parent;

		public AxEventMulticasterBase(AxWrapperBase parent)
		{
			this.parent = parent;
			StandInControl control = parent.GetOcx() as StandInControl;
			if (control != null)
				control.Sink = this;
		}
	}
}
