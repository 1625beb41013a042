/*
 * Fills one leaderboard row from a HighscoreData with the picture, rank, first name, and either
 * best height in metres or points. It highlights the row whose Facebook id matches the player's.
 */
using UnityEngine;

public class HighscoreEntry : MonoBehaviour
{
    public UITexture uiTexture;
    public UILabel lblPosition;
    public UILabel lblName;
    public UILabel lblScore;
    public UI2DSprite playerBorder;

    UI2DSprite _sprtBg;

    public HighscoreEntry()
    {

    }

    void Awake()
    {
        _sprtBg = GetComponent<UI2DSprite>();
        playerBorder.enabled = false;
    }

    public void Setup(HighscoreData highscoreData)
    {

        if (highscoreData.profileData.profilePicture != null)
        {
            uiTexture.mainTexture = highscoreData.profileData.profilePicture;
        }
        else
        {
            // With no picture yet, the placeholder is shown and loading starts, and
            // OnTextureLoaded swaps the picture in when the profile reports it. Assigning with =
            // replaces any earlier callback set on that profile.
            uiTexture.mainTexture = Singleton<ProfileManager>.inst.gummyProfilePicture;
            highscoreData.profileData.LoadTexture();
            highscoreData.profileData.onTextureLoaded = OnTextureLoaded;
        }


        bool isPlayer = highscoreData.profileData.facebookId.Equals(Singleton<ProfileManager>.inst.playerProfile.facebookId);
        _sprtBg.color = isPlayer ? Singleton<HighscoreManager>.inst.clrBgHighlight : Singleton<HighscoreManager>.inst.clrBgRegular;
        playerBorder.enabled = isPlayer;

        lblName.text = highscoreData.profileData.firstName;
        lblPosition.text = highscoreData.position.ToString();
        // isHeight picks the format: a bestHeight of 120 shows "120 m", and a highscore of 4500
        // shows "4500".
        if (highscoreData.isHeight)
        {
            lblScore.text = highscoreData.profileData.bestHeight + " m";
        }
        else
        {
            lblScore.text = highscoreData.profileData.highscore.ToString();
        }
    }

    void OnTextureLoaded(Texture2D profilePicture)
    {
        uiTexture.mainTexture = profilePicture;
    }

}
