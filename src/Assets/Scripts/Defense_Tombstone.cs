/*
 * Works as a turret like the bat cave but fires ghosts: a linecast between two child points
 * against the Enemy layer sets _firing, and while it holds, a ghost launches every 5 s by default.
 */
using UnityEngine;

public class Defense_Tombstone : MonoBehaviour
{
  public GameObject ghost;
  public Transform sightStart;
  public Transform sightEnd;
  [SerializeField] private bool _firing;
  [SerializeField] private float _ghostSpeed = .75f;
  [SerializeField] private float _spawnRate = 5f;
  [SerializeField] Sprite[] spriteArray;
  private float nextSpawn;
  private GameObject ghostClone;
  private SpriteRenderer spriteRenderer;

  void Start()
  {
    spriteRenderer = GetComponent<SpriteRenderer>();
    // With int arguments Random.Range excludes the upper bound, so one of the first three sprites
    // is picked, and spriteArray needs at least three entries.
    spriteRenderer.sprite = spriteArray[Random.Range(0,3)];
    int originalSort = (int)((transform.position.y+.2f)*(100));
    spriteRenderer.sortingOrder = -originalSort;
  }

  void Update()
  {
    Raycasting();
    if (_firing == true)
    {
      if(Time.time > nextSpawn)
      {
        nextSpawn = Time.time + _spawnRate;
        SpawnGhost();
      }
    }

  }

  void Raycasting()
  {
    Debug.DrawLine(sightStart.position, sightEnd.position, Color.cyan);
    _firing = Physics2D.Linecast(sightStart.position, sightEnd.position, 1 << LayerMask.NameToLayer("Enemy"));
  }

  void SpawnGhost()
  {
    ghostClone = Instantiate(ghost, transform.position + new Vector3(.35f, .5f, 0), Quaternion.identity);
    // A velocity of (0.75, 0.375) sends the ghost up and to the right, opposite to the enemies'
    // (-1, -0.5) path.
    ghostClone.GetComponent<Rigidbody2D>().velocity =  new Vector3 (_ghostSpeed, _ghostSpeed/2, 0);
  }

}
