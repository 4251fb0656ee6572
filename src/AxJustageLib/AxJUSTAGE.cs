/*
 * Wraps an ActiveX control as a plug-in. Each hidden OCX method and property first checks that the
 * typed control interface was attached, then forwards to it, and throws
 * InvalidActiveXStateException when it was not. While the plug-in is shown, it intercepts commands
 * meant for other plug-ins and data procedures from the file-handling plug-in, cancels them and
 * posts an info message through MessageHelper. Show makes the two event subscriptions and
 * RaiseCloseRequest removes them. MessageHelper builds messages from a static model reference that
 * OnConnection sets, so no message can be created before a connection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel.PlugIn;
using BelneVel.PlugIn.FileHandler;
using BelneVel.Loader;
using BelneVel.KRCModel.Commands;
using BelneVel.KRCModel.Messages;

namespace BelneVel.CommonAxWrapper.AxJustageLib
{
	/// <summary>
	/// The same CLSID string appears in this attribute and in the base constructor call, so a
	/// change to one must be made to both.
	/// </summary>
	[DesignTimeVisible(true)]
	[PlugInPlacement(DispPlacement.BottomLeft, DisplayStyle=DisplayStyleFlags.Row)]
	[ClsidAttribute("823c2043-ae57-11cf-918d-0020af3c12ce")]
	public class JUSTAGE : BelneVel.AxWrapper.AxWrapperBase		   
	{	
		/// <summary>
		/// Typed control interface, assigned in AttachInterfaces. It stays null if GetOcx or the
		/// cast throws, and then every forwarding member throws InvalidActiveXStateException.
		/// </summary>
		private PrimaryInterOp.Justage._DJustage ocx;
		/// <summary>
		/// Created in CreateSink and handed, together with ocx, to the connection point cookie that
		/// DetachSink later disconnects.
		/// </summary>
		private AxEventMulticaster eventMulticaster;

		#region Services
		/// <summary>
		/// Filled lazily by the FileHandler property once a file-handling plug-in has been found.
		/// </summary>
		private IFileHandler fileHandler;
		/// <summary>
		/// Filled lazily by the PlugInLoader property from the model's service provider.
		/// </summary>
		private IPlugInLoader plugInLoader;
		#endregion

		#region Konstruktors
		public JUSTAGE() : this(DispMode.Free, CmdBarMode.Command)
		{
		}

		public JUSTAGE(DispMode displayState, CmdBarMode commandBarMode) : base("823c2043-ae57-11cf-918d-0020af3c12ce", displayState, commandBarMode)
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
				// Thrown instead of calling through a null interface; the exception names the
				// control member and whether it was a method, getter or setter.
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
			// Procedure 50 switches DisplayMode to Justagepoints and skips the show request. Any
			// other ID from 10 to 999 first makes a hidden plug-in ask to be shown: 10 or 999
			// while hidden raise the request, while 9 or 1000 do not. The call is forwarded and
			// its result returned in every case.
			if (procID == (short) ModulProcs.EnableParameterOverride) // 50
				this.DisplayMode = DispMode.Justagepoints;
			else if (!this.Visible && procID > 9 && procID < 1000)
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
				// Read-only; there is no setter to forward.
				return ocx.DefaultWidth;
			}
		}
		#endregion

		#region AxWrapperBase Overridden Funktionen
		protected override void OnConnection()
		{
			// The static model must be set before any MessageHelper call, which otherwise
			// dereferences null; with several instances the last one connected is the one used.
			MessageHelper.krcModel = krcModel;
			base.OnConnection ();
		}

		/// <summary>
		/// timeButton.Show(parameter) wird aufgerufen,
		/// nachdem das Plugin sichtbar ist
		/// </summary>
		public override void Show(object[] parameter)
		{
			// The base Show runs first, and only then are the blocking handlers attached.
			base.Show (parameter);
			// Paired with the removal in RaiseCloseRequest; removing through a new delegate works
			// because delegates compare equal by target and method.
			krcModel.Commands.CommandCalling		+= new BelneVel.KRCModel.Commands.CommandCallingEventHandler (this.OnCommandCalling);
			// FileHandler is null when no file-handling plug-in is registered, and in that case
			// data procedures are not intercepted.
			if (FileHandler != null)
			{
				FileHandler.DoMP						+= new DoMPEventHandler (this.OnFilehandlerDoMP);
			}
		}

		/// <summary>
		/// Kommandos abfangen
		/// </summary>
		private void OnCommandCalling(object sender, CommandCallingEventArgs ea)
		{
			// Any exception during the check, such as a null Command, is swallowed, and the
			// command then falls through to being blocked.
			try
			{
				// A command passes untouched when it is addressed to this plug-in's Name, to
				// MessageView, or to HMI with any key except 5000; names compare
				// case-insensitively. For example, HMI with key 12 returns here, while HMI with
				// key 5000 is blocked.
				if (string.Compare (ea.Command.PlugInName, Name, true) == 0 ||
					string.Compare (ea.Command.PlugInName, "MessageView", true) == 0 ||
					(string.Compare(ea.Command.PlugInName, "HMI", true) == 0 && (short) ea.Command.Key != 5000)) // HMI commands pass, except key 5000
				{
					return;
				}
			}
			catch (Exception)
			{
			}
            // Marking the command handled stops it; the info message then reports that the action
            // is not allowed in this mode.
            ea.Handled = true;
			krcModel.Messages.Add (MessageHelper.CreateInfo (BofMessages.ActionNotAllowedWhileThisModeIsActive, "Action", "Justage") );
		}

		/// <summary>
		/// Prozeduren abfangen
		/// </summary>
		private void OnFilehandlerDoMP(object sender, DoMPEventArgs ea)
		{
			// Only these six data procedures are cancelled, each with the same info message; any
			// other procedure ID goes through.
			if (ea.ProcID == ModulProcs.CheckDataStatus ||	// EDP_Check
				ea.ProcID == ModulProcs.ModifyData ||		// EDP_Change
				ea.ProcID == ModulProcs.DeleteData ||		// EDP_Delete
				ea.ProcID == ModulProcs.LoadData ||			// EDP_Load
				ea.ProcID == ModulProcs.SaveData ||			// EDP_Save
				ea.ProcID == ModulProcs.CopyData)			// EDP_Copy
			{
				ea.Cancel = true;
				krcModel.Messages.Add (MessageHelper.CreateInfo (BofMessages.ActionNotAllowedWhileThisModeIsActive, "Action", "Justage") );
			}
		}

		/// <summary>
		/// Both handlers are removed before the base close request runs, so blocking ends as
		/// closing begins.
		/// </summary>
		protected override void RaiseCloseRequest()
		{
			krcModel.Commands.CommandCalling		-= new BelneVel.KRCModel.Commands.CommandCallingEventHandler (this.OnCommandCalling);
			if (FileHandler != null)
			{
				FileHandler.DoMP						-= new DoMPEventHandler (this.OnFilehandlerDoMP);
			}
			base.RaiseCloseRequest();
		}
		#endregion

		#region AxWrapperBase Resourcen

		 /// <summary>
		 /// A failure while building the sink is swallowed, and the control then has no event sink
		 /// attached.
		 /// </summary>
		 protected override void CreateSink()
		 {
			 try
			 {
				 eventMulticaster = new AxEventMulticaster(this);
				 cookie = new AxHost.ConnectionPointCookie(ocx, eventMulticaster, typeof(PrimaryInterOp.Justage._DJustageEvents));
			 }
			 catch (Exception)
			 {
			 }
		 }

		/// <summary>
		/// Disconnect errors are swallowed, including the NullReferenceException from a cookie that
		/// was never created.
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
		/// If GetOcx or the cast throws, ocx keeps its previous value, and the forwarding members
		/// guard against null.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				ocx = (PrimaryInterOp.Justage._DJustage)GetOcx();
			}
			catch(System.Exception)
			{
			}
		}
		#endregion
	
		#region services
		/// <summary>
		/// Zugriff auf FileHandler plugin
		/// </summary>
		internal IFileHandler FileHandler
		{
			get
			{
				// Looked up on first use: the primary file-handling plug-in is loaded if needed
				// and then cached.
				if (fileHandler == null)
				{
					PlugInData plugInData = PlugInLoader.GetPrimaryPlugIn (PlugInRole.FileHandling);
					if (plugInData == null)
					{
						// Nothing is cached here, so the next access searches again.
						return null;
					}
					if (plugInData.PlugIn == null)
					{
						PlugInLoader.Load (plugInData);
					}
					// A plug-in that does not implement IFileHandler gives null, which is likewise
					// not cached.
					fileHandler = plugInData.PlugIn as IFileHandler;
				}
				return fileHandler;
			}
		}

		/// <summary>
		/// Zugriff auf PlugInLoader
		/// </summary>
		private IPlugInLoader PlugInLoader
		{
			get
			{
				if (plugInLoader == null)
				{
					// The model must also implement IServiceProvider, otherwise this cast throws
					// InvalidCastException. A null service result is not cached and is requested
					// again on the next access.
					plugInLoader = (IPlugInLoader) ((IServiceProvider) krcModel).GetService (typeof (IPlugInLoader) );
				}
				return plugInLoader;
			}
		}
		#endregion
	}

	// Helper Function to create Messages
	internal sealed class MessageHelper
	{
		// the krcModel for messages
		internal static BelneVel.KRCModel.IKRCModel krcModel;

		/// <summary>
		/// Info-Dialog erzeugen
		/// </summary>
		internal static BelneVel.KRCModel.Messages.MessageData CreateInfo (Messages id, params string [] parameter) 
		{
			// Builds an info message from plug-in Justage. The enum's numeric value becomes the
			// identifier and its name the translation key in the Justage namespace: a member Foo
			// with value 7 gives 7 and "Foo", while an undefined value gives its digits as the
			// key. The message carries the caller's parameters, a fixed two-element flag array and
			// the local time.
			return krcModel.Messages.CreateMessage 	(BelneVel.KRCModel.Messages.MessageData.MessageTypes.Info, 		//messageType
				"Justage", 															   								//plugInName
				(int) id, 																							//narIdentifierParameter		
				"Justage", 																							//trnNamespaceIdentifier	
				id.ToString(), 																						//trnIldentifierParameter 			
				parameter, 																							//trnParameter
				new bool[]{true, true}, 																			//mustBeTranslated
				System.DateTime.Now);																				//timestamp
		}

		/// <summary>
		/// State-Dialog erzeugen
		/// </summary>
		internal static BelneVel.KRCModel.Messages.MessageData CreateState (Messages id, params string [] parameter) 
		{
			// Same construction as the Messages info overload, but with the State message type.
			return krcModel.Messages.CreateMessage	(BelneVel.KRCModel.Messages.MessageData.MessageTypes.State, 		//messageType
				"Justage", 															   								//plugInName
				(int) id, 																							//narIdentifierParameter		
				"Justage", 																							//trnNamespaceIdentifier	
				id.ToString(), 																						//trnIldentifierParameter 			
				parameter, 																							//trnParameter
				new bool[]{true, true}, 																			//mustBeTranslated
				System.DateTime.Now);																				//timestamp
		}

		/// <summary>
		/// Quitt-Dialog erzeugen
		/// </summary>
		internal static BelneVel.KRCModel.Messages.MessageData CreateQuitt (Messages id, params string [] parameter)
		{
			// Same construction again, with the Quitt message type.
			return krcModel.Messages.CreateMessage	(BelneVel.KRCModel.Messages.MessageData.MessageTypes.Quitt, 		//messageType
				"Justage", 															   								//plugInName
				(int) id, 																							//narIdentifierParameter		
				"Justage", 																							//trnNamespaceIdentifier	
				id.ToString(), 																						//trnIldentifierParameter 			
				parameter, 																							//trnParameter
				new bool[]{true, true}, 																			//mustBeTranslated
				System.DateTime.Now);																				//timestamp
		}

		/// <summary>
		/// Info-Dialog erzeugen
		/// </summary>
		internal static BelneVel.KRCModel.Messages.MessageData CreateInfo (BofMessages id, params string [] parameter) 
		{
			// Overload for BofMessages: the message still comes from Justage, but the translation
			// key belongs to the BOF namespace.
			return krcModel.Messages.CreateMessage 	(BelneVel.KRCModel.Messages.MessageData.MessageTypes.Info, 		//messageType
				"Justage", 															   								//plugInName
				(int) id, 																							//narIdentifierParameter		
				"BOF", 																								//trnNamespaceIdentifier	
				id.ToString(), 																						//trnIldentifierParameter 			
				parameter, 																							//trnParameter
				new bool[]{true, true}, 																			//mustBeTranslated
				System.DateTime.Now);																				//timestamp
		}
	}
}
