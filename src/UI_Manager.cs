/*
 * Keeps the score and the shown health as text. Enemies add points through AddScore, the player
 * reports health changes, and GameOver switches on the game-over image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement ;
using UnityEngine.UI;


public class UI_Manager : MonoBehaviour
{
  [SerializeField] private Text scoreText;
  [SerializeField] private Text healthText;
  [SerializeField] private GameObject gameOverImage;
  private int score;
  /// <summary>
  /// This starts at 100 to match the player's starting health.
  /// </summary>
  private int health = 100;

  void Start()
  {

  }

  public void LoadGame()
  {
    SceneManager.LoadScene(1);
  }

  public void AddScore(int points)
  {
    score += points;
    scoreText.text = "Score: " + score;
  }

  public void PlayerHealthUpdate(int change)
  {
    health += change;
    healthText.text = "Health: " + health;
  }

  public IEnumerator GameOver()
  {
    gameOverImage.SetActive(true);
    yield return null;
  }
}
