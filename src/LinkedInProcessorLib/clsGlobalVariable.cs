using System;
using System.Configuration;
using System.Net;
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
		/// The stored licence type: DEMO until an activation succeeds.
		/// </summary>
		public static RegData CheckGridVals()
		{
			return licenceType;
		}

		/// <summary>
		/// Asks for the activation key and sends it to the registration server; only an answer of
		/// "true" activates. A refusal, an empty key or an unreachable server leaves DEMO.
		/// </summary>
		public static RegData Activate()
		{
			string key = Interaction.InputBox("Please enter your activation key:", "Activate Linkedin Lead Extractor", "").Trim();
			if (key == "")
			{
				return licenceType;
			}
			try
			{
				using (WebClient client = new WebClient())
				{
					string answer = client.DownloadString(ConfigurationManager.AppSettings["registerHost"] + "?key=" + Uri.EscapeDataString(key));
					if (answer.Trim() == "true")
					{
						licenceType = RegData.STANDARD;
					}
				}
			}
			catch (WebException)
			{
			}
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
