using UnityEngine;

/// <summary>
/// The effect prefabs that gameplay scripts instantiate.
/// </summary>
public class EffManager : MonoBehaviour
{
    public static EffManager Ins;
    public GameObject bubbleSwim, blood, eatCoin, eatStar, breakBar, hitEne, gachvo1, breakegg;

    void Awake()
    {
        Ins = this;
    }
}
