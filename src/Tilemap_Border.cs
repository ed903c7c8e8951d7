/*
 * Hides this object's renderer when the scene starts and leaves the object itself active.
 */
using UnityEngine;

public class Tilemap_Border : MonoBehaviour
{
  void Start()
  {
    GetComponent<Renderer>().enabled = false;
  }

  void Update()
  {

  }
}
