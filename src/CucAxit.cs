/*
 * A falling object that bursts when it comes to rest on ground and may leave something behind.
 * OnEnable resets it to the looping "bay" animation; Update, while it is not rising, tests a
 * 0.05-radius circle against GroundMask and on contact SetOnGround stops it and defers SetBreak.
 * SetBreak plays "vo" and, on an even coin flip, either places a Weapon item while fewer than 3
 * items exist or spawns a random enemy while fewer than 6 are present, then recycles itself when
 * "vo" ends.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class CucAxit : MonoBehaviour
{
    public List<GameObject> Enemies;
    public SkeletonAnimation Ani;
    public LayerMask GroundMask;
    public Rigidbody2D Rigid;
    public GameObject Weapon;

    string aniBay = "bay";
    string aniChamDat = "cham dat";
    string aniVo = "vo";

    bool _isGrounded;
    bool _isBreak;
    float _lengRaycast;

    void Awake()
    {
        _lengRaycast = 0.002f;
    }

    void OnEnable()
    {
        Ani.loop = true;
        Ani.AnimationName = aniBay;
        // Starts true, so the mid-air break in OnCollisionEnter2D can only happen after Update has
        // seen it falling with no ground under it.
        _isGrounded = true;
        _isBreak = false;
    }

    void Update()
    {
        if (_isBreak)
            return;

        // Checking only while not rising keeps it from bursting on ground it is moving away from.
        if(Rigid.velocity.y <= 0)
        {
            _isGrounded = Physics2D.OverlapCircle(transform.position, 0.05f, GroundMask);
            if (_isGrounded)
            {
                SetOnGround();
            }
        }
    }

    void SetOnGround()
    {
        _isBreak = true;
        Ani.loop = false;
        // SetBreak runs from the invoke queue rather than immediately, so the velocity reset below
        // happens first.
        Invoke("SetBreak",0f);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void SetBreak()
    {

        Ani.loop = false;
        Ani.AnimationName = aniVo;

        int value = Random.Range(0, 2);
        if (value == 0)
        {
            if (GamePlayManager.Instance.trnItem.GetComponentsInChildren<SKItemPlayer>().Length < 3)
            {
                var trn = GamePlayManager.Instance.GetTransformObject(Weapon.name, GamePlayManager.Instance.trnItem);
                // A non-null pooled transform is moved into place; otherwise a new copy is made,
                // named after the prefab and parented to trnItem.
                if (trn)
                {
                    // spawn item to pool
                    trn.position = transform.position + new Vector3(0, 0.5f);
                    trn.rotation = Quaternion.identity;
                }
                else
                {
                    // spawn item
                    trn = Instantiate(Weapon).transform;
                    trn.name = Weapon.name;
                    trn.position = transform.position + new Vector3(0, 0.5f);
                    trn.rotation = Quaternion.identity;
                    trn.SetParent(GamePlayManager.Instance.trnItem);
                }
            }
        }
        else if (value == 1)
        {
            if(GamePlayManager.Instance.trnMonster.GetComponentsInChildren<SKEnemy>().Length < 6)
            {
                SpawnEnemy();
            }
        }

        Invoke("RemoveObject", Ani.GetAnimationTime(aniVo));
    }

    // spawn enemy từ vị trí
    void SpawnEnemy()
    {
        // Picks any index from 0 to Count - 1; the list needs at least one prefab.
        GameObject prefab = Enemies[Random.Range(0, Enemies.Count)];
        string name = prefab.name;
        var trn = GamePlayManager.Instance.GetTransformObject(name, GamePlayManager.Instance.trnMonster);
        if (trn)
        {
            // spawn item to pool
            trn.position = transform.position;
            trn.rotation = Quaternion.identity;
        }
        else
        {
            // spawn item
            trn = Instantiate(prefab).transform;
            trn.name = name;
            trn.position = transform.position;
            trn.rotation = Quaternion.identity;
            trn.SetParent(GamePlayManager.Instance.trnMonster);
        }

        // Resets the pooled or new enemy through whichever SetInit it defines; no error if none
        // does.
        trn.SendMessage("SetInit", SendMessageOptions.DontRequireReceiver);
    }


    void RemoveObject()
    {
        gameObject.Recycle();
    }




    private void OnCollisionEnter2D(Collision2D other)
    {
        // A hit while not grounded shatters it in mid-air without spawning anything; touching the
        // ground itself is the landing, which Update bursts.
        if (!_isGrounded && !Physics2D.OverlapCircle(transform.position, 0.05f, GroundMask))
        {
            _isBreak = true;
            Ani.loop = false;
            Ani.AnimationName = aniVo;
            Invoke("RemoveObject", Ani.GetAnimationTime(aniVo));
        }

    }
}
