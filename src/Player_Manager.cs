/*
 * Controls the player. Axis input moves the rigidbody in FixedUpdate, Space throws a bone on a 2 s
 * cooldown, and B or T builds a bat cave or tombstone on the build tile currently overlapped.
 * Touching an enemy costs health, and reaching zero stops movement and attacks, plays the death
 * clip and calls GameManager.GameOver. Eight-way run and idle clips are chosen from the movement
 * vector, and the attacking flag keeps the throw clip from being replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player_Manager : MonoBehaviour
{
    public float movementSpeed = 1;
    public float boneSpeed = 1;

    private bool canMove;
    public GameObject bone;
    public GameObject Player;
    public GameObject batcave;
    public GameObject tombstone;
    private Build_Tile buildTile;
    public bool canAttack;
    private GameObject boneClone;
    [SerializeField] private float attackRate = 2f;
    [SerializeField] private int _playerHealth = 100;
    private float nextAttack;
    private GameManager _gameManager;
    private Rigidbody2D playerRigidbody;
    private UI_Manager _UI_Manager;
    public bool isDead;
    private Animator animator;
    private SpriteRenderer spriteRenderer;

    public bool IsDead
    {
        get {return isDead;}
        set {isDead = value;}
    }
    void Awake()
    {
      canMove = true;
      canAttack = true;
      _gameManager = GameObject.Find("Game_Manager").GetComponent<GameManager>();
      _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
      playerRigidbody = GetComponent<Rigidbody2D>();
      animator = GetComponent<Animator>();
      spriteRenderer = GetComponent<SpriteRenderer>();
    }
    void Start()
    {
      transform.position = new Vector3(-2.5f, -1f, 0);
      canMove = true;
      attacking = false;
    }

    void Update()
    {

      if (Input.GetKeyDown(KeyCode.Space)
          && Time.time > nextAttack && canAttack == true)
      {
        // The cooldown counts from the key press, so the player throws at most once every 2 s,
        // even though the throw itself lasts 0.5 s.
        nextAttack = Time.time + attackRate;
        StartCoroutine(ThrowAttack());
      }

      if (buildTile != null && buildTile.CanBuild)
      {
        if (Input.GetKeyDown(KeyCode.B))
        {
          Instantiate(batcave, buildTile.transform.position, Quaternion.identity);
        }
        else if (Input.GetKeyDown(KeyCode.T))
        {
          Instantiate(tombstone, buildTile.transform.position, Quaternion.identity);
        }
      }

       // isDead makes PlayerDeath run only once, even though health stays at or below zero.
       if (_playerHealth <= 0 && isDead == false)
      {
        PlayerDeath();
      }

      int originalSort = (int)(transform.position.y * 100);
      spriteRenderer.sortingOrder = -originalSort;
    }

    void FixedUpdate()
    {
      if(canMove)
        {
            // Input is clamped to length 1 so diagonals are not faster: (1, 1) becomes about
            // (0.71, 0.71) before it is scaled by movementSpeed.
            Vector2 position = playerRigidbody.position;
            float strafe = Input.GetAxis("Horizontal");
            float forward = Input.GetAxis("Vertical");
            // move speed
            Vector2 velocity = Vector2.ClampMagnitude(new Vector2(strafe, forward), 1) * movementSpeed;
            Vector2 newPosition = position + velocity * Time.fixedDeltaTime;
            SetDirection(velocity);
            playerRigidbody.MovePosition(newPosition);
        }
      else
      {
        // With movement off a zero vector is passed, but SetDirection plays nothing unless canMove
        // is true.
        Vector2 velocity = Vector2.ClampMagnitude(new Vector2(0, 0), 1) * movementSpeed;
        SetDirection(velocity);
      }

    }

    public void PlayerStopMove()
    {
      canMove = false;

    }

    public void Fire()
    {
      boneClone = Instantiate(bone, Player.transform.position + new Vector3(.2f, .2f, 0), Quaternion.identity);
      // A velocity of (boneSpeed, boneSpeed / 2) sends the bone up and to the right, straight back
      // along the enemies' (-1, -0.5) path.
      boneClone.GetComponent<Rigidbody2D>().velocity =  new Vector3 (boneSpeed, boneSpeed/2, 0);

    }

    public void StopAttack()
    {
      canAttack = false;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if(other.name == "Enemy_Graverobber(Clone)"){
          // Both the stored health and the displayed value drop, so from 100 health, five
          // graverobber contacts reach 0.
          PlayerLoseHealth(20);
          _UI_Manager.PlayerHealthUpdate(-20);
        }
        else if(other.name == "Enemy_Raider(Clone)"){
          PlayerLoseHealth(30);
          _UI_Manager.PlayerHealthUpdate(-30);
        }
    }

    void OnTriggerStay2D(Collider2D other) {
        if(other.GetComponent<Build_Tile>() != null){
          buildTile = other.GetComponent<Build_Tile>();
        }
    }

    void OnTriggerExit2D(Collider2D other) {
        // Only leaving the tracked tile clears it: stepping from tile A onto B sets B in
        // OnTriggerStay2D, and then exiting A leaves B in place.
        if(other.GetComponent<Build_Tile>() == buildTile){
          buildTile = null;
        }
    }

    public void PlayerLoseHealth(int healthLost)
    {
      // The subtraction is skipped once health is at or below zero, so later hits do not push it
      // lower.
      if(_playerHealth > 0)
      {
        _playerHealth = _playerHealth - healthLost;
      }
    }

    public void PlayerDeath()
    {
      isDead = true;
      PlayerStopMove();
      StopAttack();
      animator.Play("Player_Death");
      _gameManager.GameOver();
    }
    private int lastDirection;
    bool attacking;
    public static readonly string[] staticDirections = { "Static N", "Static NW", "Static W", "Static SW", "Static S", "Static SE", "Static E", "Static NE" };
    public static readonly string[] runDirections = { "Run N", "Run NW", "Run W", "Run SW", "Run S", "Run SE", "Run E", "Run NE" };
    public void SetDirection(Vector2 direction)
      {
          string[] directionArray = null;

          // While attacking, the throw clip keeps playing. Below 0.01 speed the idle clip for
          // lastDirection plays, so the player keeps facing the way it last moved.
          if (canMove && !attacking)
          {
              if (direction.magnitude < 0.01f)
              {
                  directionArray = staticDirections;
              }
              else
              {
                  directionArray = runDirections;

                  lastDirection = DirectionToIndex(direction, 8);
              }

              animator.Play(directionArray[lastDirection]);
          }
      }
      public static int DirectionToIndex(Vector2 dir, int sliceCount)
      {
          Vector2 normDir = dir.normalized;

          float step = 360f / sliceCount;
          float halfstep = step / 2;

          // SignedAngle counts counterclockwise from up, and adding the half step centres each
          // slice on its direction. Left gives 90 + 22.5 = 112.5, and 112.5 / 45 = 2.5, so index 2
          // ("W"). Right gives -67.5 + 360 = 292.5, so index 6 ("E"). With 8 slices the result
          // stays in 0 to 7, matching the arrays.
          float angle = Vector2.SignedAngle(Vector2.up, normDir);
          angle += halfstep;
          if (angle < 0)
          {
              angle += 360;
          }

          float stepCount = angle / step;

          return Mathf.FloorToInt(stepCount);
      }
      public static int[] AnimatorStringArrayToHashArray(string[] animationArray)
        {
            // Converts clip names to Animator hash ids, keeping the same order.
            int[] newHashArray = new int[animationArray.Length];
            for (int i = 0; i < animationArray.Length; i++)
            {
                newHashArray[i] = Animator.StringToHash(animationArray[i]);
            }
            return newHashArray;
        }

        public IEnumerator ThrowAttack()
        {
          // attacking blocks SetDirection for 0.5 s: the bone is fired 0.3 s into the throw clip,
          // and the flag clears 0.2 s after that.
          attacking = true;
          animator.Play("Player_Throwing");

          yield return new WaitForSeconds(.3f);

          Fire();

          yield return new WaitForSeconds(.2f);

          attacking = false;
        }
}
