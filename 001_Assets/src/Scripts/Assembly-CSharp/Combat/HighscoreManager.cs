/*
 * Loads one page of the global leaderboard. When connected, it asks ParseManager for six ordered
 * users, turns each reply record into a ProfileData, and hands the batch to ProfileManager to
 * load. When offline, ProfileManager shows its offline list instead.
 */
using UnityEngine;
using System.Collections.Generic;
using Parse;

public class HighscoreManager : Singleton<HighscoreManager> {
    public Color clrBgRegular;
    public Color clrBgHighlight;

    List<ParseUser> _users;

    protected HighscoreManager()
    {

    }

    void Awake()
    {
        _users = new List<ParseUser>();
    }

    public void LoadGlobal(int startIndex, bool byHeight)
    {
        if(Singleton<ConnectionManager>.inst.isConnected)
        {
            // Removing the handler before adding it keeps exactly one subscription however often
            // this is called. The handler also unsubscribes itself when a reply arrives.
            ParseManager.onOrderedUsersFetched -= OnOrderedUsersFetched;
            ParseManager.onOrderedUsersFetched += OnOrderedUsersFetched;
            
            // A negative startIndex asks for the page around the player's own position instead of
            // a fixed offset.
            if (startIndex < 0)
            {
                Singleton<ParseManager>.inst.FetchGlobalUsersAtPlayerPos(6, byHeight);
            }
            else
            {
                Singleton<ParseManager>.inst.FetchOrderedUsers(startIndex, 6, byHeight);
            }
        }
        else
        {
            Singleton<ProfileManager>.inst.ShowOfflineGlobal(byHeight);
        }


    }

    void OnOrderedUsersFetched(int startIndex, int totalUsers, List<ParseUser> users, bool byHeight)
    {
        ParseManager.onOrderedUsersFetched -= OnOrderedUsersFetched;
        _users = users;

        Singleton<ProfileManager>.inst.ClearGlobalProfiles();
        for (int i = 0; i < _users.Count; i++)
        {
            string fbId = _users[i].Get<string>("facebookId");
            ProfileData profileData = Singleton<ProfileManager>.inst.GetProfileData(fbId);
            // An unknown id gets a new profile with an empty name and no picture. Both new and
            // known profiles then take their scores from the server record.
            if (profileData == null)
            {
                profileData = new ProfileData(fbId, string.Empty, null, 0, 0);
            }

            profileData.bestHeight = _users[i].Get<int>("bestHeight");
            profileData.highscore = _users[i].Get<int>("highscore");

            Singleton<ProfileManager>.inst.AddGlobalProfileToLoad(profileData);
        }
        Singleton<ProfileManager>.inst.LoadProfiles(startIndex, totalUsers, byHeight);
    }



}
