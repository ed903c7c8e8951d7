/*
 * Spawns enemies on three clocks: a graverobber every 8 s starting 3 s in, a single raider at 30
 * s, and a wave every waveRate seconds whose size grows each time. Inside a wave, enemies arrive
 * 0.5 s apart, robbers first and then raiders. Every spawn uses one of eight fixed points picked
 * at random.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Spawn_Manager : MonoBehaviour
{
  [SerializeField] private GameObject _enemyGraverobber;
  [SerializeField] private GameObject _enemyRaider;
  [SerializeField] private float waveRate = 45f;
  private readonly Vector3[] positions = new Vector3[10];
  private float nextWave;
  private int waveCount;
  private int SpawnRobberCount = 3;
  private int SpawnRaiderCount = 1;
  private int robberCount;
  private int raiderCount;

    void Start()
    {
      // The eight points step by (0.5, -0.25), a line parallel to the enemies' (-1, -0.5) path.
      // Slots 8 and 9 stay unset, and Random.Range(0, 8) picks only 0 to 7.
      positions[0] = new Vector3(1.5f,2.45f,0);
      positions[1] = new Vector3(2f,2.2f,0);
      positions[2] = new Vector3(2.5f,1.95f,0);
      positions[3] = new Vector3(3f,1.7f,0);
      positions[4] = new Vector3(3.5f,1.45f,0);
      positions[5] = new Vector3(4f,1.2f,0);
      positions[6] = new Vector3(4.5f,0.95f,0);
      positions[7] = new Vector3(5f,0.7f,0);
      StartCoroutine(SpawnRoutine_Robber());
      StartCoroutine(SpawnRoutine_Raider());
      nextWave = Time.time + waveRate;
    }

    void Update()
    {
      if(Time.time > nextWave)
      {
        nextWave = Time.time + waveRate;
        waveCount++;
        StartCoroutine(WaveSystem());
      }

    }

  IEnumerator SpawnRoutine_Robber()
    {
      yield return new WaitForSeconds(3.0f);
      while (true)
      {
        SpawnRobber();
        yield return new WaitForSeconds(8f);
      }
    }
  IEnumerator SpawnRoutine_Raider()
    {
      yield return new WaitForSeconds(30.0f);
      SpawnRaider();
    }

    IEnumerator WaveSystem()
    {
      robberCount = 0;
      raiderCount = 0;

      // Starting at 1 spawns one fewer than SpawnRobberCount. As the count grows by a third
      // rounded up (3, 4, 6, 8, 11), waves bring 2, 3, 5 and then 7 robbers.
      for (int i = 1; i < SpawnRobberCount; i++)
      {
        yield return new WaitForSeconds(.5f);
        SpawnRobber();
      }
      SpawnRobberCount += (int)Math.Ceiling((double)SpawnRobberCount/3);

      if(waveCount > 0)
      {
        for (int i = 0; i < SpawnRaiderCount; i++)
        {
          yield return new WaitForSeconds(0.5f);
          SpawnRaider();
        }
        // Raiders grow by a quarter rounded up (1, 2, 3, 4, 5, 7), and each wave spawns the full
        // count.
        SpawnRaiderCount += (int)Math.Ceiling((double)SpawnRaiderCount/4);
      }
      Debug.Log(" ---- Wave " + waveCount);
    }

    void SpawnRobber()
    {
      Instantiate(_enemyGraverobber, positions[UnityEngine.Random.Range(0, 8)], Quaternion.identity);
    }
    void SpawnRaider()
    {
      Instantiate(_enemyRaider, positions[UnityEngine.Random.Range(0, 8)], Quaternion.identity);
    }
}
