// Stand-in for the vendor's licence library LinkedInProcessorLib, which no package registry
// serves: the licence types and the registration server's last answer.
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
