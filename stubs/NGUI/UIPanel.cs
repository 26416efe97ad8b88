// Stand-in for NGUI's UIPanel: a widget container, nothing is drawn.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}
