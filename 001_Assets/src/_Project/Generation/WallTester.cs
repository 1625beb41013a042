/*
 * Test component that regenerates one wall from a fresh input every frame and offers a helper that
 * draws a button as wide as the screen and one tenth of its height.
 */
using UnityEngine;

public class WallTester : MonoBehaviour
{
    /// <summary>
    /// Needs Start to have run first, since the layout options are built there.
    /// </summary>
    public bool FullWidthBtn(string text)
    {
        return GUILayout.Button(text, new GUILayoutOption[]
                    {
                        this._loBtnWidth,
                        this._loBtnHeight
                    });
    }

    public Wall wall;

    public WallData wallData;

    private GUILayoutOption _loBtnWidth;

    private GUILayoutOption _loBtnHeight;

    // Use this for initialization
    void Start()
    {
        this._loBtnWidth = GUILayout.Width(Screen.width);
        this._loBtnHeight = GUILayout.Height(Screen.height / 10f);
    }

    // Update is called once per frame
    void Update()
    {
        WallGeneratorInput wallGeneratorInput = new WallGeneratorInput(); // test, generate a single wall

        wall.Generate(wallGeneratorInput, wallData);
    }
}
