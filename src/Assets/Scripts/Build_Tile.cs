/*
 * Marks a ground tile as buildable or not: the flag drops while a bat cave or tombstone clone
 * overlaps the tile's trigger and comes back when it leaves, and Player_Manager reads it through
 * CanBuild before building.
 */
using UnityEngine;

public class Build_Tile : MonoBehaviour
{
    private bool canBuild;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
      canBuild = true;
    }

    public bool CanBuild
    {
      get {return canBuild;}
    }

    void Update() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // The +1 offset sorts the tile behind anything at the same height: at y 0.5 the tile gets
        // -150 and a unit there gets -50.
        int originalSort = (int)((transform.position.y + 1f)*(100));
        spriteRenderer.sortingOrder = -originalSort;
    }

    void OnTriggerStay2D(Collider2D other)
    {
      if(other.name=="Defense_Batcave(Clone)"){
        canBuild = false;
      }
      else if(other.name=="Defense_Tombstone(Clone)"){
        canBuild = false;
      }
    }

    void OnTriggerExit2D(Collider2D other)
    {
      if(other.name=="Defense_Batcave(Clone)"){
        canBuild = true;
      }
      else if(other.name=="Defense_Tombstone(Clone)"){
        canBuild = true;
      }
    }
}
