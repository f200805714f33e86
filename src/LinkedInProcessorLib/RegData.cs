namespace LinkedInProcessorLib
{
	/// <summary>
	/// Licence types (DEMO, STANDARD) and the registration server's last answer (CONNECTED,
	/// NOTCONNECTED).
	/// </summary>
	public enum RegData
	{
		DEMO,
		STANDARD,
		CONNECTED,
		NOTCONNECTED
	}
}
