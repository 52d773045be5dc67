// Stand-in for the launch monitor (a device) as its security service shows it to the game: its
// serial number, firmware, shot counter and member data. The device's own side (Connect,
// SetMemberData) is played by the example.
using System;

namespace Security
{
	public class MMSData
	{
		public string MemberFirstName = string.Empty;
		public string MemberLastName = string.Empty;
	}

	public class SecurityWrapperService
	{
		public static SecurityWrapperService Instance { get; private set; } = new SecurityWrapperService();

		public event Action OnConnected;
		public event Action OnMMSUpdated;

		public bool IsConnected { get; private set; }
		public string ESN { get; private set; }
		public string FWVersion { get; private set; }
		public int TotalShotsTaken { get; private set; }
		public MMSData MMSData { get; private set; } = new MMSData();
		public bool IsLefty { get; private set; }

		/// <summary>A new device, not connected, for a new run of the host.</summary>
		public static void Reset()
		{
			Instance = new SecurityWrapperService();
		}

		public void SetHandedness(bool isLefty)
		{
			IsLefty = isLefty;
			Console.WriteLine("device handedness: " + (isLefty ? "Left" : "Right"));
		}

		public void Connect(string esn, string firmware, int totalShots)
		{
			IsConnected = true;
			ESN = esn;
			FWVersion = firmware;
			TotalShotsTaken = totalShots;
			if (OnConnected != null) { OnConnected(); }
		}

		public void SetMemberData(string first, string last)
		{
			MMSData = new MMSData { MemberFirstName = first, MemberLastName = last };
			if (OnMMSUpdated != null) { OnMMSUpdated(); }
		}
	}
}
