namespace TORRADOR.Readers
{
	/// <summary>
	/// A delegate type to receive the event when an error is raised by the API
	/// </summary>
	public delegate void ErrorDelegate(ErrorCode aErrorCode, string aErrorMessage);

}
