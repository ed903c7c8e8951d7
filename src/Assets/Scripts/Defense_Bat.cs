/*
 * Layers a flying bat by height each frame, sampled 0.3 below its position, and destroys it once
 * it rises above y 4.
 */
using UnityEngine;

public class Defense_Bat : MonoBehaviour
{
  private SpriteRenderer spriteRenderer;
  void Update()
      {
        if (transform.position.y > 4f)
        {
          Destroy(this.gameObject);
        }
        spriteRenderer = GetComponent<SpriteRenderer>();
        int originalSort = (int)((transform.position.y-0.3f)*(100));
        spriteRenderer.sortingOrder = -originalSort;
      }
}
