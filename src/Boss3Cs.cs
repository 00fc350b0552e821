/*
 * Runs the third boss fight: health, attack loops, hit reactions and death. Enabling the object
 * hides both clones, refills blood and starts Combo1, which cycles idle, snowball summon, idle and
 * clone summon while blood stays above half. The hit that brings blood to exactly half swaps in
 * the "sml" skin and replaces that loop with the shorter Combo2. Hits arrive through a Weapon
 * trigger or the G key, which share the same logic, and a leftward ray refreshed each frame
 * decides whether idle and summon moves turn into a direct strike. A hit at 0 blood stops every
 * coroutine and pending Invoke, plays the death animation and reports the win after 2 s.
 */
using Spine.Unity;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class Boss3Cs : MonoBehaviour
{
    public SkeletonAnimation Boss3Ani;
    string skinBinhThuong = "binh thuong";
    string skinSml = "sml";
    string aniNghi = "nghi";
    string aniDap = "dap ca";
    string aniBiDanh = "bi danh";
    string aniChet = "chet";
    string aniTrieuHoi = "trieu hoi";
    string aniPhanthan = "phan than";
    string aniDouble = "phan than & trieu hoi";
    bool havePlayer = false;
    private RaycastHit2D _hit;
    public LayerMask PlayerMask;
    public float RaycastLength = 5f;
    private float _attackForce = 10f;
    /// <summary>
    /// Clone spawn points: Boss3Clone1 reads entries 0 and 1, Boss3Clone2 entries 2 and 3.
    /// </summary>
    public List<Vector3> lstPosPT;
    /// <summary>
    /// Targets for the two snowballs, read at indexes 0 and 1, so the list needs at least two
    /// entries.
    /// </summary>
    public List<Vector3> lstPosSNB;
    public GameObject clone1;
    public GameObject clone2;
    public GameObject snowball;
    public int blood;
    public int bloodDefault;
    /// <summary>
    /// Handle of the newest Combo1 run; each run starts its successor and stores it here, so a hit
    /// at half health can stop the live one.
    /// </summary>
    Coroutine combo1;
    Coroutine effBidanh;
    private void OnEnable()
    {
        clone1.SetActive(false);
        clone2.SetActive(false);
        blood = bloodDefault;
        StopAllCoroutines();
        StartCoroutine(StartGame());
    }
    IEnumerator StartGame()
    {
        yield return new WaitUntil(() => Boss3Ani);
        // Initialize(true) rebuilds the skeleton so the normal skin applies again, even if an
        // earlier run left the half-health skin.
        Boss3Ani.initialSkinName = skinBinhThuong;
        Boss3Ani.Initialize(true);
        combo1 = StartCoroutine(Combo1());
    }
    void Update()
    {
        // CheckPlayer reads this stored hit, so strikes depend on where the player was in the
        // latest frame.
        _hit = Physics2D.Raycast(transform.position + new Vector3(0, 0.5f), Vector2.left, RaycastLength, PlayerMask);
        Debug.DrawLine(transform.position + new Vector3(0, 0.5f), transform.position + new Vector3(0, 0.5f) + Vector3.left * RaycastLength, Color.red);
        // Pressing G applies a hit exactly as a Weapon trigger does in OnTriggerEnter2D.
        if (Input.GetKeyDown(KeyCode.G))
        {
            if (blood > 0)
            {
                blood--;
                // Integer division: with bloodDefault 10 the switch fires on the hit that takes
                // blood from 6 to 5, and because blood only falls it fires at most once per
                // enable.
                if (blood == bloodDefault / 2)
                {
                    Boss3Ani.initialSkinName = skinSml;
                    Boss3Ani.Initialize(true);
                    // The running Combo1 is stopped here; it also checks blood at the start of
                    // each cycle and ends once blood is at or below half.
                    StopCoroutine(combo1);
                    StartCoroutine(Combo2());
                }

                // A hit during the hit animation does not restart it, but the red flash below
                // always restarts.
                if (Boss3Ani.AnimationName != aniBiDanh)
                {
                    Bidanh();
                }
                if (effBidanh != null) StopCoroutine(effBidanh);
                effBidanh = StartCoroutine(EffBidanh());
            }
            else if (blood == 0)
            {
                // Reached only on a hit at 0 blood, so bloodDefault 10 needs 11 hits; blood then
                // drops below 0, so later hits do nothing. Player control is turned off and the
                // pending moves are cancelled before the death animation.
                blood--;
                PlayerController_Mobile.Ins.controllerActive = false;
                StopAllCoroutines();
                CancelInvoke();
                Die();                
                Invoke("Win", 2f);
            }
            
        }
        
    }
    /// <summary>
    /// One cycle takes 3 + 0.467 + 3 + 1.133 = 7.6 s; the waits after Trieuhoi and Phanthan match
    /// the delays those moves use for their own CheckPlayer and CloneBoss calls.
    /// </summary>
    IEnumerator Combo1()
    {
        if (blood > bloodDefault / 2)
        {
            Idle();
            yield return new WaitForSeconds(3f);
            Trieuhoi();
            yield return new WaitForSeconds(0.467f);
            Idle();
            yield return new WaitForSeconds(3f);
            Phanthan();
            yield return new WaitForSeconds(1.133f);
            // Starts a fresh Combo1 rather than looping, so the blood check runs once per cycle
            // and the handle stays current.
            combo1 = StartCoroutine(Combo1());
        }
        else
        {
            StopCoroutine(Combo1());
        }
    }
    /// <summary>
    /// Each 4.133 s cycle is a 3 s idle followed by the combined move; it has no handle and ends
    /// only through StopAllCoroutines.
    /// </summary>
    IEnumerator Combo2()
    {
        Idle();
        yield return new WaitForSeconds(3f);
        PhanthanAndTrieuhoi();
        yield return new WaitForSeconds(1.133f);
        StartCoroutine(Combo2());
    }
    /// <summary>
    /// Turns the current move into a strike only if the latest ray found the player.
    /// </summary>
    void CheckPlayer()
    {
        if(_hit.collider != null)
        {
            BossAttack();
        }
    }
    public void BossAttack()
    {
        Attack();
        if(PlayerController_Mobile.Ins != null)
        {
            PlayerController_Mobile.Ins.BossHit(this.gameObject);
        }
        
    }
    /// <summary>
    /// Returns to idle after 0.233 s; that Idle also checks for the player and may strike.
    /// </summary>
    void Bidanh()
    {
        Boss3Ani.AnimationName = string.Empty;
        Boss3Ani.loop = false;
        Boss3Ani.AnimationName = aniBiDanh;
        Invoke("Idle", 0.233f);
    }
    /// <summary>
    /// CheckPlayer here can replace the looping idle with the strike animation straight away if the
    /// player is in range.
    /// </summary>
    void Idle()
    {
        Boss3Ani.AnimationName = string.Empty;
        Boss3Ani.loop = true;
        Boss3Ani.AnimationName = aniNghi;
        CheckPlayer();
    }
    void Phanthan()
    {
        Boss3Ani.AnimationName = string.Empty;
        Boss3Ani.loop = false;
        Boss3Ani.AnimationName = aniPhanthan;
        Invoke("CheckPlayer", 1.133f);
        Invoke("CloneBoss", 1.133f);
    }
    /// <summary>
    /// SetActive(true) on a clone that is already active does not fire its OnEnable, so a clone
    /// still fading out is not restarted.
    /// </summary>
    void CloneBoss()
    {
        clone1.SetActive(true);
        clone2.SetActive(true);
    }
    void Trieuhoi()
    {
        Boss3Ani.AnimationName = string.Empty;
        Boss3Ani.loop = false;
        Boss3Ani.AnimationName = aniTrieuHoi;
        SnowBall();
        Invoke("CheckPlayer", 0.467f);
    }
    void PhanthanAndTrieuhoi()
    {
        Boss3Ani.AnimationName = string.Empty;
        Boss3Ani.loop = false;
        Boss3Ani.AnimationName = aniDouble;
        // Clones appear at 1.133 s, but this player check fires at 1.833 s, when Combo2 has
        // already restarted and is 0.7 s into its next idle.
        Invoke("CheckPlayer", 1.833f);
        Invoke("CloneBoss", 1.133f);
        SnowBall();
    }
    void Attack()
    {
        Boss3Ani.AnimationName = string.Empty;
        Boss3Ani.loop = false;
        Boss3Ani.AnimationName = aniDap;
    }
    void Die()
    {
        Boss3Ani.AnimationName = string.Empty;
        Boss3Ani.loop = false;
        Boss3Ani.AnimationName = aniChet;
    }
    void SnowBall()
    {
        // Places two snowballs at the boss, reusing a pooled one found by the prefab's name under
        // trnDestroy, or else creating one.
        for (int i = 0; i < 2; i++)
        {
            Transform child = GamePlayManager.Instance.GetTransformObject(snowball.name, GamePlayManager.Instance.trnDestroy);
            if (child)
            {
                child.position = transform.position;
                child.rotation = Quaternion.identity;
            }
            else
            {
                child = Instantiate(snowball).transform;
                // Naming the copy after the prefab lets the pool lookup find it next time.
                child.name = snowball.name;
                child.position = transform.position;
                child.rotation = Quaternion.identity;
                child.SetParent(GamePlayManager.Instance.trnDestroy);
            }
            child.GetComponent<SnowBallCs>().Pos = lstPosSNB[i];
        }
    }
    /// <summary>
    /// Weapon hits follow the same path as the G key: damage, half-health switch, hit animation and
    /// flash, or death on a hit at 0 blood.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Weapon")
        {
            if (blood > 0)
            {
                blood--;
                if (blood == bloodDefault / 2)
                {
                    Boss3Ani.initialSkinName = skinSml;
                    Boss3Ani.Initialize(true);
                    StopCoroutine(combo1);
                    StartCoroutine(Combo2());
                }

                if (Boss3Ani.AnimationName != aniBiDanh)
                {
                    Bidanh();
                }
                if (effBidanh != null) StopCoroutine(effBidanh);
                effBidanh = StartCoroutine(EffBidanh());
            }
            else if (blood == 0)
            {
                blood--;
                PlayerController_Mobile.Ins.controllerActive = false;
                StopAllCoroutines();
                CancelInvoke();
                Die();                
                Invoke("Win", 2f);
            }
        }
    }
    void Win()
    {
        SKGamePlayUI.Ins.SetComplete();
    }
    /// <summary>
    /// Ten 0.05 s steps, red on even i and white on odd, so the 0.5 s flash ends on white.
    /// </summary>
    IEnumerator EffBidanh()
    {
        for (int i = 0; i < 10; i++)
        {
            if (i % 2 == 0)
            {
                Boss3Ani.skeleton.SetColor(Color.red);
            }
            else
            {
                Boss3Ani.skeleton.SetColor(Color.white);
            }
            yield return new WaitForSeconds(0.05f);
        }
    }
}
