namespace BelneVel.CommonAxWrapper.AxUserModeLib
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using BelneVel.AxWrapper;
	using BelneVel.PlugIn;
	using PrimaryInterOp.UserMode;

	/// <summary>
	/// The GUID here must match the one passed to the base constructor.
	/// </summary>
	[AxHost.ClsidAttribute("{904b08c3-87e9-11cf-918d-0020af3c12ce}")]
	[DesignTimeVisible( true )]
	[PlugInPlacement( DispPlacement.IPH_FORM )]
	public class USERMODE : AxWrapperBase
	{
		/// <summary>
		/// Stays null until AttachInterfaces succeeds; Show uses it without a null check.
		/// </summary>
		private _DUserMode ocx;
		/// <summary>
		/// Kept in a field so the sink lives as long as the cookie.
		/// </summary>
		private AxEventMulticaster eventMulticaster;

		public USERMODE() 
			: this( DispMode.IPH_SMALL, CmdBarMode.IPH_NONE)
		{ }

		public USERMODE( DispMode displayState , CmdBarMode commandBarMode) 
			: base( "904b08c3-87e9-11cf-918d-0020af3c12ce", displayState, commandBarMode) 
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
			// Ids 10 to 999 request showing first, so the ModulProc(10) in Show runs only after
			// base.Show.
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

		/// <summary>
		/// show/hide the component. Some ocx needs mor parameters to show itself.
		/// Overide this method to change the default parameter list.
		/// </summary>
		public override void Show( object[] parameter)
		{
			// do the standard way
			base.Show( parameter);

			// special parameter list for UserMode which have no properties to access the user mode.
			if ( parameter.Length == 0)
				ocx.ModulProc( 10, "");
		}
#endregion

#region internals to create and remove the event sink 

		/// <summary>Create the event sink. </summary>
		protected override void CreateSink()
		{ 
			// Failures are swallowed; then NewUserMode never fires and the model's user mode is
			// not updated.
			try 
			{
				//Create an instance of the ActiveX control event sink helper class.
				eventMulticaster = new AxEventMulticaster( this );

				//Hook up the event sink
				cookie = new ConnectionPointCookie( this.ocx , this.eventMulticaster , typeof( _DUserModeEvents ) );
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
				ocx = ( _DUserMode ) GetOcx();
			}
			catch (Exception)
			{
			}
		}
#endregion

 		/// <summary>New usermode value comes in. </summary>
		internal void OnNewUserMode( short nUserMode)
		{
			// Update the krc object
			if ( krcModel != null)
				krcModel.UserMode = nUserMode;
		}
	} // class USERMODE
}
