/*
 * Boss that alternates between a guarded phase and a vulnerable phase until its hit points run
 * out. After DelayAttack seconds, SetTrangThaiBeo starts the cycle: while NoDam is true the boss
 * slams twice and lobs acid, then swaps to the second skeleton, and SetTrangThaiGay leaves it open
 * to damage for five seconds before the guarded phase restarts. Separately, a leftward raycast
 * each frame triggers a slam that shoves the player away. Weapon-tagged triggers feed GetDam,
 * which lowers hit points, starts alternating traps below half health and ends the level at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;

public class ThachRauCauLongHai : MonoBehaviour
{
    public GameObject CucAxitPrefab;
    public TrapCheck Trap1;
    public TrapCheck Trap2;
    public float TrapLiveTime;
    public bool NoDam;
    public bool IsAttacking;
    public bool IsDamping;
    public SkeletonDataAsset SpineAsset1;
    public SkeletonDataAsset SpineAsset2;
    public SkeletonAnimation Ani;
    public SkeletonAnimation CloudAni;
    public GameObject FireObject;
    public GameObject Cloud;
    public LayerMask PlayerMask;
    private Coroutine _spawnEnemies;
    private int _currentHP;
    private RaycastHit2D _hit;
    private Coroutine _coroutineBeo;
    private Coroutine _coroutineGay;
    public bool isLeftTrap;
    public bool isAutoTrap;
    public int Hp = 10;
    public int DelayAttack = 5;
    private string skinDefault = "default";
    private string skinBinhThuong = "binh thuong";
    private string skinSml = "sml";
    private string aniNghi = "nghi";
    private string aniDap = "dap";
    private string aniBiDanh = "bi danh";
    private string aniChet1 = "chet 1";
    private string aniChet2 = "chet 2";
    private string aniTrieuHoi = "trieu hoi";
    private string aniMua = "mua";
    private string aniTanMay = "tan may";
    private string aniTaoMay = "tao may";
    public float RaycastLength = 3f;
    private float _attackForce = 10f;
    private string _weaponTag = "Weapon";

    void OnEnable()
    {
        IsDamping = false;
        PhunLua();
        Cloud.SetActive(true);
        // Starts at Hp, which GetDam also uses as the maximum for its half-health test.
        _currentHP = Hp;
        Ani.skeletonDataAsset = SpineAsset1;
        Ani.loop = true;
        Ani.AnimationName = aniNghi;
        Ani.Initialize(true);
        Ani.enabled = false;
        Ani.skeleton.SetSkin(skinBinhThuong);
        CloudAni.loop = true;
        CloudAni.AnimationName = aniMua;
        NoDam = true;
        isAutoTrap = false;
        isLeftTrap = true;
        // The cycle begins only after this delay; until then NoDam is true, so hits cost no hit
        // points.
        Invoke("SetAttackState", DelayAttack);
        Ani.enabled = true;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            GetDam();
        }
        CheckPlayer();
    }

    void CheckPlayer()
    {
        // Runs every frame, so a player standing within RaycastLength to the left is slammed again
        // each time an attack clip ends.
        _hit = Physics2D.Raycast(transform.position, Vector2.left, RaycastLength, PlayerMask);

        Debug.DrawLine(transform.position, transform.position + Vector3.left * RaycastLength);
        if (_hit.collider != null)
        {
            BossAttack();
        }
    }

    public void SetAttackState()
    {
        _coroutineBeo = StartCoroutine(SetTrangThaiBeo());
    }

    public IEnumerator SetTrangThaiBeo()
    {
        NoDam = true;
        yield return new WaitForSeconds(3);
        IsAttacking = true;
        RunTanCongAnimation();
        SpawnCucAxit();
        yield return new WaitForSeconds(1f);
        IsAttacking = true;
        RunTanCongAnimation();
        SpawnCucAxit();
        yield return new WaitForSeconds(3);
        CloudAni.loop = false;
        CloudAni.AnimationName = aniTanMay;
        PhunLua();
        Ani.skeletonDataAsset = SpineAsset2;
        Ani.Initialize(true);
        Ani.skeleton.SetSkin(skinDefault);
        Ani.AnimationName = aniNghi;
        _coroutineGay = StartCoroutine(SetTrangThaiGay());
    }

    public void RunTanCongAnimation()
    {
        Ani.loop = false;
        Ani.AnimationName = aniDap;
        // IsAttacking stays true until EndTanCong runs after the clip's full length, so BossAttack
        // cannot stack slams.
        Invoke("EndTanCong", Helper.GetAnimationTime(Ani, aniDap));
    }

    public IEnumerator SetTrangThaiGay()
    {
        NoDam = false;
        PhunLua();
        yield return new WaitForSeconds(5);
        CloudAni.loop = false;
        CloudAni.AnimationName = aniTaoMay;
        Ani.skeletonDataAsset = SpineAsset1;
        Ani.Initialize(true);
        Ani.skeleton.SetSkin(skinBinhThuong);
        Ani.AnimationName = aniNghi;
        // Restarts the guarded phase, so the two phases loop endlessly. The short wait lets the
        // cloud's creation clip start before the rain loop replaces it.
        _coroutineBeo = StartCoroutine(SetTrangThaiBeo());
        yield return new WaitForSeconds(.01f);
        CloudAni.loop = true;
        CloudAni.AnimationName = aniMua;
    }

    public void PhunLua()
    {
        Trap1.ActiveTrap();
        Trap2.ActiveTrap();
    }

    public void AutoPhuLua()
    {
        // Alternates sides, starting with Trap1 because OnEnable sets isLeftTrap to true.
        if (isLeftTrap)
        {
            isLeftTrap = false;
            Trap1.ActiveTrap();
        }
        else
        {
            isLeftTrap = true;
            Trap2.ActiveTrap();
        }
    }

    public IEnumerator SinhQuaiCon()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
        }
    }

    [ContextMenu("GetDam")]
    public void GetDam()
    {
        // IsDamping is set on every surviving hit and cleared in EndBiDanh, so hits during the
        // hurt clip are ignored.
        if (IsDamping)
            return;
        // The guarded phase costs no hit points, but the hurt reaction still plays.
        if (!NoDam) _currentHP--;
        // Float ratio: with Hp 10 the test first passes at 4 hit points, since 5/10 is not below
        // 0.5.
        if ((float)_currentHP / Hp < .5f)
        {
            if (NoDam) Ani.Skeleton.SetSkin(skinSml);
            else Ani.Skeleton.SetSkin(skinDefault);
            // isAutoTrap keeps the five-second trap cycle from being started more than once.
            if (!isAutoTrap)
            {
                isAutoTrap = true;
                InvokeRepeating("AutoPhuLua", 0f, 5f);
            }
        }
        if (_currentHP <= 0)
        {
            // Stops the phase cycle so it cannot swap out the death animation.
            StopAllCoroutines();
            IsDamping = true;
            Debug.Log("Win");
            Ani.skeletonDataAsset = SpineAsset2;
            Ani.Initialize(true);
            Ani.skeleton.SetSkin(skinDefault);
            Ani.loop = false;
            Ani.AnimationName = aniChet1;
            PlayerController_Mobile.Ins.isWin = true;
            // Win runs two seconds later, which leaves time for the death clip.
            Invoke("Win", 2f);
        }
        else
        {
            Ani.loop = false;
            Ani.AnimationName = aniBiDanh;
            CancelInvoke("EndBiDanh");
            Invoke("EndBiDanh", Helper.GetAnimationTime(Ani, aniBiDanh));
            IsDamping = true;
        }
    }

    void Win()
    {
        CancelInvoke();
        gameObject.SetActive(false);
        PlayerController_Mobile.Ins.sprouts = 3;
        PlayerController_Mobile.Ins.isDisableControl = true;
        SKGamePlayUI.Ins.SetComplete();
    }

    void EndBiDanh()
    {
        IsDamping = false;
        Ani.loop = true;
        Ani.AnimationName = aniNghi;
    }

    void EndTanCong()
    {
        Ani.loop = true;
        Ani.AnimationName = aniNghi;
        IsAttacking = false;
    }

    void OnDisable()
    {
        CancelInvoke("AutoPhuLua");
        StopAllCoroutines();
    }

    [ContextMenu("Boss Attack")]
    public void BossAttack()
    {
        if (IsAttacking) return;
        IsAttacking = true;
        RunTanCongAnimation();

        var _rig = PlayerController_Mobile.Ins.GetComponent<Rigidbody2D>();
        // Sets the player's horizontal speed to push them left while keeping their vertical speed.
        _rig.velocity = new Vector2(-_attackForce, _rig.velocity.y);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only weapon-tagged colliders hurt the boss, and only while it still has hit points.
        if (_currentHP > 0 && other.tag == _weaponTag)
        {
            GetDam();
        }
    }

    void SpawnCucAxit()
    {
        var cucAxit = CucAxitPrefab.Spawn();
        cucAxit.transform.position = transform.position + Vector3.left;
        // Acid flies left at 4 to 5 units per second and upward at 1 to 5.
        cucAxit.GetComponent<Rigidbody2D>().velocity = new Vector2(-UnityEngine.Random.Range(4f, 5f), UnityEngine.Random.Range(1f, 5f));
    }
}
