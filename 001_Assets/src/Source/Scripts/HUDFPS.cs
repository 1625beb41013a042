using System.Collections;
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public Rect drawRect = new Rect(10,10,75,50);
    public float frequency = 0.5F;
    public int nbDecimal = 1;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private Color color = Color.white; // The color of the GUI, depending of the FPS ( Y <= 10, R < 30, W >= 30 )
    private string sFPS = string.Empty; // The fps formatted into a string.


    void Start()
    {
        StartCoroutine(FPS());
    }

    void Update()
    {
        // Sums per-frame rates scaled by timeScale. The coroutine divides the sum by the frame
        // count to get the interval average.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
    }

    IEnumerator FPS()
    {
        // The first reading waits one interval so that frames have accumulated.
        yield return new WaitForSeconds(frequency);

        while (true)
        {
            // Update the FPS
            float fps = accum / frames;
            sFPS = fps.ToString("f" + Mathf.Clamp(nbDecimal, 0, 10));

            //Update the color
            color = (fps >= 30) ? Color.white : ((fps > 10) ? Color.red : Color.yellow);

            accum = 0.0F;
            frames = 0;

            yield return new WaitForSeconds(frequency);
        }
    }

    void OnGUI()
    {
        //Display the FPS
        GUI.color = Color.black;
		// Draws a black copy one pixel down and right as a shadow behind the coloured label.
		GUI.Label(new Rect(drawRect.x + 1, drawRect.y + 1, drawRect.width, drawRect.height), sFPS);
        GUI.color = color;
		GUI.Label(drawRect, sFPS);
    }
}
