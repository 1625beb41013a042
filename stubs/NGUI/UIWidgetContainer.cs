// Stand-in for NGUI's UIWidgetContainer: the empty base class of NGUI's interactive scripts (buttons).
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
