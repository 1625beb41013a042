using UnityEngine;
using System.Collections;
using System.Text.Json;
using Facebook;

public class ProfileData
{
	public string facebookId { get; set; }
	public string firstName { get; set; }
	public Texture2D profilePicture { get; set; }
	public int bestHeight { get; set; }
	public int highscore { get; set; }
	public int giftAmount { get; set; }

	// set by the caller after LoadTexture/LoadName: they are invoked a frame after Facebook answers
	public System.Action<Texture2D> onTextureLoaded;
	public System.Action<string> onNameLoaded;

	public ProfileData (string facebookId, string firstName, Texture2D profilePicture, int bestHeight, int highscore)
	{
		this.facebookId = facebookId;
		this.firstName = firstName;
		this.profilePicture = profilePicture;
		this.bestHeight = bestHeight;
		this.highscore = highscore;
	}

	public void LoadTexture ()
	{
		// a picture of its own (Gummy, Spiker) is kept
		if (profilePicture != null) return;

		FB.API("/" + facebookId + "/picture?width=128&height=128", HttpMethod.GET, OnPictureLoaded);
	}

	public void LoadName ()
	{
		FB.API("/" + facebookId + "?fields=first_name", HttpMethod.GET, OnNameLoaded);
	}

	void OnPictureLoaded (FBResult result)
	{
		if (!string.IsNullOrEmpty(result.Error) || result.Texture == null) return;

		profilePicture = result.Texture;
		Job.make(TextureLoadedCR());
	}

	void OnNameLoaded (FBResult result)
	{
		// an unknown name keeps the old one, but still reports back, so lists waiting for every name complete
		if (string.IsNullOrEmpty(result.Error))
		{
			using (JsonDocument json = JsonDocument.Parse(result.Text))
			{
				JsonElement name;
				if (json.RootElement.TryGetProperty("first_name", out name))
				{
					firstName = name.GetString();
				}
			}
		}
		Job.make(NameLoadedCR());
	}

	IEnumerator TextureLoadedCR ()
	{
		yield return null;
		if (onTextureLoaded != null)
		{
			onTextureLoaded(profilePicture);
		}
	}

	IEnumerator NameLoadedCR ()
	{
		yield return null;
		if (onNameLoaded != null)
		{
			onNameLoaded(firstName);
		}
	}
}
