/*
 * Shows a marker for the player's best height and moves a second marker through friends' best
 * heights as the camera climbs. Starting a game subscribes to game setup, which builds the friend
 * list and subscribes to camera moves; each move near the next height hands that profile to the
 * friends marker. Returning to the main menu hides both markers and unsubscribes.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeightRecordManager : MonoBehaviour {
	public HeightRecord hrPlayer;
	public HeightRecord hrFriends;
    public int interval = 15;
    public int peek = 2;

    List<ProfileData> _records;
    int _currentIndex;
	
	void Awake()
	{
        _records = new List<ProfileData>();

		EventManager.onMainMenu += OnMainMenu;
		EventManager.onStartGame += OnStartGame;
	}
		
	void OnMainMenu()
	{
		hrPlayer.gameObject.SetActive(false);
		hrFriends.gameObject.SetActive(false);
		
		EventManager.onGameSetup -= OnGameSetup;
		EventManager.onCameraMove -= OnCameraMove;
	}
	
	void OnStartGame()
	{
		hrPlayer.gameObject.SetActive(true);
		hrFriends.gameObject.SetActive(true);
		
		EventManager.onGameSetup -= OnGameSetup;
        // Removing the handler first keeps repeated starts from stacking duplicate handlers.
        EventManager.onGameSetup += OnGameSetup;
	}
	
	void OnCameraMove(Frustum2D frustum)
	{
        if (_currentIndex >= _records.Count)
        {
            EventManager.onCameraMove -= OnCameraMove;
            return;
        }

        // With peek 2, a friend at 50 is shown once the frustum top passes 48; only one friend
        // advances per move.
        if (frustum.yMax + peek > _records[_currentIndex].bestHeight)
        {
            hrFriends.Setup(_records[_currentIndex]);
            _currentIndex++;
            
            if (_currentIndex == _records.Count)
            {
                EventManager.onCameraMove -= OnCameraMove;
            }
        }
	}
	
	void OnGameSetup()
	{
        if (Singleton<SaveManager>.inst.bestHeight > 0)
        {
		    hrPlayer.Setup(Singleton<ProfileManager>.inst.playerProfile);
        }

		_records.Clear();
		List<ProfileData> recordList = Singleton<ProfileManager>.inst.GetFriendsOrderedByHeightAscending();
		recordList.Remove(Singleton<ProfileManager>.inst.playerProfile);
		if(recordList.Count > 0)
		{
            int lastHeight = 0;

			for(int i = 0; i < recordList.Count; i++)
			{
                if (recordList[i].bestHeight > lastHeight)
                {
                    _records.Add(recordList[i]);

                    // The list is ascending, so with interval 15 the heights 10, 20 and 30 keep
                    // 10, skip 20 (it must exceed 25) and keep 30.
                    lastHeight = recordList[i].bestHeight + interval;
                }
			}
			
            _currentIndex = 0;
			EventManager.onCameraMove -= OnCameraMove;
			EventManager.onCameraMove += OnCameraMove;
		}
	}
}
