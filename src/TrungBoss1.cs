/*
 * Egg thrown by a boss: on the first Update after each enable, it flies from its current position
 * to Pos along an arc, then hatches. Hatching hides the egg and, on a coin flip, either drops a
 * weapon pickup or spawns one of two enemies, reusing a pooled object when GamePlayManager returns
 * one. Every hatch also leaves a break effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TrungBoss1 : MonoBehaviour
{
    public float SpeedBubblet;
    public Vector2 Pos;
    public float TimeMove;
    public float Attack;
    bool _isMove;
    bool _isAttack;
    Vector3 vDich;
    public GameObject Weapon;
    public List<SKEnemy> enemy;
    /// <summary>
    /// Resetting _isMove lets a reused egg fly again when it is reactivated.
    /// </summary>
    public virtual void OnEnable()
    {
        _isMove = false;
        vDich = new Vector3();

    }
    void Update()
    {
        if (!_isMove)
        {
            _isMove = true;
            vDich = Pos;
            TrungBay(transform.position, vDich, new Vector3(0, 1.5f, 0), TimeMove);

        }

    }
    void Destroy()
    {
        Destroy(gameObject);
    }
    public void TrungBay(Vector3 startPosition, Vector3 endPosition, Vector3 bending, float timeToTravel)
    {
        StartCoroutine(MoveToPositionCurve(startPosition, endPosition, bending, timeToTravel));
    }

    IEnumerator MoveToPositionCurve(Vector3 startPosition, Vector3 endPosition, Vector3 bending, float timeToTravel)
    {
        float timeStamp = Time.time;
        WaitForEndOfFrame delay = new WaitForEndOfFrame();
        while (Time.time < (timeStamp + timeToTravel))
        {
            // Progress t runs from 0 to 1 over timeToTravel, and the Lerp heads for the Pos field.
            // The sine offset is zero at both ends and peaks at t = 0.5, so with TimeMove 2 the
            // egg sits 1.5 units above the straight line after 1 second.
            Vector3 currentPos = Vector3.Lerp(startPosition, Pos, (Time.time - timeStamp) / timeToTravel);
            currentPos.x += bending.x * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel)
                                                 * Mathf.PI);
            currentPos.y += bending.y * Mathf.Sin(Mathf.Clamp01((Time.time - timeStamp) / timeToTravel)
                                                 * Mathf.PI);
            transform.position = currentPos;
            yield return delay;
        }
        // The loop stops once the time is up, so the position set on the last frame can fall
        // slightly short of Pos.
        TrungAtk();
    }
    void TrungAtk()
    {
        gameObject.SetActive(false);
        _isAttack = true;
        int rd = UnityEngine.Random.Range(0, 2);
        if (rd == 0)
        {
            // A weapon is dropped only while the player has fewer than 4; otherwise this branch
            // spawns nothing.
            if (PlayerController_Mobile.Ins.weaPons < 4)
            {
                Transform item = GamePlayManager.Instance.GetTransformObject(Weapon.name, GamePlayManager.Instance.trnItem);
                if (item)
                {
                    item.position = transform.position;
                    item.rotation = Quaternion.identity;
                }
                else
                {
                    item = Instantiate(Weapon).transform;
                    item.name = Weapon.name;
                    item.position = transform.position;
                    item.rotation = Quaternion.identity;
                    item.SetParent(GamePlayManager.Instance.trnItem);
                }
            }
        }
        else if (GamePlayManager.Instance.trnMonster.GetComponentsInChildren<SKEnemy>().Length < 6)
        {
            // Integer Range excludes the upper bound, so rd1 is 0 or 1, and the enemy list needs
            // two entries.
            int rd1 = UnityEngine.Random.Range(0, 2);
            string name = enemy[rd1].name;
            Transform ene = GamePlayManager.Instance.GetTransformObject(name, GamePlayManager.Instance.trnMonster);
            if (ene)
            {
                ene.position = transform.position;
                ene.rotation = Quaternion.identity;
            }
            else
            {
                ene = Instantiate(enemy[rd1]).transform;
                ene.name = name;
                ene.position = transform.position;
                ene.rotation = Quaternion.identity;
                ene.SetParent(GamePlayManager.Instance.trnMonster);
            }
            // SetInit is sent to both reused and new enemies, so both are initialised the same
            // way.
            ene.SendMessage("SetInit", SendMessageOptions.DontRequireReceiver);
        }
        GameObject explosion = Instantiate(EffManager.Ins.breakegg, transform.position, transform.rotation);
        explosion.transform.SetParent(GamePlayManager.Instance.trnDestroy);
    }


    public virtual void OnTriggerEnter2D(Collider2D other)
    {
    }
}
