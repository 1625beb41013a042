/*
 * Draws a bordered panel from three child sprites, plus a line from the camera's left edge to the
 * panel. Setting size rescales the border and fill and raises onSizeUpdate; setting position moves
 * the panel and, when x changes, restretches the line. The setters rely on the child transforms
 * that Start looks up.
 */
using UnityEngine;

public class InfoPanel : MonoBehaviour
{
    public Vector2 initialSize;
    public float initialDistanceFromScreen;
    public float initialHeight;
    public float borderWidth = 2;
    /// <summary>
    /// Converts world units into sprite local scale; sizes and widths are multiplied by it.
    /// </summary>
    public float scaleFactor = 25;

    public event System.Action onSizeUpdate = delegate { };

    Vector2 _size, _position;
    Transform _sprtBorder, _sprtFill, _sprtLine;
    
    public Vector2 size
    {
        get { return _size; }
        set
        {
            _size = value;
            UpdateSize();
        }
    }

    public Vector2 position
    {
        get { return _position; }
        set
        {
            _position = value;
            UpdatePosition();
        }
    }

    public void SetDistanceFromScreen(float distance)
    {
        position = new Vector2(Singleton<GameCameraModel>.inst.frustum.xMin + distance, _position.y);
    }

    void Start()
    {
        _sprtBorder = transform.FindChild("SprtBorder");
        _sprtFill = transform.FindChild("SprtFill");
        _sprtLine = transform.FindChild("SprtLine");

        _sprtLine.SetLocalScaleY(borderWidth * scaleFactor);

        SetDistanceFromScreen(initialDistanceFromScreen);
        position = new Vector2(_position.x, initialHeight);
        size = initialSize;
    }

    void OnEnable()
    {
        UpdateEnabled();
    }

    void OnDisable()
    {
        UpdateEnabled();
    }

    void UpdateEnabled()
    {
        // The null checks are needed because OnEnable can run before Start finds the children.
        if(_sprtBorder)
            _sprtBorder.GetComponent<SpriteRenderer>().enabled = enabled;

        if(_sprtFill)
            _sprtFill.GetComponent<SpriteRenderer>().enabled = enabled;

        if(_sprtLine)
            _sprtLine.GetComponent<SpriteRenderer>().enabled = enabled;
    }

    void UpdateSize()
    {
        _sprtBorder.localScale = _size * scaleFactor;
        
        _sprtFill.SetLocalX(borderWidth);

        // The border is taken off both sides, so with width 2 and factor 25 the fill is 100
        // smaller on each axis.
        float borderSize = borderWidth * 2 * scaleFactor;
        _sprtFill.localScale = new Vector3(_sprtBorder.localScale.x - borderSize, _sprtBorder.localScale.y - borderSize, 1);

        onSizeUpdate();
    }

    void UpdatePosition()
    {
        float prevX = transform.position.x;
        transform.position = _position;

        //Update line
        if (prevX != _position.x)
        {
            float xMin = Singleton<GameCameraModel>.inst.frustum.xMin;
            float lineWidth = (_position.x - xMin) * scaleFactor;
            _sprtLine.SetX(Singleton<GameCameraModel>.inst.frustum.xMin);
            _sprtLine.SetLocalScaleX(lineWidth);
        }
    }
}
