// Stand-in for the licence server client (outside code that can't be had here). It always
// refuses: not activated, no organisation, no expiry, no trial, and every activation attempt fails.
using System;

namespace LanviTia.TenDukeClients.DesktopCommon.Enum
{
	/// <summary>
	/// Activation state of the licence.
	/// </summary>
	public enum ActivationState
	{
		Unknown,
		NotActivated,
		Licensed,
		Trial
	}
}

namespace LanviTia.TenDukeClients.Services.Interfaces
{
	using LanviTia.TenDukeClients.DesktopCommon.Enum;

	/// <summary>
	/// Client of the licence server.
	/// </summary>
	public interface ILicensingService
	{
		ActivationState ActivationState { get; }
		DateTime? BaseFeatureExpirationDate { get; }
		string OrganizationName { get; }
		int TrialPeriodDaysRemaining { get; }

		/// <summary>
		/// Asks the licence server to activate this installation with a licence key.
		/// </summary>
		/// <returns>True when the server activated it.</returns>
		bool Activate(string licenseKey);
	}
}

namespace LanviTia.TenDukeClients.Services
{
	using LanviTia.TenDukeClients.DesktopCommon.Enum;
	using LanviTia.TenDukeClients.Services.Interfaces;

	/// <summary>
	/// Licence service stand-in: no licence server is reachable, so it refuses everything.
	/// </summary>
	public class LicensingService : ILicensingService
	{
		public ActivationState ActivationState { get { return ActivationState.NotActivated; } }
		public DateTime? BaseFeatureExpirationDate { get { return null; } }
		public string OrganizationName { get { return null; } }
		public int TrialPeriodDaysRemaining { get { return 0; } }

		public bool Activate(string licenseKey)
		{
			return false;
		}
	}
}
