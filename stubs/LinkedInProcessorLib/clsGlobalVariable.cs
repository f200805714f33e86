// Stand-in for the vendor's licence library LinkedInProcessorLib, which no package registry
// serves, and whose licence server can't be had: Activate asks for the key and refuses every one.
using System.Net.NetworkInformation;
using Microsoft.VisualBasic;

namespace LinkedInProcessorLib
{
	/// <summary>
	/// State shared by the main form and its dialogs: the licence type, the registration server's
	/// last answer and the advanced settings.
	/// </summary>
	public static class clsGlobalVariable
	{
		private static RegData licenceType = RegData.DEMO;
		private static RegData connection = RegData.CONNECTED;

		public static bool EmailAnyLoc { get; private set; }
		public static bool OutOfNetwork { get; private set; }
		public static bool DontCrawlTwice { get; private set; }
		public static int Delay { get; private set; }
		public static bool AutoSaveData { get; private set; }
		public static int AutoSaveNumRecords { get; private set; }
		public static bool SaveHistory { get; private set; }

		public static void setConnection(RegData state)
		{
			connection = state;
		}

		public static RegData GetConnection()
		{
			return connection;
		}

		/// <summary>
		/// The stored licence type: DEMO, since Activate refuses every key.
		/// </summary>
		public static RegData CheckGridVals()
		{
			return licenceType;
		}

		/// <summary>
		/// Asks for the activation key and refuses every key: the licence server can't be had, so
		/// nothing is sent and the stored licence type stays.
		/// </summary>
		public static RegData Activate()
		{
			Interaction.InputBox("Please enter your activation key:", "Activate Linkedin Lead Extractor", "");
			return licenceType;
		}

		public static int IsInternetAvailable()
		{
			return NetworkInterface.GetIsNetworkAvailable() ? 1 : 0;
		}

		public static void setConfigurations(bool emailAnyLoc, bool outOfNetwork, bool dontCrawlTwice, int delay, bool autoSaveData, int autoSaveNumRecords, bool saveHistory)
		{
			EmailAnyLoc = emailAnyLoc;
			OutOfNetwork = outOfNetwork;
			DontCrawlTwice = dontCrawlTwice;
			Delay = delay;
			AutoSaveData = autoSaveData;
			AutoSaveNumRecords = autoSaveNumRecords;
			SaveHistory = saveHistory;
		}
	}
}
