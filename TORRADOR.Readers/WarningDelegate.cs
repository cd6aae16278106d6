namespace TORRADOR.Readers
{
	/// <summary>
	/// Reader WARNING CODE enumeration. This enumeration is guaranteed to be ABI safe and 
	/// will be extended only by adding new values to the end of it.
	/// This is a delegate type to receive the event when a warning
	/// is raised by the API
	/// </summary>
	public enum WarningCode
	{
		///<summary> A warning occured (this should otherwise be expanded) </summary>
		UNKNOWN_WARNING_OCCURRED = 0, 	
		///<summary> The camera ARM operation has timed out. The platform should be notified to block ocnumable access. After 2 seconds, the next DISARM should then succeed so that </br>
		/// the system can resume.</summary>
		WARNING_CR5400_ARM_TIMEOUT = 1,
		//! This is the last enum in the warning code list.
		NUM_WARNING_CODES = 2
	}
	/// <summary>
	/// A delegate type to receive the event when a warning is raised by the API
	/// </summary>
	public delegate void WarningDelegate(WarningCode aWarningCode, string aWarningMessage);

}
