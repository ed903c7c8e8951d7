/*
 * Layers a flying ghost by its y each frame, lower ones in front, and destroys it after it passes
 * y 4.
 */
using UnityEngine;

public class Defense_Ghost : MonoBehaviour
{
  private SpriteRenderer spriteRenderer;
    void Start()
    {

    }

    void Update()
    {
      spriteRenderer = GetComponent<SpriteRenderer>();
      int originalSort = (int)(transform.position.y*(100));
      spriteRenderer.sortingOrder = -originalSort;

      if (transform.position.y > 4f)
      {

        Destroy(this.gameObject);

      }
    }
}
