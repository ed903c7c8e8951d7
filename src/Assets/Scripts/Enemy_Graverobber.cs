/*
 * Drives one graverobber. It walks down and to the left each frame until a border turns it back up
 * and to the right. It takes damage from bones, bats and ghosts, and it knocks down any bat cave
 * or tombstone it touches. Points go to UI_Manager on the killing hit. Reaching the grass border
 * while returning calls GameManager.GameOver, and health at or below zero destroys it on its next
 * Update.
 */
using UnityEngine;

public class Enemy_Graverobber : MonoBehaviour

{
    private Animator animator;
    public float _speedModifier = 1f;

    [SerializeField]
    private float _speed = 0.2f;
    [SerializeField]
    private int _health = 100;
    [SerializeField]
    private int _boneDamage = 35;
    [SerializeField]
    private int _batDamage = 20;
    [SerializeField]
    private int _ghostDamage = 20;
    private bool canMove = true;
    [SerializeField]
    private Color colorToTurnTo = Color.white;
    private GameManager _gameManager;
    private Rigidbody2D robberRigidbody;
    private UI_Manager _UI_Manager;
    private bool isReturning;
    private SpriteRenderer spriteRenderer;
    private Renderer robberRenderer;

    void Awake()
    {
      animator = GetComponent<Animator>();
    }

    void Start()
    {
        robberRigidbody = GetComponent<Rigidbody2D>();
        _gameManager = GameObject.Find("Game_Manager").GetComponent<GameManager>();
        _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
        robberRenderer = GetComponent<Renderer>();
    }

    void Update()
    {
      spriteRenderer = GetComponent<SpriteRenderer>();
      int originalSort = (int)(transform.position.y*(100));
      spriteRenderer.sortingOrder = -originalSort;

      if(canMove && !isReturning)
       {
           // The direction is not normalized, so with _speed 0.2 it covers about 0.22 units per
           // second, or about 0.17 once a ghost has slowed it.
           transform.Translate(new Vector3(-1f, -0.5f, 0) * _speed * _speedModifier * Time.deltaTime);
       }

       if(canMove && isReturning)
        {
            transform.Translate(new Vector3(1f, 0.5f, 0) * _speed * _speedModifier * Time.deltaTime);
        }

        if(_health<=0)
        {
          Destroy(this.gameObject);
        }
    }

    void TakeDamage(int damageTaken)
    {
        animator.SetTrigger("TakingDamage");
        _health = _health - damageTaken;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.name == "Bone_Thrown(Clone)")
        {
          Debug.Log("hit");
            Destroy(other.gameObject);
            // Checked before the damage lands: from 100 health, bones take it to 65, then 30, then
            // -5, so the third bone awards 20.
            if (_health-_boneDamage <= 0)
            {
              _UI_Manager.AddScore(20);
            }
            TakeDamage(_boneDamage);
        }
        else if(other.name == "Defense_Bat(Clone)")
        {
            Destroy(other.gameObject);
            TakeDamage(_batDamage);
            // Checked after the damage: the second test means health was above zero before this
            // hit, so the 5 points come only with the hit that crosses zero, such as the fifth bat
            // from 100.
            if(_health <= 0 && _health + _batDamage > 0)
            {
              _UI_Manager.AddScore(5);
            }
        }
        else if(other.name == "Defense_Batcave(Clone)")
        {
            Destroy(other.gameObject);
        }
        else if(other.name == "Defense_Tombstone(Clone)")
        {
            Destroy(other.gameObject);
        }
        else if(other.name == "Defense_Ghost(Clone)")
        {
            Destroy(other.gameObject);
            TakeDamage(_ghostDamage);
            if(_health <= 0 && _health + _ghostDamage > 0)
            {
              _UI_Manager.AddScore(5);
            }

            // Only the first ghost hit slows and tints the robber: after it the modifier is 0.75
            // and no longer equals 1, so later ghosts only deal damage.
            if(_speedModifier == 1)
            {
                robberRenderer.material.color = colorToTurnTo;
                _speedModifier *= 0.75f;
            }
        }
        else if(other.tag == "Player")
          {
              Destroy(this.gameObject);
          }
        else if(other.tag == "Border")
          {
            isReturning = true;
          }
    }


void OnCollisionEnter2D (Collision2D other)
    {
        // Hitting the graveyard border sends the robber back toward the grass, and the grass
        // border ends the game only once isReturning is set.
        if(other.collider.name == "Tilemap - Graveyard Border")
          {
            isReturning = true;
              animator.Play("Robber_returning");
          }

        if(other.collider.name == "Tilemap - Grass Border" && isReturning)
          {

            robberRigidbody.velocity = Vector3.zero;
            canMove = false;
            _gameManager.GameOver();
          }
    }
}
