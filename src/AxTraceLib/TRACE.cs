namespace BelneVel.CommonAxWrapper.AxTraceLib
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing;
	using BelneVel.AxWrapper;
	using BelneVel.PlugIn;
	using PrimaryInterOp.Trace;

	/// <summary>
	/// The TRACE class manages the trace system within KRC based programs.
	/// </summary>
	[AxHost.ClsidAttribute( "{581f55a3-93a1-11cf-8747-0020af727e35}" )]
	[DesignTimeVisible( true )]
	[PlugInPlacement( DispPlacement.IPH_WIN, DisplayMode = DispMode.IPH_LARGE, DisplayStyle = DisplayStyleFlags.All )]
	public class TRACE : AxWrapperBase
	{
		/// <summary>
		/// Stays null until AttachInterfaces succeeds; Show, OnConnection and OnShowConfiguration
		/// use it without the null check the other members make.
		/// </summary>
		private _DTrace ocx;
		private AxEventMulticaster eventMulticaster;

		/// <summary>
		/// The default display mode differs from the IPH_LARGE in the placement attribute.
		/// </summary>
		public TRACE() : this( DispMode.IPH_SMALL, CmdBarMode.IPH_NONE)
		{ }

		/// <summary>
		/// The GUID passed to the base must match the ClsidAttribute on the class.
		/// </summary>
		public TRACE( DispMode displayState, CmdBarMode commandBarMode) 
			: base( "581f55a3-93a1-11cf-8747-0020af727e35", displayState, commandBarMode)
		{ }

#region	overrides

		/// <summary>init the ocx. </summary>
		protected override void _InitOCX() 
		{
			if ( ocx == null)
				throw new InvalidActiveXStateException( "InitOCX", ActiveXInvokeKind.MethodInvoke);

			ocx.InitOCX();
		}

		/// <summary>deinit the ocx. </summary>
		protected override void _ExitOCX() 
		{
			if ( ocx == null)
				throw new InvalidActiveXStateException( "ExitOCX", ActiveXInvokeKind.MethodInvoke);

			ocx.ExitOCX();
		}

		/// <summary>call a method on the ocx. </summary>
		protected override short _ModulProc( short procID, string parameterList)
		{
			// Ids 10 to 999 request showing first; the ids 5 and 6 used by Show below skip this
			// check because they call the OCX directly.
			if ( ocx == null)
				throw new InvalidActiveXStateException( "ModulProc", ActiveXInvokeKind.MethodInvoke);

			// Edit controls have to be visible to have focus
			if ( Visible == false && procID > 9 && procID < 1000) 
				RaiseShowRequest();

			return ocx.ModulProc( procID, parameterList);
		}

		/// <summary>increment a parameter. </summary>
		protected override void _IncParam( short nIndex, bool bPlus, short nStep)
		{ 
			if ( ocx == null)
				throw new InvalidActiveXStateException( "IncParam", ActiveXInvokeKind.MethodInvoke);

			ocx.IncParam( nIndex, bPlus, nStep);
		}

		/// <summary>New data base connected. </summary>
		protected override void _NewConDB()
		{ 
			if ( ocx == null)
				throw new InvalidActiveXStateException( "NewConDB", ActiveXInvokeKind.MethodInvoke);

			ocx.NewConDB();
		}

		/// <summary>get user code. </summary>
		protected override void _NewLanguage()
		{
			if ( ocx == null)
				throw new InvalidActiveXStateException( "NewLanguage", ActiveXInvokeKind.MethodInvoke);

			ocx.NewLanguage();
		}

		/// <summary>The loglevel for the component. </summary>
		protected override short _LogLevel
		{ 
			get 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "LogLevel", ActiveXInvokeKind.PropertyGet);

				return ocx.LogLevel;
			}
			set 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "LogLevel", ActiveXInvokeKind.PropertySet);

				ocx.LogLevel = value;
			}
		}

		/// <summary>the font color of the component (black or white). </summary>
		protected override uint _BackColor
		{ 
			get 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "BackColor", ActiveXInvokeKind.PropertyGet);

				return ocx.BackColor;
			}
			set 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "BackColor", ActiveXInvokeKind.PropertySet);

				ocx.BackColor = value;
			}
		}

		protected override short _UserMode
		{ 
			get 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "UserMode", ActiveXInvokeKind.PropertyGet);

				return ocx.UserMode;
			}
			set 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "UserMode", ActiveXInvokeKind.PropertySet);

				ocx.UserMode = value;
			}
		}

		/// <summary>Get the default width of the OCX. </summary>
		/// <remarks>This property is neccessary to have different defaults for PLC and others. </remarks>
		protected override int _DefaultWidth
		{ 
			get 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "DefaultWidth", ActiveXInvokeKind.PropertyGet);

				return ocx.DefaultWidth;
			}
		}

		/// <summary>We have some settings which we want to define here. </summary>
		/// <remarks>This is called after <see cref="Attached"/> is called and so we know
		/// where to write our persistent informations. </remarks>
		protected override void OnConnection()
		{
			// read persistence
			config = ( TraceConfig ) krcModel.Persistence.Deserialize( this, typeof( TraceConfig));

			// update OCX
			ocx.IniPath = krcModel.ExpandMetaPath( config.IniPath);
			// Colours are stored as OLE colour values, the same form TraceConfig builds with
			// ColorTranslator.ToOle.
			ocx.ShowBackColor = config.showBackColor;
			ocx.GridColor = config.gridColor;

			// do my base class work.
			base.OnConnection();
		}

		/// <summary>Write our settings to persistence. </summary>
		protected override void OnDisconnection()
		{
			// The same config instance read in OnConnection is written back, including anything
			// changed since then.
			krcModel.Persistence.Serialize( this, config);

			// be polite and call base.
			base.OnDisconnection();
		}

		/// <remarks>The TRACE ocx alows to show and hide its window to allow and disable
		/// tracing. This method is responsible to show and configure this window.</remarks>
		/// <param name="parameter">The following visual effects are allowed.
		/// Default: Toggles/Sets the visual style to a hidden config state
		/// "Show": Show the main window of the ocx, this disables the auto-hide function.
		/// "Config" : Set the ocx to a config state, set the auto-hide to active.</param>
		public override void Show( object[] parameter)
		{
			// Unlike the other wrappers, the base Show is never called here; visibility is steered
			// only through the OCX.
			if ( parameter.Length == 0)
			{
				ocx.ModulProc( 5, "");
				return;
			}

			// Any other first parameter does nothing, and later elements are ignored.
			switch ( parameter[0].ToString())
			{
				case "Show":
					ocx.Show = true;
					ocx.ModulProc( 5, "");
					break;

				case "Config":
					// AutoHide
					ocx.Show = false;
					ocx.ModulProc( 6, "");
					break;
			} // switch screenstate
		} // Show

		/// <summary>Is called on show of the configuration window.</summary>
		/// <remarks>The Traceing OCX has two modes, show and hidden. The Show mode uses
		/// some space in the main window of Fibre. This can distract the user, so we have
		/// to hide this window. Due we need a way to show this so the user can select
		/// a new Trace Settings file, we turn of the show mode, set the PlugIn in Tool
		/// mode so it doenst disapear (why doesnt it should? - cause it has no fixed place
		/// on a standard screen, while showing the config dialog the Design surface is 
		/// drawn on the tool layer) and show the configuration.
		/// This is a hack, but a working one.</remarks>
		protected override void OnShowConfiguration()
		{
			// An empty array makes the base run its default show path before the OCX switches to
			// the hidden config state.
			base.Show( new object[0]);
			ocx.Show = false;
			ocx.ModulProc( 6, "");
		}

#endregion

#region internals to create and remove the event sink 

		/// <summary>Create the event sink. </summary>
		protected override void CreateSink()
		{ 
			// Failures are swallowed; cookie may stay null.
			try 
			{
				//Create an instance of the ActiveX control event sink helper class.
				eventMulticaster = new AxEventMulticaster( this );

				//Hook up the event sink
				cookie = new ConnectionPointCookie( this.ocx , this.eventMulticaster , typeof( _DTraceEvents ) );
			}
			catch ( Exception ) 
			{
			}
		}

		/// <summary>
		/// The catch also covers a null cookie.
		/// </summary>
		protected override void DetachSink()
		{
			try 
			{
				cookie.Disconnect();
			}
			catch ( Exception ) 
			{
			}
		}

		/// <summary>AttachInterfaces only called when an OCX is alredy available at
		/// the time the control is added to the form.</summary>
		protected override void AttachInterfaces()
		{
			// A failed cast leaves ocx null.
			try
			{
				//We want an instance of the activeX ocx
				ocx = ( _DTrace ) GetOcx();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>Everything todo on the UI with respect to the Trace config window.</summary>
		TraceConfig config;
#endregion
 	} // class TRACE

	/// <summary>Our little config class for the UI</summary>
	/// <remarks>This class will be serialized by the
	/// <see cref="BelneVel.PlugIn.PersistenceService">Persistence Service</see>
	/// in a xml file.</remarks>
	public sealed class TraceConfig
	{
		/// <summary>
		/// May hold meta-path placeholders in percent signs; OnConnection expands them through
		/// ExpandMetaPath before use.
		/// </summary>
		public string	IniPath;
		/// <summary>
		/// Lower-case public fields are serialized by their names, so renaming one loses the saved
		/// value in existing files.
		/// </summary>
		public uint		showBackColor;
		public uint		gridColor;

		/// <summary>
		/// These defaults apply whenever nothing saved is found, assuming the serializer builds the
		/// object through this constructor.
		/// </summary>
		public TraceConfig()
		{
			// The trailing backslash marks a directory.
			IniPath = "%InstallationDir%\\Roboter\\Trace\\";
			showBackColor = ( uint ) ColorTranslator.ToOle( Color.Black);
			gridColor = ( uint ) ColorTranslator.ToOle( Color.LightGreen);
		}
	} // class TraceConfig
}
