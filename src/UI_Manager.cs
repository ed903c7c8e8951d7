using UnityEngine;
using UnityEngine.SceneManagement ;


public class MenuMenu : MonoBehaviour
{
  void Start()
  {

  }

  public void LoadGame()
  {
    SceneManager.LoadScene(1);
  }
}
