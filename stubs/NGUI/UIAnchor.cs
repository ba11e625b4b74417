// Stand-in for the NGUI kit's UIAnchor: a small working replacement, not NGUI.
// The console host has no screen edges to pin to, so it does nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
