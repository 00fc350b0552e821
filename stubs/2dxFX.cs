// Stand-in for 2DxFX's clipping shader component (_2dxFX_Clipping). Nothing is drawn: it only holds its clip value.
using UnityEngine;

public class _2dxFX_Clipping : MonoBehaviour
{
    public float _ClipDown;
}
