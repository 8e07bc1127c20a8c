namespace GooglePlayGames.BasicApi
{
	/// <summary>
	/// Values equal Android Gravity constants and can be ORed: TOP | CENTER_HORIZONTAL = 0x31 = 49.
	/// </summary>
	public enum Gravity
	{
		TOP = 48, /* 0x30 */
		BOTTOM = 80, /* 0x50 */
		LEFT = 3, /* 0x3 */
		RIGHT = 5, /* 0x5 */
		CENTER_HORIZONTAL = 1, /* 0x1 */
	}
}
