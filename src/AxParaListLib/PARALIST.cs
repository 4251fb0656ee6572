namespace BelneVel.CommonAxWrapper.AxParaListLib
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using BelneVel.AxWrapper;
	using BelneVel.PlugIn;
	using BelneVel.PlugIn.ParameterList;
	using PrimaryInterOp.ParaList;

	/// <summary>
	/// Endlich etwas besseres als das FormInputBox.
	/// </summary>
	[DesignTimeVisible( true )]
	[PlugInPlacement( DispPlacement.IPH_FORM, DisplayMode = DispMode.IPH_FORM )]
	[DefaultEvent( "Changed" )]
	[PlugInQuality( PlugInRole.Primary )]
	[AxHost.ClsidAttribute( "{a4f95ac3-7b7c-11cf-918d-0020af3c12ce}" )]
	public class PARALIST : AxWrapperBase, IParameterList
	{
		/// <summary>
		/// Stays null until AttachInterfaces succeeds; every override below throws
		/// InvalidActiveXStateException instead of calling through a null reference.
		/// </summary>
		private _DParaList ocx;
		/// <summary>
		/// Kept in a field so the sink object lives as long as the connection point cookie that
		/// refers to it.
		/// </summary>
		private AxEventMulticaster eventMulticaster;

		/// <summary>initialize object. </summary>
		public PARALIST() 
			: this( DispMode.IPH_SMALL, CmdBarMode.IPH_NONE)
		{ }

		/// <summary>
		/// The GUID passed to the base must match the ClsidAttribute on the class, or the base
		/// creates a different control.
		/// </summary>
		public PARALIST( DispMode displayState, CmdBarMode commandBarMode)
			: base( "a4f95ac3-7b7c-11cf-918d-0020af3c12ce", displayState, commandBarMode)
		{ }

#region overrides

		/// <summary>init the ocx. </summary>
		protected override void _InitOCX() 
		{
			// Null here means AttachInterfaces failed or has not run yet, because its cast
			// exception is swallowed.
			if ( ocx == null)
				throw new InvalidActiveXStateException( "InitOCX", ActiveXInvokeKind.MethodInvoke);

			ocx.InitOCX();

			// set the default position to the offset and spacing defined by the ocx.
			Offset = 61;
			Spacing = 46;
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
			// ModulProc with an id from 10 to 999 asks the host to show this plug-in first; ids 0
			// to 9 and 1000 or more run while hidden.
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
		}

#endregion

#region internals to create and remove the event sink 

		/// <summary>Create the event sink. </summary>
		protected override void CreateSink()
		{ 
			// Any failure is swallowed, so a missing OCX leaves the control with no events and no
			// error; cookie may then stay null.
			try 
			{
				//Create an instance of the ActiveX control event sink helper class.
				eventMulticaster = new AxEventMulticaster( this );

				//Hook up the event sink
				cookie = new ConnectionPointCookie( this.ocx , this.eventMulticaster , typeof( _DParaListEvents ) );
			}
			catch ( Exception ) 
			{
			}
		}

		/// <summary>
		/// The catch also absorbs a null cookie when CreateSink never connected.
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
			// A failed cast leaves ocx null, which later shows up as InvalidActiveXStateException
			// on first use.
			try
			{
				ocx = ( _DParaList ) GetOcx();
			}
			catch (Exception)
			{
			}
		}

#endregion

#region IParameterList implementation

		/// <summary>occures when the user hits ok, esc, return or tab. </summary>
		private event CloseInlineFormEventHandler closeInlineFormEvent;
		event CloseInlineFormEventHandler IParameterList.CloseInlineForm
		{
			add
			{
				// The explicit accessor keeps the event reachable only through IParameterList, not
				// on PARALIST itself.
				closeInlineFormEvent =  
					( CloseInlineFormEventHandler )Delegate.Combine( 
						                                closeInlineFormEvent , 
						                                value );
			}
			remove
			{
				closeInlineFormEvent =  
					( CloseInlineFormEventHandler )Delegate.Remove( 
						                                closeInlineFormEvent , 
						                                value );
			}
		}

		/// <summary>Raise event when the user closes the inline form. </summary>
		internal void RaiseCloseProc( bool ok ) 
		{
			// No args object is built when there are no subscribers.
			if (closeInlineFormEvent != null) 
			{
				CloseInlineFormEventArgs e = new CloseInlineFormEventArgs( ok );  
				// Handlers run on the calling thread; an exception from a handler reaches the
				// caller of RaiseCloseProc.
				closeInlineFormEvent( this, e );
			}
		}

		/// <summary>occures when the user changed data. </summary>
		private event ParameterListChangedEventHandler parameterListChangedEvent;
		event ParameterListChangedEventHandler IParameterList.ParameterListChanged
		{
			add
			{
				parameterListChangedEvent =  
					( ParameterListChangedEventHandler )Delegate.Combine( 
						                                parameterListChangedEvent , 
						                                value );
			}
			remove
			{
				parameterListChangedEvent =  
					( ParameterListChangedEventHandler )Delegate.Remove( 
						                                parameterListChangedEvent , 
						                                value );
			}
		}

		/// <summary>Raise event when the user changed data. </summary>
		internal void RaiseParameterListChanged( string structureList , string handle ) 
		{
			// With no subscriber the change notification is dropped silently.
			if (parameterListChangedEvent != null) 
			{
				ParameterListChangedEventArgs e = 
	new ParameterListChangedEventArgs( structureList , handle);  
				parameterListChangedEvent( this, e );
			}
		}

		/// <summary>get the changed parameter.</summary>
		bool IParameterList.GetActualParams( ref string bstrStructureList , 
			ref string pbstrHandle , bool bChangedOnly)
		{
			// bChangedOnly is passed straight through; the OCX decides what is returned.
			if ( ocx == null)
				throw new InvalidActiveXStateException( "GetActualParams", ActiveXInvokeKind.MethodInvoke);

			return ocx.GetActualParams( ref bstrStructureList, ref pbstrHandle, bChangedOnly);
		}

		/// <summary>Hide the BAParameterList control.</summary>
		bool IParameterList.HideParamList( ref string bstrStructureList , 
			ref string pbstrHandle , bool bUndo)
		{
			// Unlike the other members, this one does not throw when ocx is null; it returns false
			// and still closes the view.
			bool retValue = false;
			if( ocx != null ) 
				retValue = ocx.HideParamList( ref bstrStructureList , ref pbstrHandle , bUndo);

			// The close request is raised only when visible, so hiding twice does not send a
			// second request.
			if ( this.Visible == true)
				RaiseCloseRequest();
			return retValue;
		}

		/// <summary>Show the BAParameterList control.</summary>
		bool IParameterList.ShowParamList( string szFormatDescr , 
			string szHandle , bool onlineOpt)
		{
			if ( ocx == null)
				throw new InvalidActiveXStateException( "ShowParamList", ActiveXInvokeKind.MethodInvoke);

			// The show request comes before ShowParamList, because an edit control must be visible
			// to receive focus.
			if ( this.Visible == false)
			{
				RaiseShowRequest( onlineOpt);
				// the control has to be in visible state to accept focus
			}

			// onlineOpt only steers the show request; the OCX call never receives it.
			return ocx.ShowParamList( szFormatDescr, szHandle);
		}

		/// <summary>
		/// DispId 4 and 5 are the OCX's dispatch ids for Offset and Spacing; they must match its
		/// type library.
		/// </summary>
		[System.Runtime.InteropServices.DispId(4)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short Offset 
		{
			get 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "Offset", ActiveXInvokeKind.PropertyGet);

				return ocx.Offset;
			}

			set
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "Offset", ActiveXInvokeKind.PropertySet);

				ocx.Offset = value;
			}
		} // Offset

		[System.Runtime.InteropServices.DispId(5)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual short Spacing 
		{
			get 
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "Spacing", ActiveXInvokeKind.PropertyGet);

				return ocx.Spacing;
			}

			set
			{
				if ( ocx == null)
					throw new InvalidActiveXStateException( "Spacing", ActiveXInvokeKind.PropertySet);

				ocx.Spacing = value;
			}
		} // Spacing

#endregion
	} // class ParaList
}
