using System.Collections.Generic;

[System.Serializable]
public class MissionGroup
{
	public List<Mission> missions;
	/// <summary>
	/// start popping missions from this level (gaiz not accounted for)
	/// </summary>
	public int startLevel;
	/// <summary>
	/// How often do we have to skip before popping the next one
	/// </summary>
	public int spreadCount;

	private int _currentIndex;
    private int _spreadBuffer;

	public MissionGroup()
	{
		_currentIndex = 0;
		_spreadBuffer = 0;
	}

    public bool hasMissions
    {
        get { return _currentIndex < missions.Count; }
    }

	public Mission PopMission(int levelReached)
	{
        if (levelReached < startLevel) return null;

        if (_spreadBuffer > 0)
		{
			_spreadBuffer--;
			return null;
		}

        Mission mission = missions[_currentIndex];
		_currentIndex++;
		_spreadBuffer += spreadCount;

		return mission;
	}
}
