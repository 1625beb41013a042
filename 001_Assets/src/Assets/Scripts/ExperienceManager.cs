using UnityEngine;

public class ExperienceManager : Singleton<ExperienceManager>
{
	// xp needed to leave each player level 0..9 (set in the inspector)
	public int[] xpLevels;

	public int xpToNextLevel
	{
		get { return xpLevels[Singleton<SaveManager>.inst.playerLevel]; }
	}

	protected ExperienceManager ()
	{}

	public override string ToString ()
	{
		SaveManager saveManager = Singleton<SaveManager>.inst;

		if (saveManager.playerLevel >= 10)
			return "LVL " + saveManager.playerLevel + " xp = gummy";

		return "LVL " + saveManager.playerLevel + " XP " + saveManager.xp + "/" + xpToNextLevel;
	}
}
