/*
 * Sets up a placed level object by kind. Init stores the type, sends a SetInit message to the
 * object's components, then adds a behaviour component, passes the stored points, id or map id to
 * a component already on the object, or nudges its position. It also subscribes to the player
 * controller's Rotation event so the object turns with the player, and unsubscribes when disabled.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class SKObject : MonoBehaviour
{
    public List<Vector3> points;
    public TypeObjects type;

    /// <summary>
    /// Starts as this SKObject, so GetComponent calls on it search this same GameObject.
    /// </summary>
    [HideInInspector]
    internal MonoBehaviour cls;
    public LayerMask layerMask;
    public int idMap;
        
    internal void Init(TypeObjects prType , int id = 0 )
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        cls = GetComponent<SKObject>();
        type = prType;
        // Sent before the switch so any SetInit receiver runs before the type-specific setup;
        // objects without a receiver are fine.
        gameObject.SendMessage("SetInit", SendMessageOptions.DontRequireReceiver);
        if (spriteRenderer) spriteRenderer.sortingOrder = 1;
        switch (type)
        {
            // Canon, CheckPoint, CheckWin and Fireball get a new component added; the other kinds
            // expect theirs to be on the prefab already.
            case TypeObjects.Canon:
                cls = gameObject.AddComponent<Canon>();
                break;
            case TypeObjects.CheckPoint:
                cls = gameObject.AddComponent<Checkpoint>();
                break;
            case TypeObjects.CheckWin:
                cls = gameObject.AddComponent<Checkwin>();
                break;
            case TypeObjects.Fireball:
                cls = gameObject.AddComponent<Fireball>();
                cls.GetComponent<Fireball>().FireballMove(points.ToArray());
                break;
            case TypeObjects.PadMove:
                cls.GetComponent<Padmove>().StartPath(points.ToArray());
                break;
            case TypeObjects.Cuato:
                cls.GetComponent<Cuato>().StartPath(points.ToArray());
                break;
            case TypeObjects.Chuy:
                cls.GetComponent<Chuy>().FireballMove(points.ToArray());
                break;

            case TypeObjects.Rock:
                cls.GetComponent<Rock>().ChangeImage(id, idMap);
                break;
            case TypeObjects.HideItem:
                cls.GetComponent<HideItem>().Options(id);
                break;
            case TypeObjects.Egg:
                // cls.transform is this object's own transform, so Egg, Spring and Fire just shift
                // the object by fixed vertical offsets.
                cls.transform.position = transform.position + new Vector3(0,0.25f);
                break;
            case TypeObjects.Spring:
                cls.transform.position = transform.position + new Vector3(0,-0.35f);
                break;
               case TypeObjects.Fire:
                cls.transform.position = transform.position + new Vector3(0,-0.15f);
                break;
            case TypeObjects.Padmove2:
                cls.GetComponent<Padmove2>().SetPad(points.ToArray());
                break;
            case TypeObjects.Padmove3:
                cls.GetComponent<Padmove3>().SetPad(points.ToArray());
                break;
            case TypeObjects.Riu:
                cls.GetComponent<Riu>().SetPoint(points.ToArray());
                break;
            case TypeObjects.MuiKhoan:
                cls.GetComponent<MuiKhoan>().Init(idMap);
                break;
            case TypeObjects.DemBoss:
                // Needs at least two points; if the first lies right of the second, for example x
                // 5 then 2, the boss is mirrored and shifted 0.4 left, otherwise shifted 0.2 left.
                if(points[0].x > points[1].x)
                {
                    transform.localScale = new Vector3(-1,1,1);
                    transform.position += new Vector3(-0.4f, 0,0);
                }
                else
                {
                    transform.position += new Vector3(-0.2f, 0,0);
                }
                break;
            default:
                break;
        }
        // Each Init call adds a handler.
        PlayerController_Mobile.Ins.Rotation += Ins_Rotation;
    }

    private void Ins_Rotation(float prRotation)
    {
        // Rotates to an absolute z angle over half a second, not by a relative amount.
        transform.DORotate(new Vector3(0, 0, prRotation), 0.5f);
    }

    void OnDisable()
    {
        PlayerController_Mobile.Ins.Rotation -= Ins_Rotation;
        // Stops any rotation tween still running.
        transform.DOKill();
    }
}
