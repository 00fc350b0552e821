/*
 * Drives a 2D platformer character from keyboard keys and on-screen CnControls input. Each Update
 * reads overlap-circle probes for ground, wall and auto zones, then chooses gravity, jumps, shots,
 * a Spine animation and a horizontal velocity that is eased toward the input target. Trigger and
 * collision callbacks set the public flags (touchingWall, inSlope, isSwimming, injUred and the
 * power-up flags) that Update reads on later frames, and timed Invoke calls clear those flags
 * again. OnEnable and HoiSinh both reset health, ammo, pickups and skin from saved prefs and push
 * the values to SKGamePlayUI, while RunCheckDie watches for a fall below the map.
 */
using System.Collections;
using System.Linq;
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using UnityEngine;
using CnControls;
using Spine.Unity;

public class PlayerController_Mobile : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it points at whichever instance woke last.
	/// </summary>
	public static PlayerController_Mobile Ins;
	public bool controllerActive;
	[Range(0, 50f)] public float moveSpeed;
	/// <summary>
	/// Target horizontal speed worked out each Update; the body's x velocity is lerped toward it
	/// unless a knockback is running.
	/// </summary>
	private float moveVelocity;
	[Range(0, 50f)] public float jumpHeight = 20f;
	/// <summary>
	/// Used as AddForce amounts in WallJump rather than velocities, which is why the range reaches
	/// 5000.
	/// </summary>
	[Range(0, 5000f)] public float wallJumpX = 20f;
	[Range(0, 5000f)] public float wallJumpY = 20f;
	[Range(0, 20f)] public float knockback = 9f;
	/// <summary>
	/// Seeds knockbackCounter, which Update drains at 5 per second, so the default 0.5 gives about
	/// 0.1 s of forced knockback velocity.
	/// </summary>
	[Range(0, 5f)] public float knockbackLength = .5f;
	[Range(0, 20f)] public float swimup = 9f;
	/// <summary>
	/// Seeds swimupCounter, which drains at 5 per second like the knockback counter, so 0.5 pushes
	/// a swim stroke for about 0.1 s.
	/// </summary>
	[Range(0, 5f)] public float swimupLength = .5f;
	public Transform groundCheck;
	public Transform wallCheck;
	public Transform autoCheck;
	/// <summary>
	/// All three ground radii are probed around groundCheck, each against its own layer mask.
	/// </summary>
	[Range(0, 1f)] public float groundCheckRadius;
	[Range(0, 1f)] public float ground2CheckRadius;
	[Range(0, 1f)] public float autoCheckRadius;
	public LayerMask whatIsGround;
	public LayerMask whatIsGround2;
	public LayerMask whatIsAuto;
	public bool isGrounded;
	public bool isGrounded2;
	public bool doubleJumped;
	public bool isWall;
	[Range(0, 1f)] public float WallCheckRadius;
	public LayerMask whatIsWall;
	public bool facingRight = true;
	public bool isDisableControl;
	public Spine.Unity.SkeletonAnimation Ske;
	public bool touchingWall;
	public Transform weapon0FirePoint;
	public GameObject wp0FireBall;
	/// <summary>
	/// Shots per second: after a shot, timeToFire is set 1/fireRate seconds ahead, so 4 allows one
	/// shot every 0.25 s.
	/// </summary>
	[Range(0f, 50f)] public float fireRate;
	private float timeToFire = 0f;
	/// <summary>
	/// Holds the running ShootCounter so a new shot can stop it and restart the 0.2 s fire window
	/// instead of stacking two.
	/// </summary>
	private Coroutine shootCounter;
	public bool weapon0Shooting;
	public bool canShot;

	public float knockbackCounter;
	public bool knockFromRight;
	public bool knockFromUp;
	public float swimupCounter;
	public bool inSlope;
	public bool walking;
	public bool falling;
	/// <summary>
	/// Constraints captured in Awake; UnfreezeConstraints restores them after a slope freeze.
	/// </summary>
	private RigidbodyConstraints2D originalRigidboyContraints;
	private Rigidbody2D rigd;
	public bool callAnimation = false;
	public bool fire = false;
	public bool imMortal;
	public bool injUred;
	public bool fapFap;
	public bool magNet;
	/// <summary>
	/// Health shown by SetHealthyBar: reset to 3, lowered by hits and raised by CellItem only while
	/// below 3.
	/// </summary>
	public int cells;
	/// <summary>
	/// Loaded from the "Star" pref on enable; the Sprout pickup raises it only while it is below 3.
	/// </summary>
	public int sprouts;
	public int weaPons;
	public int coin;
	/// <summary>
	/// Set by a Checkpoint trigger; HoiSinh respawns here, and Update pins the player here while
	/// isLive is false.
	/// </summary>
	public Vector2 checkPoint;
	public bool isLive;
	public bool autoRun;
	public bool bapBenh;
	public bool hited;
	public bool notWalk;
	public GameObject playerGraphics;
	public ChasedCs chased;
	public float timeFapfap;
	public float timeImmortal;
	/// <summary>
	/// Last position that showed forward progress in autoRun mode; Update compares the current x
	/// with it to decide whether the chaser is active.
	/// </summary>
	public Vector3 oldpos;
	public Vector3 posInit;
	public bool isWin;
	public bool isLose;
	public bool isCheck;
	public bool isSwimming;
	public GameObject waterObj;
	public ParticleSystem JumpParticles;
	public ParticleSystem bubbleIdle;
	public GameObject NoDieEff;
	public GameObject MagnetEff;
	/// <summary>
	/// arrowMap, dx, dy, valuex and valuey are written only by Xoay; valuex and valuey feed the new
	/// gravity vector.
	/// </summary>
	private int arrowMap;
	private int dx;
	private int dy;
	private int valuex;
	private int valuey;
	private bool isRotation;

	public delegate void RotationMap(float prRotation);

	/// <summary>
	/// Raised by Xoay with the new angle in degrees before the rotation tween starts.
	/// </summary>
	public event RotationMap Rotation;

	/// <summary>
	/// Caches the body and its starting constraints before any slope logic can freeze them.
	/// </summary>
	void Awake()
	{
		Ins = this;
		originalRigidboyContraints = gameObject.GetComponent<Rigidbody2D>().constraints;
		rigd = gameObject.GetComponent<Rigidbody2D>();
	}

	/// <summary>
	/// Toggling the object runs OnDisable, which stops coroutines, and then OnEnable, which does
	/// the full reset, before a fresh fall watcher starts.
	/// </summary>
	internal void CheckDie()
	{
		gameObject.SetActive(false);
		gameObject.SetActive(true);
		StartCoroutine(RunCheckDie());
	}

	IEnumerator RunCheckDie()
	{
		// Bottom edge of the map in world units, nudged up by 0.32; with a height of 20 tiles and
		// a tile size of 1 this gives -19.68.
		float minY = -GamePlayManager.Instance.Height * MapBase.TileSize + 0.32f;
		// Polled every frame; with the example above it resumes once y drops below -29.68.
		yield return new WaitUntil(() => transform.position.y + 10 < minY);
		gameObject.SetActive(false);
		// After the Finish trigger clears controllerActive, a fall only hides the player and does
		// not raise game over.
		if (controllerActive)
		{
			SKGamePlayUI.Ins.SetGameOver();
		}

	}

	/// <summary>
	/// Replaces the current velocity rather than adding to it; a force of (1, 0.5) gives a velocity
	/// of (20, 10).
	/// </summary>
	public void AddForceForPlayer(Vector2 force)
	{
		rigd.velocity = force * 20;
	}

	/// <summary>
	/// Full reset on every activation: coin comes from ObscuredPrefs while sprouts come from plain
	/// PlayerPrefs, and the UI pushes are skipped when SKGamePlayUI.Ins is absent.
	/// </summary>
	void OnEnable()
	{
		isCheck = false;
		isWin = false;
		controllerActive = true;
		coin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("coin");
		isDisableControl = false;
		// Detaching first makes the unit scale set below act as world scale.
		transform.SetParent(null);
		transform.localScale = Vector3.one;
		isLive = true;
		cells = 3;
		sprouts = PlayerPrefs.GetInt("Star");
		injUred = false;
		fapFap = false;
		imMortal = false;
		magNet = false;
		weaPons = 0;
		notWalk = false;
		hited = false;
		Ske.initialSkinName = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("skinPlayer");
		// Re-initialising the skeleton is what makes the skin name just read take effect.
		Ske.Initialize(true);
		Ske.Skeleton.SetColor(Color.white);
		if (SKGamePlayUI.Ins)
		{
			SKGamePlayUI.Ins.SetSprout(sprouts);
			SKGamePlayUI.Ins.SetHealthyBar(cells);
			SKGamePlayUI.Ins.SetWeaponText(weaPons);
			SKGamePlayUI.Ins.SetCoinText(coin);
		}

		oldpos = transform.position;
		// CheckGround is the normal layer; PlayerInjured is used during injury, immortality and
		// after a win.
		gameObject.layer = LayerMask.NameToLayer("CheckGround");
		// The camera is snapped onto the player at z -10 and the ProCamera2D state is then reset.
		Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, -10f);
		Camera.main.GetComponent<ProCamera2DNumericBoundaries>().ProCamera2D.Reset();
		if (SKGamePlayUI.Ins)
		{
			SKGamePlayUI.Ins.SetPointerUp();
		}
	}

	/// <summary>
	/// Picks a random quarter turn from 0 to 3, tweens the player to that angle over 2 s with the
	/// camera's rotation copied on every tween step, and swaps gravity at once rather than at the
	/// end of the tween.
	/// </summary>
	private void Xoay()
	{
		arrowMap = Random.Range(0, 4);
		var angle = 0f;
		switch (arrowMap)
		{
			case 0:
				valuex = 1;
				valuey = 0;
				angle = 0;
				dx = 1;
				dy = 0;
				break;
			case 1:
				valuex = 0;
				valuey = -1;
				angle = 90;
				dx = 0;
				dy = 1;
				break;
			case 2:
				valuex = -1;
				valuey = 0;
				angle = 180;
				dx = -1;
				dy = 0;
				break;
			case 3:
				valuex = 0;
				valuey = 1;
				angle = 270;
				dx = 0;
				dy = -1;
				break;
				
		}

		// Stays true until the 2 s tween finishes.
		isRotation = true;
		Rotation.Invoke(angle);
		transform.DORotate(new Vector3(0, 0, angle), 2f).OnUpdate(() =>
		{
			Camera.main.transform.rotation = transform.rotation;
		}).OnComplete(() =>
		{
			isRotation = false;
		});
		// Case 0 gives (0, -9.81), case 1 gives (9.81, 0), case 2 gives (0, 9.81) and case 3 gives
		// (-9.81, 0), each matching the angle chosen above.
		Physics2D.gravity = new Vector2(-valuey, -valuex) * 9.81f;

	}

	/// <summary>
	/// Respawns at checkPoint without toggling the object, so running coroutines and the fall
	/// watcher survive; the star count comes from the argument, and the chaser is moved back to its
	/// own oldpos with chasing turned off.
	/// </summary>
	public void HoiSinh(int star)
	{
		isWin = false;
		controllerActive = true;
		coin = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("coin");
		isDisableControl = false;
		transform.SetParent(null);
		transform.position = checkPoint;
		Camera.main.transform.position = new Vector3(transform.position.x, transform.position.y, -10f);
		Camera.main.GetComponent<ProCamera2DNumericBoundaries>().ProCamera2D.Reset();
		if (ChasedCs.Ins)
		{
			ChasedCs.Ins.transform.localPosition = ChasedCs.Ins.oldpos;
			ChasedCs.Ins.isChased = false;
		}

		transform.localScale = Vector3.one;
		isLive = true;
		cells = 3;
		sprouts = star;
		injUred = false;
		fapFap = false;
		imMortal = false;
		magNet = false;
		weaPons = 0;
		notWalk = false;
		hited = false;
		Ske.initialSkinName = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetString("skinPlayer");
		Ske.Initialize(true);
		Ske.Skeleton.SetColor(Color.white);
		if (SKGamePlayUI.Ins)
		{
			SKGamePlayUI.Ins.SetSprout(sprouts);
			SKGamePlayUI.Ins.SetHealthyBar(cells);
			SKGamePlayUI.Ins.SetWeaponText(weaPons);
			SKGamePlayUI.Ins.SetCoinText(coin);
		}
		oldpos = transform.position;
		gameObject.layer = LayerMask.NameToLayer("CheckGround");
	}

	/// <summary>
	/// When the object was inactive, SetActive(true) runs the full OnEnable reset before a new fall
	/// watcher starts.
	/// </summary>
	public void ReactivePlayer()
	{
		gameObject.SetActive(true);
		StartCoroutine(RunCheckDie());
		if (SKGamePlayUI.Ins)
		{
			SKGamePlayUI.Ins.SetPointerUp();
		}
	}

	/// <summary>
	/// Stops the fall watcher, hit flashing, swim and fire-window coroutines together.
	/// </summary>
	private void OnDisable()
	{
		StopAllCoroutines();
	}

	/// <summary>
	/// Sets freezeRotation every physics step because FreezeConstraints overwrites all constraint
	/// flags, rotation included.
	/// </summary>
	void FixedUpdate()
	{
		GetComponent<Rigidbody2D>().freezeRotation = true;
		if (magNet)
		{
			// Gathers coins within radius 5 of a point one unit above the player, skipping coins
			// already flying so each coin is claimed once.
			var vObj = Physics2D.CircleCastAll(transform.position + Vector3.up, 5, Vector3.zero).Where(x =>
				x.transform.tag == "Coin" && !x.transform.GetComponent<Coin>().isFly).ToArray();
			if (vObj.Length > 0)
			{
				for (int i = 0; i < vObj.Length; i++)
				{
					vObj[i].transform.GetComponent<Coin>().player = transform;
					vObj[i].transform.GetComponent<Coin>().isFly = true;
				}
			}
		}
		// The R key triggers a random gravity turn through Xoay.
		if (Input.GetKeyDown(KeyCode.R))
		{
			Xoay();
		}
	}

	/// <summary>
	/// Runs in a fixed order: probes, facing, shooting, gravity and wall slide, jumps, slope
	/// freeze, animation, target speed, and finally velocity or knockback.
	/// </summary>
	void Update()
	{
		// Checked before the control lock so a won player leaves the CheckGround layer even while
		// locked.
		if (isWin)
		{
			gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
		}

		// The lock is cleared by ResetAngle, by the Pad trigger, and by the Ground trigger when
		// the player is not moving up.
		if (isDisableControl)
		{
			return;
		}

		if (!isLive)
		{
			transform.position = checkPoint;
		}

		// TEST chạm đất, tường, đi trên nền dốc

		isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, whatIsGround);
		isGrounded2 = Physics2D.OverlapCircle(groundCheck.position, ground2CheckRadius, whatIsGround2);
		// notWalk is true whenever a collider on the auto layer lies within autoCheckRadius of the
		// feet.
		notWalk = (Physics2D.OverlapCircle(groundCheck.position, autoCheckRadius, whatIsAuto));
		isWall = Physics2D.OverlapCircle(wallCheck.position, WallCheckRadius, whatIsWall);

		// flipX true means facing right; playerGraphics is mirrored to match.
		facingRight = Ske.skeleton.flipX;
		if (facingRight == true)
		{
			playerGraphics.transform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			playerGraphics.transform.localScale = new Vector3(-1, 1, 1);
		}

		// Releasing F or pressing Fire1 clears weapon0Shooting; on a Fire1 press the shot block
		// below can start a new window the same frame.
		if (controllerActive == true && Input.GetKeyUp(KeyCode.F) && !isWall && canShot == true ||
		    controllerActive == true && CnInputManager.GetButtonDown("Fire1") && !isWall && canShot == true)
		{
			weapon0Shooting = false;
		}

		// A shot also arms the cooldown and the 0.2 s fire window even when Shoot finds no ammo.
		if (controllerActive == true && Input.GetKeyDown(KeyCode.F) && !isWall && canShot == true && Time.time > timeToFire ||
		    controllerActive == true && CnInputManager.GetButtonDown("Fire1") && !isWall && canShot == true && Time.time > timeToFire)
		{
			Shoot();
			timeToFire = Time.time + 1 / fireRate;
			if (shootCounter != null) StopCoroutine(shootCounter);
			shootCounter = StartCoroutine(ShootCounter());
		}

		// Only a downward speed beyond 3 while off the ground and away from a wall counts as
		// falling.
		if (GetComponent<Rigidbody2D>().velocity.y < -3 && isGrounded == false && touchingWall == false)
		{
			falling = true;
		}
		else
		{
			falling = false;
		}

		// A wall slide needs both the Wall trigger and the wall probe: the vertical speed is held
		// at -2, and clearing doubleJumped allows one more air jump after leaving the wall.
		if (touchingWall == true)
		{
			if (isWall == true)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, -2);
				GetComponent<Rigidbody2D>().gravityScale = 3;
				isGrounded = false;
				doubleJumped = false;
				inSlope = false;
			}
		}
		else
		{
			if (isGrounded == true)
			{
				if (isSwimming == false)
				{
					// Normal ground gravity is 2 and air gravity is 3; while swimming gravityScale
					// is left as it was.
					GetComponent<Rigidbody2D>().gravityScale = 2;
				}
				else
				{
					// During a stroke the velocity is set each frame to half of swimup on both
					// axes, e.g. swimup 9 gives (±4.5, 4.5); otherwise the player sinks at 2.
					if (swimupCounter <= 0)
					{
						GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, -2);
					}
					else
					{
						if (facingRight == true)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(swimup / 2, swimup / 2);
						}

						if (facingRight == false)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(-swimup / 2, swimup / 2);
						}

						swimupCounter -= Time.deltaTime * 5;
					}
				}
			}
			else
			{
				if (isSwimming == true)
				{
					if (swimupCounter <= 0)
					{
						GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, -2);
					}
					else
					{
						if (facingRight == true)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(swimup / 2, swimup / 2);
						}

						if (facingRight == false)
						{
							GetComponent<Rigidbody2D>().velocity = new Vector2(-swimup / 2, swimup / 2);
						}

						swimupCounter -= Time.deltaTime * 5;
					}
				}
				else
				{
					GetComponent<Rigidbody2D>().gravityScale = 3;
				}
			}
		}

		// A jump pressed while sliding on a wall becomes a wall jump; the double-jump check below
		// excludes walls, so the two never both fire.
		if (controllerActive == true && (touchingWall) && isWall && Input.GetKeyDown(KeyCode.Space) && (isGrounded == false) ||
		    controllerActive == true && (touchingWall) && isWall && CnInputManager.GetButtonDown("Jump") && (isGrounded == false))
		{
			WallJump();
		}

		if (isGrounded == true)
		{
			doubleJumped = false;
		}

		if (doubleJumped == true)
		{
			isGrounded = false;
		}

		// On a slope the x position is frozen so the body does not slide, except during the hit
		// window when knockback must move it.
		if (inSlope)
		{
			if (!hited)
			{
				FreezeConstraints();
			}
			else
			{
				UnfreezeConstraints();
			}
		}
		else if (walking)
		{
			UnfreezeConstraints();
		}

		// Any horizontal input past ±0.1, or autoRun, releases the slope freeze and marks the
		// player as walking.
		if (controllerActive == true && CnInputManager.GetAxis("Horizontal") > 0.1f && inSlope ||
		    controllerActive == true && CnInputManager.GetAxis("Horizontal") < -0.1f && inSlope ||
		    controllerActive == true && (autoRun == true) && inSlope)
		{
			UnfreezeConstraints();
			inSlope = false;
			walking = true;
		}

		// During the hit window no jump is possible; fapFap swaps every jump for Fap, and swimming
		// turns a jump into a swim stroke.
		if (!hited)
		{
			if (fapFap == false)
			{
				if (isSwimming == false)
				{
					if (controllerActive == true && Input.GetKeyDown(KeyCode.Space) && isGrounded == true ||
					    controllerActive == true && CnInputManager.GetButtonDown("Jump") && isGrounded == true)
					{
						Jump();
						JumpParticles.Emit(10);
					}

					// Allowed once per air time: doubleJumped is set here and cleared only on
					// landing or by a wall slide.
					if (controllerActive == true && Input.GetKeyDown(KeyCode.Space) && !doubleJumped && !isGrounded &&
					    !isWall ||
					    controllerActive == true && CnInputManager.GetButtonDown("Jump") && !doubleJumped && !isGrounded &&
					    !isWall)
					{
						doubleJump();
						doubleJumped = true;
					}
				}
				else
				{
					if (controllerActive == true && Input.GetKeyDown(KeyCode.Space) && !touchingWall ||
					    controllerActive == true && CnInputManager.GetButtonDown("Jump") && !touchingWall)
					{
						Jump();
						// The bubble is mirrored by a 180° Y rotation when the player faces left.
						if (Ske.skeleton.flipX == true)
						{
							Instantiate(EffManager.Ins.bubbleSwim, transform.position, Quaternion.Euler(0, 0, 0));
						}
						else if (Ske.skeleton.flipX == false)
						{
							Instantiate(EffManager.Ins.bubbleSwim, transform.position, Quaternion.Euler(0, 180, 0));
						}
					}
				}
			}
			else
			{
				if (controllerActive == true && Input.GetKeyDown(KeyCode.Space) && !touchingWall ||
				    controllerActive == true && CnInputManager.GetButtonDown("Jump") && !touchingWall)
				{
					Fap();
				}
			}
		}

		// Animation priority: hit, then grounded attack, walk or idle, then airborne attack, wall
		// states, falling and jump. Clearing AnimationName before assigning a clip makes the same
		// non-looping clip start again.
		if (cells > 0)
		{
			if (hited)
			{
				Ske.AnimationName = string.Empty;
				Ske.loop = false;
				Ske.AnimationName = "bi danh";
			}
			else if (isGrounded == true)
			{
				if (fire == true)
				{
					if (weaPons > 0)
					{
						Ske.AnimationName = string.Empty;
						Ske.loop = false;
						Ske.AnimationName = "atk";
					}
				}
				else
				{
					if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) != 0 && walking == true)
					{
						Ske.loop = true;
						Ske.AnimationName = "di chuyen";
					}
					else
					{
						Ske.loop = true;
						Ske.AnimationName = "nghi 1";
					}
				}
			}
			else if (fire == true)
			{
				Ske.AnimationName = string.Empty;
				Ske.loop = false;
				Ske.AnimationName = "atk";
			}
			else if (touchingWall == true)
			{
				if (isGrounded2 == true)
				{
					Ske.AnimationName = string.Empty;
					Ske.loop = false;
					Ske.AnimationName = "nghi 1";
				}
				else if (isWall == true)
				{
					Ske.AnimationName = string.Empty;
					Ske.loop = false;
					Ske.AnimationName = "leo tuong";
				}
				else
				{
					Ske.AnimationName = string.Empty;
					Ske.loop = false;
					Ske.AnimationName = "jump";
				}
			}
			else if (falling == true)
			{
				if (isSwimming == false)
				{
					Ske.AnimationName = string.Empty;
					Ske.loop = false;
					Ske.AnimationName = "roi tu do";
				}
			}
			else
			{
				if (isSwimming == false)
				{
					Ske.AnimationName = string.Empty;
					Ske.loop = false;
					Ske.AnimationName = "jump";
				}
			}
		}

		// In autoRun mode, moving more than 0.01 in x since oldpos keeps the chaser off; e.g.
		// oldpos.x 5.000 and x 5.005 counts as stalled and turns it on unless the level is won.
		if (controllerActive == true)
		{
			if (autoRun == false)
			{
				moveVelocity = moveSpeed * CnInputManager.GetAxis("Horizontal");
			}
			else
			{
				if (transform.position.x - oldpos.x > 0.01f)
				{
					moveVelocity = moveSpeed * 1;
					chased.isChased = false;
					oldpos = transform.position;
				}
				else
				{
					moveVelocity = 0;
					if (!isWin)
					{
						chased.isChased = true;
					}
					else
					{
						chased.isChased = false;
					}
				}
			}
		}
		else
		{
			chased.isChased = false;
			moveVelocity = 0f;
		}

		if (controllerActive == true && CnInputManager.GetAxis("Horizontal") > 0.1f)
		{
			Ske.skeleton.flipX = true;
		}
		if (controllerActive == true && CnInputManager.GetAxis("Horizontal") < -0.1f)
		{
			Ske.skeleton.flipX = false;
		}
		// Arrow keys and autoRun replace the axis-based speed; when both arrows are held, the left
		// arrow is checked last and wins.
		if (controllerActive == true && Input.GetKey(KeyCode.RightArrow) || controllerActive == true && (autoRun == true))
		{
			moveVelocity = moveSpeed;
			Ske.skeleton.flipX = true;
		}

		if (controllerActive == true && Input.GetKey(KeyCode.LeftArrow))
		{
			moveVelocity = -moveSpeed;
			Ske.skeleton.flipX = false;
		}

		if (controllerActive == true && Input.GetKey(KeyCode.RightArrow) && isGrounded == true ||
		    controllerActive == true && Input.GetKey(KeyCode.LeftArrow) && isGrounded == true ||
		    controllerActive == true && (autoRun == true) && isGrounded == true)
		{
			walking = true;
		}
		else
		{
			walking = false;
		}

		// This assignment decides walking for the frame: axis past ±0.1 or autoRun, while
		// grounded.
		if (controllerActive == true && CnInputManager.GetAxis("Horizontal") > 0.1f && isGrounded == true ||
		    controllerActive == true && CnInputManager.GetAxis("Horizontal") < -0.1f && isGrounded == true ||
		    controllerActive == true && (autoRun == true) && isGrounded == true)
		{
			walking = true;
		}
		else
		{
			walking = false;
		}

		if (knockbackCounter <= 0)
		{
			// Eases the x velocity by a factor of deltaTime*10; at 60 fps that is about 0.167, so
			// going from 0 toward 6 gives 1.0 on the first frame.
			float newVelocity = Mathf.Lerp(GetComponent<Rigidbody2D>().velocity.x, moveVelocity, Time.deltaTime * 10);
			GetComponent<Rigidbody2D>().velocity = new Vector2(newVelocity, GetComponent<Rigidbody2D>().velocity.y);
		}
		else
		{
			// Pushes away from the hit source at knockback with an upward half speed, e.g.
			// knockback 9 from the right gives (-9, 4.5); knockFromUp replaces this with
			// (knockback, -knockback).
			if (knockFromRight == true)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(-knockback, knockback / 2);
			}

			if (knockFromRight == false)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(knockback, knockback / 2);
			}

			knockbackCounter -= Time.deltaTime * 5;

			if (knockFromUp == true)
			{
				GetComponent<Rigidbody2D>().velocity = new Vector2(knockback, -knockback);
			}
		}
	}

	/// <summary>
	/// Only switches to the death clip; the state flags are left unchanged.
	/// </summary>
	public void Die()
	{
		Ske.AnimationName = string.Empty;
		Ske.loop = false;
		Ske.AnimationName = "chet 1";
	}

	/// <summary>
	/// Spends one ammo and spawns the projectile at the fire point's pose; with no ammo nothing
	/// happens.
	/// </summary>
	void Shoot()
	{
		if (weaPons > 0)
		{
			ManagerSound.Instance.PlaySound(ManagerSound.Instance.Shoot);
			Instantiate(wp0FireBall, weapon0FirePoint.position, weapon0FirePoint.rotation);
			weaPons--;
			SKGamePlayUI.Ins.SetWeaponText(weaPons);
		}
	}

	/// <summary>
	/// The force pushes away from the wall the player faces: facing right pushes to the left. It is
	/// applied once, so the values must be large.
	/// </summary>
	void WallJump()
	{
		ManagerSound.Instance.PlaySound(ManagerSound.Instance.Jump);
		UnfreezeConstraints();
		if (facingRight == false)
		{
			GetComponent<Rigidbody2D>().AddForce(new Vector2(wallJumpX, wallJumpY));
		}
		else
		{
			GetComponent<Rigidbody2D>().AddForce(new Vector2(-wallJumpX, wallJumpY));
		}
	}

	/// <summary>
	/// On land this sets the vertical speed directly; in water it starts a stroke by refilling
	/// swimupCounter, and the swim clips play only while health remains.
	/// </summary>
	public void Jump()
	{
		ManagerSound.Instance.PlaySound(ManagerSound.Instance.Jump);
		if (isSwimming == false)
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, jumpHeight);
		}
		else
		{
			swimupCounter = swimupLength;
			if (cells > 0)
			{
				StartCoroutine(Swim());
			}
		}

		UnfreezeConstraints();
	}

	/// <summary>
	/// Plays the stroke clip once, then after 0.5 s loops the swim clip if the player is still
	/// alive.
	/// </summary>
	IEnumerator Swim()
	{
		Ske.AnimationName = string.Empty;
		Ske.loop = false;
		Ske.AnimationName = "boi 1";
		yield return new WaitForSeconds(.5f);
		if (cells > 0)
		{
			Ske.AnimationName = string.Empty;
			Ske.loop = true;
			Ske.AnimationName = "boi 2";
		}
	}

	/// <summary>
	/// Half-height jump with no ground check, so it can be repeated in the air while fapFap lasts.
	/// </summary>
	public void Fap()
	{
		ManagerSound.Instance.PlaySound(ManagerSound.Instance.Jump);
		GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, jumpHeight / 2);
		UnfreezeConstraints();
	}

	/// <summary>
	/// Smaller than a ground jump: jumpHeight 20 gives a vertical speed of about 16.67.
	/// </summary>
	public void doubleJump()
	{
		ManagerSound.Instance.PlaySound(ManagerSound.Instance.Jump);
		GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, jumpHeight / 1.2f);
		UnfreezeConstraints();
	}

	/// <summary>
	/// Setting only FreezePositionX also releases the rotation freeze; FixedUpdate sets
	/// freezeRotation again.
	/// </summary>
	public void FreezeConstraints()
	{
		GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX;
	}

	public void UnfreezeConstraints()
	{
		gameObject.GetComponent<Rigidbody2D>().constraints = originalRigidboyContraints;
		GetComponent<Rigidbody2D>().freezeRotation = true;
	}

	/// <summary>
	/// Keeps fire true for 0.2 s, which drives the "atk" clip in Update.
	/// </summary>
	public IEnumerator ShootCounter()
	{
		fire = true;
		weapon0Shooting = true;
		yield return new WaitForSeconds(0.2f);
		weapon0Shooting = false;
		fire = false;
	}

	/// <summary>
	/// Enemy contact costs one cell and starts a 2 s injury window during which more contact does
	/// nothing; ResetAngle runs after any collision, locked or not.
	/// </summary>
	void OnCollisionEnter2D(Collision2D coll)
	{
		if (isDisableControl == false)
		{
			if (coll.transform.tag == "Enemy")
			{
				if (injUred == false)
				{
					StartCoroutine(Nhapnhay());
					Instantiate(EffManager.Ins.blood, transform.position + new Vector3(0, 1), transform.rotation);
					knockbackCounter = knockbackLength;
					// An enemy to the left leaves knockFromRight false, so the player is pushed
					// toward positive x.
					if (coll.gameObject.transform.position.x < this.transform.position.x)
					{
						knockFromRight = false;
					}
					else
					{
						knockFromRight = true;
					}

					if (cells > 0)
					{
						cells -= 1;
						SKGamePlayUI.Ins.SetHealthyBar(cells);
						injUred = true;
						gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
						Invoke("Recuperate", 2);
					}
				}
			}
		}
		ResetAngle();
	}

	void ResetAngle()
	{
		if (transform.rotation != Quaternion.identity)
		{
			transform.rotation = Quaternion.identity;
			isDisableControl = false;
		}
	}

	/// <summary>
	/// Checked on every physics step of contact, but injUred limits damage to once per 2 s window,
	/// and immortality blocks it completely.
	/// </summary>
	void OnCollisionStay2D(Collision2D other)
	{
		if (isDisableControl == false)
		{
			if (other.transform.tag == "Chong")
			{
				if (imMortal == false && injUred == false)
				{
					StartCoroutine(Nhapnhay());
					rigd.AddForce(new Vector2(0, 1000));
					Instantiate(EffManager.Ins.blood, transform.position + new Vector3(0, 1), transform.rotation);
					if (cells > 0)
					{
						cells -= 1;
						SKGamePlayUI.Ins.SetHealthyBar(cells);
						injUred = true;
						gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
						Invoke("Recuperate", 2);
					}
				}
			}
		}
	}

	/// <summary>
	/// Pickups and hazards are told apart by tag; most pickups are deactivated after use.
	/// </summary>
	void OnTriggerEnter2D(Collider2D other)
	{
		switch (other.tag)
		{
			// The item is used up even at full health.
			case "CellItem":
				if (cells < 3)
				{
					cells += 1;
					SKGamePlayUI.Ins.SetHealthyBar(cells);
					ManagerSound.Instance.PlaySound(ManagerSound.Instance.Power);
				}

				other.gameObject.SetActive(false);

				break;


			// CancelInvoke followed by Invoke restarts the timer when a second item is picked up
			// before the first one expires.
			case "Fapfap":
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Item);
				other.GetComponent<Fapfap>().Hide();
				fapFap = true;
				SKGamePlayUI.Ins.enErgyBar.SetActive(false);
				CancelInvoke("EndFapfap");
				SKGamePlayUI.Ins.enErgyBar.SetActive(true);
				Invoke("EndFapfap", timeFapfap);

				break;

			case "Coin":
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Coin);
				Instantiate(EffManager.Ins.eatCoin, other.transform.position, other.transform.rotation);
				coin++;
				SKGamePlayUI.Ins.SetCoinText(coin);
				other.gameObject.SetActive(false);
				break;

			case "WeaponItem":
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Weapon);
				weaPons += 1;
				SKGamePlayUI.Ins.SetWeaponText(weaPons);
				other.gameObject.SetActive(false);
				break;

			// Magnet lasts 5 s, and each new pickup restarts that time.
			case "Magnet":
				MagnetEff.SetActive(true);
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Item);
				other.gameObject.SetActive(false);
				magNet = true;
				CancelInvoke("EndMagnet");
				Invoke("EndMagnet", 5);
				break;

			// Immortality keeps the PlayerInjured layer for timeImmortal seconds; Recuperate
			// checks imMortal so the layer stays.
			case "Immortal":
				NoDieEff.SetActive(true);
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Wedy);
				other.gameObject.SetActive(false);
				imMortal = true;
				gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
				CancelInvoke("EndImmortal");
				Invoke("EndImmortal", timeImmortal);
				break;

			// The saved "Star" pref goes up at once; at 3 sprouts the item is left in place.
			case "Sprout":
				if (sprouts < 3)
				{
					ManagerSound.Instance.PlaySound(ManagerSound.Instance.Star);
					Instantiate(EffManager.Ins.eatStar, other.transform.position, other.transform.rotation);
					sprouts += 1;
					SKGamePlayUI.Ins.SetSprout(sprouts);
					other.gameObject.SetActive(false);
					PlayerPrefs.SetInt("Star", PlayerPrefs.GetInt("Star") + 1);
				}

				break;

			case "Checkpoint":
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Checkpoint);
				checkPoint = other.transform.position;
				isCheck = true;
				break;

			case "Ground3s":
				other.GetComponent<Ground3S>().Break();
				break;

			// Entering water slows the fall to 1 and starts the looping swim clip; leaving it
			// launches the player up at jumpHeight.
			case "Water":
				GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, -1);
				isSwimming = true;
				Ske.AnimationName = string.Empty;
				Ske.loop = true;
				Ske.AnimationName = "boi 2";
				break;

			case "Homkhobau":
				other.GetComponent<Homkhobau>().Open();
				break;

			case "CheckWin":
			{
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Win);
				break;
			}

			case "Danger":
			{
				ManagerSound.Instance.PlaySound(ManagerSound.Instance.Danger);
				break;
			}

			case "Wall":
				touchingWall = true;
				break;

			// Control is given back only when the player is not moving up, so a jump through the
			// ground trigger keeps the lock.
			case "Ground":
				inSlope = true;
				if (rigd.velocity.y <= 0)
				{
					isDisableControl = false;
				}
				break;

			case "Pad":
				inSlope = true;
				isDisableControl = false;
				break;

			// Same as enemy contact: one cell, knockback away from the trap, and a 2 s injury
			// window.
			case "Trap":
				if (isDisableControl == false)
				{
					if (injUred == false)
					{
						StartCoroutine(Nhapnhay());
						Instantiate(EffManager.Ins.blood, transform.position + new Vector3(0, 1), transform.rotation);
						knockbackCounter = knockbackLength;
						if (other.gameObject.transform.position.x < this.transform.position.x)
						{
							knockFromRight = false;
						}
						else
						{
							knockFromRight = true;
						}

						if (cells > 0)
						{
							cells -= 1;
							SKGamePlayUI.Ins.SetHealthyBar(cells);
							injUred = true;
							gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
							Invoke("Recuperate", 2);
						}
					}
				}

				break;

			// Removes three cells at once, so a full bar of 3 is emptied, and pushes the player up
			// with no knockback.
			case "Duoi":
				if (isDisableControl == false)
				{
					if (injUred == false)
					{
						StartCoroutine(Nhapnhay());
						Instantiate(EffManager.Ins.blood, transform.position + new Vector3(0, 1), transform.rotation);
						rigd.AddForce(new Vector2(0, 1000));
						if (cells > 0)
						{
							cells -= 3;
							if (SKGamePlayUI.Ins)
							{
								SKGamePlayUI.Ins.SetHealthyBar(cells);
							}

							injUred = true;
							gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
							Invoke("Recuperate", 2);
						}
					}
				}

				break;

			// Applies three cells of damage while ignoring the control lock and any injury window
			// already running.
			case "Die":
			{
				if (cells > 0)
				{
					cells -= 3;
					if (SKGamePlayUI.Ins)
					{
						SKGamePlayUI.Ins.SetHealthyBar(cells);
					}

					injUred = true;
					gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
					Invoke("Recuperate", 2);
				}

				break;
			}

			// Control is turned off and the player walks to the finish x over 2 s before the
			// completion UI is shown.
			case "Finish":
				{
					controllerActive = false;
					SKGamePlayUI.Ins.goUI.SetActive(false);
					Ske.loop = true;
					Ske.AnimationName = "di chuyen";
					transform.DOMoveX(other.transform.position.x, 2f).OnComplete(() =>
					{
						transform.DOKill();
						SKGamePlayUI.Ins.SetComplete();
					});
					break;
				}
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.transform.tag == "Ground")
		{
			inSlope = false;
			UnfreezeConstraints();
		}

		if (other.transform.tag == "Wall")
		{
			touchingWall = false;
		}

		if (other.transform.tag == "Water")
		{
			// Zeroing swimupCounter ends any stroke in progress before the exit launch.
			swimupCounter = 0;
			isSwimming = false;
			GetComponent<Rigidbody2D>().velocity = new Vector2(GetComponent<Rigidbody2D>().velocity.x, jumpHeight);
			print(other.gameObject.name);
		}
	}

	/// <summary>
	/// Sets inSlope again on every physics step, because Update clears it when input arrives.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (other.transform.tag == "Ground" || other.transform.tag == "Pad")
		{
			inSlope = true;
		}
	}

	/// <summary>
	/// Ends the injury window; immortality keeps the non-vulnerable layer.
	/// </summary>
	void Recuperate()
	{
		injUred = false;
		gameObject.layer = LayerMask.NameToLayer(imMortal ? "PlayerInjured" : "CheckGround");
	}

	void EndFapfap()
	{
		fapFap = false;
	}

	void EndImmortal()
	{
		NoDieEff.SetActive(false);
		imMortal = false;
		gameObject.layer = LayerMask.NameToLayer("CheckGround");
	}

	void EndMagnet()
	{
		MagnetEff.SetActive(false);
		magNet = false;
	}

	/// <summary>
	/// hited lasts 0.3 s, blocking jumps, playing the hit clip and unfreezing slopes; ten red/white
	/// flashes of 0.2 s each follow, 2.3 s in total.
	/// </summary>
	IEnumerator Nhapnhay()
	{
		ManagerSound.Instance.PlaySound(ManagerSound.Instance.Hit);
		hited = true;
		yield return new WaitForSeconds(0.3f);
		hited = false;
		for (int i = 0; i < 10; i++)
		{
			Ske.Skeleton.SetColor(Color.red);
			yield return new WaitForSeconds(0.1f);
			Ske.Skeleton.SetColor(Color.white);
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// Same damage as enemy contact, but with no injury-window or control-lock check, so the caller
	/// decides when a hit applies.
	/// </summary>
	public void BossHit(GameObject obj)
	{
		StartCoroutine(Nhapnhay());
		Instantiate(EffManager.Ins.blood, transform.position + new Vector3(0, 1), transform.rotation);
		knockbackCounter = knockbackLength;
		if (obj.transform.position.x < this.transform.position.x)
		{
			knockFromRight = false;
		}
		else
		{
			knockFromRight = true;
		}

		if (cells > 0)
		{
			cells -= 1;
			SKGamePlayUI.Ins.SetHealthyBar(cells);
			injUred = true;
			gameObject.layer = LayerMask.NameToLayer("PlayerInjured");
			Invoke("Recuperate", 2);
		}

	}
}
