namespace BelneVel.CommonAxWrapper.AxUserModeLib
{
	using BelneVel.AxWrapper;
	using PrimaryInterOp.UserMode;

	/// <summary>
	/// Event sink wrapper class, designed to translate COM events to events in C#.
	/// </summary>
	public class AxEventMulticaster : AxEventMulticasterBase, _DUserModeEvents
	{
		/// <summary>
		/// The parent must be a USERMODE, since NewUserMode casts it back to that type.
		/// </summary>
		public AxEventMulticaster( USERMODE parent ) : base( parent ) {}

		/// <summary>
		/// Called by COM through _DUserModeEvents; the signature must match the event interface.
		/// </summary>
		public virtual void NewUserMode(System.Int16 nUserMode) 
		{
			try 
			{
				( ( USERMODE ) parent ).OnNewUserMode( nUserMode);
			}
			catch ( System.Exception ex) 
			{
				// Exceptions are caught so they never return into the COM caller; they are only
				// reported when error tracing is on.
				if ( TraceSwitches.General.TraceError)
					System.Diagnostics.Trace.Fail( "OnNewUserMode Failed in " + parent.Name, ex.Message);
			}
		}
	}
}
