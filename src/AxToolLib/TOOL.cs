namespace BelneVel.CommonAxWrapper.AxToolLib
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using BelneVel.AxWrapper;
	using BelneVel.PlugIn;
	using PrimaryInterOp.Tool;

	/// <summary>
	/// No DisplayMode is given here, unlike PARALIST, so the attribute's default applies.
	/// </summary>
	[PlugInPlacement( DispPlacement.IPH_FORM )]
	[AxHost.ClsidAttribute("{7da54704-4102-11d3-996a-00a0d21a877e}")]
	[DesignTimeVisible(true)]
	public class TOOL : AxWrapperBase
	{
		/// <summary>
		/// Stays null until AttachInterfaces succeeds; members below throw
		/// InvalidActiveXStateException while it is null.
		/// </summary>
		private _DTool ocx;
		/// <summary>
		/// Kept in a field so the sink lives as long as the cookie that refers to it.
		/// </summary>
		private AxEventMulticaster eventMulticaster;

		public TOOL() : this( DispMode.IPH_SMALL, CmdBarMode.IPH_NONE)
		{ }

		/// <summary>
		/// The GUID passed to the base must match the ClsidAttribute on the class.
		/// </summary>
		public TOOL ( DispMode displayState, CmdBarMode commandBarMode) 
			: base( "7da54704-4102-11d3-996a-00a0d21a877e", displayState, commandBarMode) 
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
			// Ids 10 to 999 trigger a show request when hidden, since edit controls need to be
			// visible for focus.
			if ( ocx == null)
				throw new InvalidActiveXStateException( "ModulProc", ActiveXInvokeKind.MethodInvoke);

			// Edit controls have to be visible to have focus
			if ( Visible == false && procID > 9 && procID < 1000) 
				RaiseShowRequest();

			// The OCX's return code goes back to the caller unchanged.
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

			// special parameter list for Tool which are not Existent as properties (522560)
			if ( parameter.Length == 0)
				ocx.ModulProc( 10, "");
		}
#endregion

#region internals to create and remove the event sink 

		/// <summary>Create the event sink. </summary>
		protected override void CreateSink()
		{ 
			// Failures are swallowed; the control then raises no events and cookie may stay null.
			try 
			{
				//Create an instance of the ActiveX control event sink helper class.
				eventMulticaster = new AxEventMulticaster( this );

				//Hook up the event sink
				cookie = new ConnectionPointCookie( this.ocx , this.eventMulticaster , typeof( _DToolEvents ) );
			}
			catch ( Exception ) 
			{
			}
		}

		/// <summary>
		/// The catch also covers a null cookie left by a failed CreateSink.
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
			// A failed cast is swallowed and leaves ocx null.
			try
			{
				//We want an instance of the activeX ocx
				ocx = ( _DTool ) GetOcx();
			}
			catch (Exception)
			{
			}
		}
#endregion
	} // class TOOL
}
