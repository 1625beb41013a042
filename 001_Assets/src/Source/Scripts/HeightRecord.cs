/*
 * Shows one profile's name and best height as a UI marker kept level with that height on screen;
 * Setup fills the labels and picture and enables the component, and each Update then follows the
 * camera.
 */
using UnityEngine;

public class HeightRecord : MonoBehaviour {
	public UILabel lblName;
	public UILabel lblHeight;
	public UITexture uiTexture;
	public Transform tDottedLine;
	
	Camera _uiCamera;
    int _height;

	void Awake()
	{
		_uiCamera = NGUITools.FindCameraForLayer(5);
		// Update stays off until Setup supplies a height.
		enabled = false;
	}

	public void Setup(ProfileData profileData)
	{
        _height = profileData.bestHeight;
		
		lblName.text = profileData.firstName;
		lblHeight.text = _height + " m";
		enabled = true;

		if(profileData.profilePicture != null)
		{
			uiTexture.mainTexture = profileData.profilePicture;
		}
		else
		{
			uiTexture.mainTexture = Singleton<ProfileManager>.inst.gummyProfilePicture;
			profileData.LoadTexture();
			profileData.onTextureLoaded = OnTextureLoaded;
		}
	}
	
	void OnTextureLoaded(Texture2D profilePicture)
	{
		uiTexture.mainTexture = profilePicture;
	}
	
	void Update () {
		// The world height goes to screen pixels through the game camera, then into UI space
		// through the camera found in Awake.
		Vector3 screenPoint = Singleton<GameCameraModel>.inst.camera.WorldToScreenPoint(new Vector3(0, _height, 0));
		screenPoint = _uiCamera.ScreenToWorldPoint(screenPoint);
		transform.position = new Vector3(0, screenPoint.y, 0);
		tDottedLine.position = new Vector3(0, _height, 0);
	}
	
	void OnEnable()
	{
        tDottedLine.gameObject.SetActive(true);
	}
	
	void OnDisable()
	{
		tDottedLine.gameObject.SetActive(false);
	}
}
