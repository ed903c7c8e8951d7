/*
 * Bobs the game-over image at 0.5 * _speed units per second, 0.1 by default. It starts downward,
 * heads down until y reaches 0.4, then heads up until y reaches 0.5.
 */
using UnityEngine;

public class GameOverImage : MonoBehaviour
{
    [SerializeField]
    private float _speed = 0.2f;
    private bool goingDown;

    void Start()
    {
        goingDown = true;
    }

    void Update()
    {

    if(goingDown)
    {
        transform.Translate(new Vector3(0, -0.5f, 0) * _speed * Time.deltaTime);
    }

    else if(!goingDown)
    {
      transform.Translate(new Vector3(0, 0.5f, 0) * _speed * Time.deltaTime);
    }

    if(transform.position.y >= 0.5)
    {
      goingDown = true;
    }

    else if(transform.position.y <= 0.4)
    {
      goingDown = false;
    }

    }
}
