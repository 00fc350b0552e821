/*
 * Drives a crawling enemy that sticks to a floor or ceiling and walks along surfaces, turning
 * round walls and edges. SetInit must run on each spawn: it resets the pose and starts two
 * coroutines. SetInit2 waits half a second, then probes above and below to pick the gravity
 * direction, facing and first direction; CheckDie watches the horizontal bounds. The first
 * collision then sets isInit and starts motion, and FixedUpdate moves only while isMove and isInit
 * are set and isDie is clear. Move and ChangeArrow share deltaMove, arrow, the localScale signs
 * and the z rotation, which together encode which surface it is on.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

// ReSharper disable once CheckNamespace
public class Booger : MonoBehaviour
{
    /// <summary>
    /// Sibling SKEnemy that supplies the Spine animation and the attack types that can kill this
    /// enemy.
    /// </summary>
    internal SKEnemy cls;
    public bool isMove, isInit, isDie;
    private float maxX, maxY, minX, minY;
    /// <summary>
    /// Layers that count as solid for the zero-length probes in SetInit2.
    /// </summary>
    private int idLayerMask;
    private Rigidbody2D rigid2d;
    private CircleCollider2D collider2d;
    /// <summary>
    /// Contact sensor ahead; while its vacham is true, Move treats the way as blocked by a wall.
    /// </summary>
    public SkEnemyCheck checkUp;
    public bool isInitRight;
    /// <summary>
    /// When checkDie loses contact, Move kills the enemy; when checkDown loses contact, the surface
    /// has ended below and it must turn.
    /// </summary>
    public SKEnemyCheck2 checkDie, checkDown;
    private ArrowMove arrow;
    /// <summary>
    /// World-space unit direction of travel; Move scales it to 0.5 units per second.
    /// </summary>
    public Vector3 deltaMove;
    internal Vector3 posInit;
    /// <summary>
    /// Signs of localScale; with the rounded z angle they select the case in ChangeArrow.
    /// </summary>
    private float flipX = 1, flipY = 1;

    private enum ArrowMove
    {
        Left,
        Right,
        Up,
        Down
    }

    private void Awake()
    {
        idLayerMask = LayerMask.GetMask("Default", "Ground", "Rock");
        cls = GetComponent<SKEnemy>();
        cls.skAni.loop = true;
        cls.skAni.AnimationName = "di chuyen";
        isMove = false;
        isInit = false;
        isDie = false;
        rigid2d = GetComponent<Rigidbody2D>();
        collider2d = GetComponent<CircleCollider2D>();
    }

    /// <summary>
    /// Turns the stored arrow into a unit vector and enables moving. OnCollisionEnter2D calls it
    /// with the current arrow, so whatever SetInit2 or ChangeArrow last chose becomes the travel
    /// direction.
    /// </summary>
    private void GetDeltaMove(ArrowMove prArrow)
    {
        arrow = prArrow;
        switch (arrow)
        {
            case ArrowMove.Left:
                deltaMove = Vector3.left;
                break;
            case ArrowMove.Right:
                deltaMove = Vector3.right;
                break;
            case ArrowMove.Up:
                deltaMove = Vector3.up;
                break;
            case ArrowMove.Down:
                deltaMove = Vector3.down;
                break;
        }
        isMove = true;
    }

    /// <summary>
    /// Resets rotation, flags, layer and physics to the spawn state and reactivates the object;
    /// isInit is left as it was.
    /// </summary>
    internal void SetInit()
    {
        transform.localRotation = Quaternion.identity;
        isMove = false;
        isDie = false;
        cls.skAni.skeleton.a = 1;
        cls.skAni.loop = true;
        checkDie.vacham = true;
        gameObject.layer = LayerMask.NameToLayer("Enemy");
        // Stays kinematic until SetInit2 decides which way gravity should pull, so it doesn't fall
        // during the half-second wait.
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<CircleCollider2D>().isTrigger = false;
        gameObject.SetActive(true);
        cls.skAni.AnimationName = "di chuyen";
        // OnDisable stops both coroutines, so a reused object restarts them only through this
        // call.
        StartCoroutine(SetInit2());
        StartCoroutine(CheckDie());
    }

    private IEnumerator SetInit2()
    {
        yield return new WaitForSeconds(.5f);
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        // A zero-length raycast only asks whether a collider on idLayerMask covers the point .64
        // above the centre.
        RaycastHit2D rayhit = Physics2D.Raycast(transform.position + Vector3.up * .64f, Vector2.zero, 0, idLayerMask);
        if (rayhit) // bam tren tran
        {
            // Something is overhead: both axes are flipped so it hangs upside down, gravity is
            // reversed so it presses against the ceiling, and it starts moving right.
            flipX = flipY = -1;
            deltaMove = Vector3.right;
            transform.localScale = new Vector3(flipX, flipY, 1);
            arrow = ArrowMove.Right;
            body.gravityScale = -1;
            body.isKinematic = false;
            yield break;
        }

        // The floor probe mirrors the ceiling one; with nothing above or below, the body stays
        // kinematic and no gravity is set.
        rayhit = Physics2D.Raycast(transform.position + Vector3.down * .64f, Vector2.zero, 0, idLayerMask);
        if (!rayhit) yield break;

        body.gravityScale = 1;
        body.isKinematic = false;
        // On the floor a scale x of -1 faces right and 1 faces left; isInitRight chooses between
        // them.
        if (isInitRight)
        {
            arrow = ArrowMove.Right;
            flipX = -1;
            flipY = 1;
        }
        else
        {
            arrow = ArrowMove.Left;
            flipX = flipY = 1;
        }
        transform.localScale = new Vector3(flipX, flipY, 1);
    }

    /// <summary>
    /// Every contact re-freezes the body on the surface it landed on and restarts motion along the
    /// current arrow; the first one also sets isInit, which FixedUpdate needs.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (!isInit)
            isInit = true;
        GetComponent<Rigidbody2D>().isKinematic = true;
        GetComponent<CircleCollider2D>().isTrigger = false;
        GetDeltaMove(arrow);
    }

    private void FixedUpdate()
    {
        if (!isMove || !isInit || isDie) return;
        Move();
    }

    /// <summary>
    /// Checks run in order: losing the death sensor wins over turning, and turning wins over
    /// moving.
    /// </summary>
    private void Move()
    {
        if (!checkDie.vacham)
        {
            Die();
            return;
        }

        // Motion stops until ChangeArrow sets a new direction and sets isMove again.
        if (!checkDown.vacham || checkUp.vacham)
        {
            isMove = false;
            ChangeArrow();
        }
        else
        {
            transform.Translate(deltaMove * Time.deltaTime * .5f, Space.World);
        }
    }

    private void OnHit(TypeAttack type)
    {
        if (cls.typesAttack.Contains(type))
            Die();
    }

    /// <summary>
    /// Moves it to the EnemyDie layer, reports one enemy to SKGameManager.TotalEnemy, plays the
    /// death animation once and makes the body dynamic so it drops; isDie stops FixedUpdate.
    /// </summary>
    private void Die()
    {
        ManagerSound.Instance.PlaySound(ManagerSound.Instance.Enedie);
        gameObject.layer = LayerMask.NameToLayer("EnemyDie");
        SKGameManager.TotalEnemy(1);
        isDie = true;
        cls.skAni.loop = false;
        cls.skAni.AnimationName = "chet";
        rigid2d.isKinematic = false;
        collider2d.isTrigger = false;
        StartCoroutine(EffDie());
    }

    /// <summary>
    /// Waits 5 x 0.3 s = 1.5 s, then runs five 0.1 s cycles and deactivates, 2 s in all. Each cycle
    /// adds 0.2 to skeleton.a if it is below 1, then subtracts 0.4: starting from 1 it goes 0.6,
    /// 0.4, 0.2, 0.0, -0.2.
    /// </summary>
    private IEnumerator EffDie()
    {
        for (var i = 0; i < 10; i++)
        {
            if (i < 5)
            {
                yield return new WaitForSeconds(.3f);
            }
            else
            {
                if (cls.skAni.skeleton.a < 1)
                    cls.skAni.skeleton.a += 0.2f;
                yield return new WaitForSeconds(.05f);
                cls.skAni.skeleton.a -= 0.4f;
                yield return new WaitForSeconds(.05f);
            }
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Kills the enemy once x reaches 0 or comes within 0.32 of GamePlayManager's maxX; with maxX
    /// 50, that is any x of 49.68 or more.
    /// </summary>
    private IEnumerator CheckDie()
    {
        yield return new WaitUntil(() =>
            transform.position.x <= 0 || transform.position.x >= GamePlayManager.Instance.maxX - .32f);
        Die();
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Reads the pose as the scale signs plus the z angle rounded to whole degrees. eulerAngles
    /// reports 0 to 360, so an angle written as -90 reads back as 270, which is why the cases test
    /// 270. Each case sets the new direction, angle and scale and nudges the body by offset times
    /// 0.24 so it wraps round the corner. A pose with no matching case keeps its direction and gets
    /// no nudge.
    /// </summary>
    private void ChangeArrow()
    {
        if (checkUp.vacham) // gap tuong phia truoc
        {
            print("ahihi");
            int angle = Mathf.RoundToInt(transform.localRotation.eulerAngles.z);
            Vector3 offset = Vector3.zero;
            flipX = transform.localScale.x;
            flipY = transform.localScale.y;
            // Example: walking right on the floor, with scale (-1, 1) at 0 degrees, and meeting a
            // wall: it turns to 90 degrees, moves up and shifts by (0.24, 0.24).
            if (flipX == -1 && flipY == 1 && angle == 0)
            {
                flipY = 1;
                flipX = -1;
                offset = new Vector3(1, 1);
                angle = 90;
                deltaMove = Vector3.up;
            }
            else if (flipX == 1 && flipY == 1 && angle == 0)
            {
                flipY = 1;
                flipX = 1;
                offset = new Vector3(-1, 1);
                angle = -90;
                deltaMove = Vector3.up;
            }
            else if (flipX == 1 && flipY == 1 && angle == 270)
            {
                print("FUCK");
                offset = new Vector3(1, 1);
                flipY = -1;
                flipX = -1;
                angle = 0;
                deltaMove = Vector3.right;
            }
            else if (flipX == -1 && flipY == -1 && angle == 0)
            {
                flipY = 1;
                flipX = 1;
                offset = new Vector3(1, -1);
                angle = 90;
                deltaMove = Vector3.down;
            }
            else if (flipX == 1 && flipY == 1 && angle == 90)
            {
                flipY = 1;
                flipX = 1;
                offset = new Vector3(-1, -1);
                angle = 0;
                deltaMove = Vector3.left;
            }
            else if (flipX == -1 && flipY == 1 && angle == 270)
            {
                flipY = 1;
                flipX = -1;
                offset = new Vector3(1, -1);
                angle = 0;
                deltaMove = Vector3.right;
            }
            // Re-deriving arrow keeps the next collision's GetDeltaMove on the new direction.
            arrow = deltaMove.x != 0 ? (deltaMove.x < 0 ? ArrowMove.Left : ArrowMove.Right) : (deltaMove.y > 0 ? ArrowMove.Up : ArrowMove.Down);
            transform.localRotation = Quaternion.Euler(0, 0, angle);
            transform.position += offset * .24f;
            transform.localScale = new Vector3(flipX, flipY, 1);
            isMove = true;
            // A wall ahead is handled first; the edge check runs only when nothing blocks the
            // front.
            return;
        }

        if (!checkDown.vacham) // het duong phia duoi
        {
            int angle = Mathf.RoundToInt(transform.localRotation.eulerAngles.z);
            Vector3 offset = Vector3.zero;
            flipX = transform.localScale.x;
            flipY = transform.localScale.y;
            // Example: walking left on the floor, with scale (1, 1) at 0 degrees, and no ground
            // ahead: it turns to 90 degrees, heads down and shifts by (-0.24, -0.24).
            if (flipX == 1 && flipY == 1 && angle == 0)
            {
                flipY = 1;
                flipX = 1;
                offset = new Vector3(-1, -1);
                angle = 90;
                deltaMove = Vector3.down;
            }
            else if (flipX == 1 && flipY == 1 && angle == 90)
            {
                offset = new Vector3(1, -1);
                flipY = -1;
                flipX = -1;
                angle = 0;
                deltaMove = Vector3.right;
            }
            else if (flipX == -1 && flipY == 1 && angle == 90)
            {
                flipY = 1;
                flipX = -1;
                offset = new Vector3(1, 1);
                angle = 0;
                deltaMove = Vector3.right;
            }
            else if (flipX == -1 && flipY == 1 && angle == 0)
            {
                flipY = 1;
                flipX = -1;
                offset = new Vector3(1, -1);
                angle = -90;
                deltaMove = Vector3.down;
            }
            else if (flipX == -1 && flipY == -1 && angle == 0)
            {
                flipY = -1;
                flipX = -1;
                offset = new Vector3(1, 1);
                angle = 90;
                deltaMove = Vector3.up;
            }
            else if (flipX == -1 && flipY == -1 && angle == 90 || flipX == 1 && flipY == 1 && angle == 270)
            {
                flipY = 1;
                flipX = 1;
                offset = new Vector3(-1, 1);
                angle = 0;
                deltaMove = Vector3.left;
            }
            arrow = deltaMove.x != 0 ? (deltaMove.x < 0 ? ArrowMove.Left : ArrowMove.Right) : (deltaMove.y > 0 ? ArrowMove.Up : ArrowMove.Down);
            transform.localRotation = Quaternion.Euler(0, 0, angle);
            transform.position += offset * .24f;
            transform.localScale = new Vector3(flipX, flipY, 1);
            isMove = true;
        }
    }
}
