using UnityEngine;

/// <summary>
/// Pickup component. Init tags the pickup for its kind, and the player's trigger handler does the
/// rest when it touches one.
/// </summary>
public class SKItemPlayer : MonoBehaviour
{
    public TypeItemPlayer type;

    internal void Init(TypeItemPlayer prType)
    {
        type = prType;
        transform.localRotation = Quaternion.identity;
        switch (type)
        {
            case TypeItemPlayer.Cell:
                gameObject.tag = "CellItem";
                break;
            case TypeItemPlayer.Star:
                gameObject.tag = "Sprout";
                break;
            default:
                gameObject.tag = type.ToString();
                break;
        }
        gameObject.SendMessage("SetInit", SendMessageOptions.DontRequireReceiver);
    }
}
