/*
 * Keeps a label and its shadow in step: text goes to both child TextMeshes, color only to the main
 * one, and enabling or disabling the component shows or hides both renderers.
 */
using UnityEngine;

// Shortcuts text label
public class Label : MonoBehaviour 
{
    TextMesh _textMesh;
    TextMesh _textMeshShd;

    public string text
    {
        get { return _textMesh.text; }
        set 
        {
            _textMesh.text = value;
            _textMeshShd.text = value;
        }
    }

    public Color color
    {
        get { return _textMesh.color; }
        set { _textMesh.color = value;}
    }


    void Awake()
    {
        // The children must be named Lbl and LblShd; Awake runs before OnEnable, so both are found
        // before their renderers are touched.
        _textMesh = transform.FindChild("Lbl").GetComponent<TextMesh>();
        _textMeshShd = transform.FindChild("LblShd").GetComponent<TextMesh>();
    }

    void OnEnable()
    {
        _textMesh.renderer.enabled = true;
        _textMeshShd.renderer.enabled= true;
    }

    void OnDisable()
    {
        _textMesh.renderer.enabled = false;
        _textMeshShd.renderer.enabled = false;
    }
}
