/*
 * Maps a combo count to banner text: 1, 2, and 3-or-more each differ, and lower values give empty.
 */
using UnityEngine;

public class TextManager : Singleton<TextManager> {


	#region singleton
	protected TextManager () {}
	#endregion

	public string GetJumpName(int jumpCombo)
	{
		if(jumpCombo == 1)
			return "Big Jump!";
		if(jumpCombo == 2)
			return "Giant Leap!";
		if(jumpCombo >= 3)
			return "MEGA JUMP!";
		return string.Empty;
	}
}
