/*
 * Drives the look and rewards of one collectible pickup. Setting pickupType picks the sprite,
 * scale and blink state; for a friend it also loads a profile picture, or falls back to a
 * one-gummy pickup when no friend is available. PickupCollected fires the reward event that
 * matches the current type. AnimateCollected flashes the sprite and moves the object onto the UI
 * camera. It then tweens the object toward the top-right of the screen and raises
 * onCollectComplete when the tween ends. Awake caches the renderers that UpdatePickupType uses, so
 * it must run before pickupType is first assigned.
 */
using System;
using System.Collections;
using UnityEngine;
using Prime31;

public enum PickupType
{
	GummyOne,
	GummyTwo,
	GummyFive,
	XpA,
	XpB,
	XpC,
	Friend,
}

public class PickupModel : MonoBehaviour {

	/// <summary>
	/// Starting with an empty delegate lets the event be invoked with no subscribers without a null
	/// check.
	/// </summary>
	public event Action	onCollectComplete = delegate {};

	public Sprite sprtGummyOne;
	public Sprite sprtGummyTwo;
	public Sprite sprtGummyFive;
	public Sprite sprtXpA;
	public Sprite sprtXpB;
	public Sprite sprtXpC;
	public Sprite sprtFriendFront;

	[HideInInspector] public Collider2D			trigger;
	[HideInInspector] public Recyclable			recyclable;
	[HideInInspector] public PickupMove			pickupMove;
	[HideInInspector] public RecycleBelowFrustum recycleBelowFrustum;
	[HideInInspector] public PickupBlink		pickupBlink;

	[HideInInspector] public RecursiveSpriteColor recursiveSpriteColor;
	[HideInInspector] public SpriteRenderer		pickupSprite;
	[HideInInspector] public Renderer			friendRenderer;

	[HideInInspector] public ProfileData	profileData;

	PickupType	_pickupType;
	/// <summary>
	/// The setter re-runs UpdatePickupType on every assignment, even when the value is unchanged.
	/// </summary>
	public PickupType pickupType
	{
		get
		{
			return _pickupType;
		}
		set
		{
			_pickupType = value;
			UpdatePickupType();
		}
	}

	void Awake()
	{
		trigger = GetComponent<Collider2D>();
		recyclable = GetComponent<Recyclable>();
		pickupMove = GetComponent<PickupMove>();
		recycleBelowFrustum = GetComponent<RecycleBelowFrustum>();

		recursiveSpriteColor = GetComponent<RecursiveSpriteColor>();
		pickupSprite = transform.FindChild("SprtPickup").GetComponent<SpriteRenderer>();
		pickupBlink = GetComponent<PickupBlink>();
		friendRenderer = transform.FindChild("FriendRenderer").GetComponent<Renderer>();
		// Each instance gets its own copy of the material, so setting mainTexture through
		// sharedMaterial changes only this pickup's friend picture.
		friendRenderer.sharedMaterial = new Material(friendRenderer.sharedMaterial);
	}

	// Collected
	public void PickupCollected()
	{
		// Gummy types award 1, 2 or 5 jelly, and XP types award 1, 2 or 5 XP. Friend passes the
		// profileData chosen in UpdatePickupType.
		switch (pickupType)
		{
			case PickupType.GummyOne:
				EventManager.FireJellyPickup(1, transform.position);
				break;
			case PickupType.GummyTwo:
				EventManager.FireJellyPickup(2, transform.position);
				break;
			case PickupType.GummyFive:
				EventManager.FireJellyPickup(5, transform.position);
				break;
			case PickupType.XpA:
				EventManager.FireXpPickup(1, transform.position);
				break;
			case PickupType.XpB:
				EventManager.FireXpPickup(2, transform.position);
				break;
			case PickupType.XpC:
				EventManager.FireXpPickup(5, transform.position);
				break;
			case PickupType.Friend:
				EventManager.FireFriendPickup(transform.position, profileData);
				break;
		}
	}

	static float	easeDuration = 0.75f;
	public void AnimateCollected()
	{
		StartCoroutine("AnimateCollectedCR");
	}

	public void SetLayerUI()
	{
		gameObject.SetLayerRecursively(8);
	}
	public void SetLayerDefault()
	{
		gameObject.SetLayerRecursively((int)CollisionLayer.Default);
	}

	public void SetHighlighted(bool isHighlighted)
	{
		// Swapping to the solid-colour material is what produces the white flash in
		// AnimateCollectedCR.
		pickupSprite.sharedMaterial = isHighlighted ? MaterialManager.inst.spritesSolidColor : MaterialManager.inst.spritesDefault;
	}

	IEnumerator AnimateCollectedCR()
	{
		// The timeline runs 0.12 s of flash, a 0.04 s pause, then the 0.75 s move, for about 0.91
		// s before onCollectComplete fires.
		SetHighlighted(true);
		yield return new WaitForSeconds(0.12f);
		SetHighlighted(false);

		yield return new WaitForSeconds(0.04f);
		Go.to(recursiveSpriteColor, 0.15f, new GoTweenConfig().floatProp("alpha", 0.65f).setEaseType(GoEaseType.ExpoIn));

		SetLayerUI();
		// The object is converted from game-camera world space to screen space, then into
		// UI-camera world space, so it stays at the same spot on screen after the layer change.
		Vector3 screenpt = GameCameraModel.inst.camera.WorldToScreenPoint(transform.position);
		transform.position = UICamera2D.inst.camera.ScreenToWorldPoint(screenpt);
		// Viewport (0.9, 0.95) is near the top-right corner of the UI camera's view.
		Vector3 target = UICamera2D.inst.camera.ViewportToWorldPoint(new Vector2(0.9f, 0.95f));

		GoTween twn = transform.positionTo(easeDuration, target);
		twn.easeType = GoEaseType.BackIn;
		// Only this completion handler raises onCollectComplete.
		twn.setOnCompleteHandler(OnCollectTweenComplete);
	}

	void UpdatePickupType()
	{
		// The friend renderer is hidden first, and only the Friend branch turns it back on.
		friendRenderer.gameObject.SetActive(false);

		switch (pickupType)
		{
			case PickupType.GummyOne:
				pickupSprite.sprite = sprtGummyOne;
				pickupSprite.transform.localScale = Vector3.one;
				break;
			case PickupType.GummyTwo:
				pickupSprite.sprite = sprtGummyTwo;
				pickupSprite.transform.localScale = Vector3.one * 1.2f;
				break;
			case PickupType.GummyFive:
				pickupSprite.sprite = sprtGummyFive;
				pickupSprite.transform.localScale = Vector3.one * 1.5f;
				break;
			case PickupType.XpA:
				pickupSprite.sprite = sprtXpA;
				pickupSprite.transform.localScale = Vector3.one * 1.5f;
				break;
			case PickupType.XpB:
				pickupSprite.sprite = sprtXpB;
				pickupSprite.transform.localScale = Vector3.one * 1.75f;
				break;
			case PickupType.XpC:
				pickupSprite.sprite = sprtXpC;
				pickupSprite.transform.localScale = Vector3.one * 2f;
				break;
			case PickupType.Friend:
				profileData = ProfileManager.inst.GetFriendForPickup();
				if (profileData == null)
				{
					// Assigning the property re-enters UpdatePickupType, which applies the
					// one-gummy visuals and blink. The outer call then runs its blink switch again
					// for GummyOne.
					pickupType = PickupType.GummyOne;
				}
				else
				{
					pickupSprite.sprite = sprtFriendFront;
					pickupSprite.transform.localScale = Vector3.one * 1.5f;
					friendRenderer.transform.localScale = Vector3.one * 1.5f;
					friendRenderer.gameObject.SetActive(true);
					LoadProfileImage();
				}
				break;
		}

		// Only gummy pickups blink, while XP and friend pickups have their eye hidden and the
		// blink disabled.
		switch (pickupType)
		{
			case PickupType.GummyOne:
			case PickupType.GummyTwo:
			case PickupType.GummyFive:
				pickupBlink.enabled = true;
				break;
			default:
				pickupBlink.HideEye();
				pickupBlink.enabled = false;
				break;
		}
	}

	void OnCollectTweenComplete(AbstractGoTween tween)
	{
		onCollectComplete();
	}

	void LoadProfileImage()
	{
		// if we have the profile picture we are good to go as well.
		if (profileData.profilePicture != null)
		{
			friendRenderer.sharedMaterial.mainTexture = profileData.profilePicture;
		}
		else
		{
			// set the default gummy and go fetch the Facebook image
			friendRenderer.sharedMaterial.mainTexture = ProfileManager.inst.gummyProfilePicture;
			// The gummy placeholder stays visible until OnTextureLoaded swaps in the fetched
			// picture.
			profileData.LoadTexture();
			profileData.onTextureLoaded = OnTextureLoaded;
		}
	}

	void OnTextureLoaded(Texture2D profilePicture)
	{
		friendRenderer.sharedMaterial.mainTexture = profilePicture;
	}

}
