/*
 * Works as a turret: each frame it linecasts between two child points against the Enemy layer, and
 * while that hits something it launches a bat up and to the right every _spawnRate seconds.
 * Linecast returns a RaycastHit2D, which converts to true when it hit a collider. The sort order
 * is set once in Start because the cave does not move.
 */
using UnityEngine;

public class Defense_Batcave : MonoBehaviour
{
    public GameObject bat;
    public Transform sightStart;
    public Transform sightEnd;
    [SerializeField] private bool _firing;
    [SerializeField] private float _batSpeed = .75f;
    [SerializeField] private float _spawnRate = 3.5f;
    private float nextSpawn;
    private GameObject batClone;
    private SpriteRenderer spriteRenderer;


    void Start()
    {
      spriteRenderer = GetComponent<SpriteRenderer>();
      int originalSort = (int)((transform.position.y+0.4f)*(100));
      spriteRenderer.sortingOrder = -originalSort;
    }

    void Update()
    {
      Raycasting();
      if (_firing == true)
      {
        if(Time.time > nextSpawn)
        {
          // nextSpawn starts at 0, so the first enemy seen gets a bat at once, and later bats wait
          // 3.5 s by default.
          nextSpawn = Time.time + _spawnRate;
          SpawnBat();
        }
      }

    }

    void Raycasting()
    {
      Debug.DrawLine(sightStart.position, sightEnd.position, Color.cyan);
      _firing = Physics2D.Linecast(sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer("Enemy"));
    }

    void SpawnBat()
    {
      batClone = Instantiate(bat, transform.position + new Vector3(.35f, .5f, 0), Quaternion.identity);
      batClone.GetComponent<Rigidbody2D>().velocity =  new Vector3 (_batSpeed, _batSpeed/2, 0);
    }

}
