/*
 * Keeps a thrown bone layered by height each frame, lower y drawn in front, and destroys it once
 * it climbs past y 4.
 */
using UnityEngine;

public class Bone_Thrown : MonoBehaviour
{
  private SpriteRenderer spriteRenderer;

  void Update()
    {
      if (transform.position.y > 4f)
      {
        Destroy(this.gameObject);
      }
        spriteRenderer = GetComponent<SpriteRenderer>();
        int originalSort = (int)(transform.position.y * 100);
        spriteRenderer.sortingOrder = -originalSort;
    }
}
