using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Handlers get the invitation and the shouldAutoAccept flag exactly as passed.
	/// </summary>
	public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
