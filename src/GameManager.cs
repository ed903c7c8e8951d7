/*
 * Holds the round's status, with 1 meaning over. GameOver sets it, freezes the player and shows
 * the game-over image through UI_Manager, and after that R reloads scene 1. Start looks up
 * UI_Manager by object name and turns off collisions between the listed layer pairs.
 */
using UnityEngine;
using UnityEngine.SceneManagement ;

public class GameManager : MonoBehaviour
{
  [SerializeField] private static int _gameCount;
  [SerializeField] private int gameStatus;
  [SerializeField] private Player_Manager playerManager;
  private float roundTime = 150f;
  private UI_Manager _UI_Manager;
  private float winTime;

  public int GameStatus
    {
        get{
               return  gameStatus;
            }
        set{
              gameStatus = value ;
            }
    }




    void Start()
    {
      _UI_Manager = GameObject.Find("UI_Manager").GetComponent<UI_Manager>();
      // These settings apply to all 2D physics from this point on, not just to this object.
      Physics2D.IgnoreLayerCollision(9,9);
      Physics2D.IgnoreLayerCollision(10,10);
      Physics2D.IgnoreLayerCollision(10,11);
      Physics2D.IgnoreLayerCollision(8,10);
      Physics2D.IgnoreLayerCollision(8,11);
      Physics2D.IgnoreLayerCollision(9,12);
      Physics2D.IgnoreLayerCollision(10,12);
      winTime = Time.time + roundTime;
    }

    void Update()
    {

      if(gameStatus == 1)
      {
        if(Input.GetKeyDown(KeyCode.R))
        {
          // Scene index 1 is the same scene that UI_Manager.LoadGame opens.
          SceneManager.LoadScene(1);
          gameStatus = 0;
        }
      }
    }

    public void GameOver()
    {
      Debug.Log("Game Over");
      gameStatus = 1;
      playerManager.PlayerStopMove();
      StartCoroutine(_UI_Manager.GameOver());
    }

}
