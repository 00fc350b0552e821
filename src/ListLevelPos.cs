using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The level-button positions of one map, relative to this object; MapLevelManager adds them to
/// transform.position.
/// </summary>
public class ListLevelPos : MonoBehaviour
{
    public List<Vector3> Pos;
}
