using System;

namespace GooglePlayGames
{
	/// <summary>
	/// Reports a progress value for an id; the callback receives one bool.
	/// </summary>
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
