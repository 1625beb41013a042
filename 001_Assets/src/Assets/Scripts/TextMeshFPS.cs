using UnityEngine;
using Random = UnityEngine.Random;


public class TextMeshFPS : MonoBehaviour {
	public float frequency = 0.5f;  //How often the fps should be updated
	public int nbDecimal = 1; //Number of decimal after the fps "point"

	//Privates
	private float _lastTime; // Last time the fps was updated
	private float _accum; //FPS accumulated since last time
	private int _frames; //number of frames since last time
	private float _timer;

	private TextMesh _textMesh;
	private TextMesh _textMeshShd;

	void Awake()
	{
		_textMesh = transform.FindChild("Label").GetComponent<TextMesh>();
		_textMeshShd = transform.FindChild("LabelShadow").GetComponent<TextMesh>();
		_textMeshShd.transform.SetY(_textMesh.transform.position.y + 0.01f);
	}

	/// <summary>
	/// First, Set the variables
	/// </summary>
	void Start () {
		_lastTime = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// Then, update the fps accordingly
	/// </summary>
	void Update () {
		float timeNow = Time.realtimeSinceStartup;
		float frameTime = timeNow - _lastTime;
		_lastTime = Time.realtimeSinceStartup;

		// Averages per-frame rates rather than counting frames over time. Frames of 0.01 s and
		// 0.03 s give (100 + 33.3) / 2 ≈ 66.7, not 50.
		_accum += 1 / frameTime;
		_timer += frameTime;
		_frames++;

		if(_timer > frequency)
		{
			UpdateFps();
			_accum = 0;
			_frames = 0;
			// Keeping the leftover time stops the update period from drifting.
			_timer -= frequency;
		}
	}

	/// <summary>
	/// Update the fps only if relevant
	/// </summary>
	void UpdateFps()
	{
		float fpsAvg = _accum / _frames;
		// Decimals are clamped to 0..10, so nbDecimal 1 gives text like "59.8".
		string strFPS = fpsAvg.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));
		_textMesh.text = strFPS;
		_textMeshShd.text = strFPS;
		
        _textMesh.color = fpsAvg >= 30 ? Color.white : fpsAvg > 10 ? Color.red : Color.yellow;
	}
}
