/*
 * Spawns police AI cars one at a time for a chase. StartSpawning must be called first: it creates
 * the policeCars list, stores the level, waypoints and difficulty, picks a random starting spawn
 * point and starts the timed coroutine. Each Spawn call places at most one car at a spawn point
 * more than 50 units from the player, configures it as a bot and registers it in both lm.Racers
 * and policeCars. FinishChase stops the coroutine and takes control away from every car in that
 * list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PoliceSpawner : MonoBehaviour
{
    public GameObject PoliceCar;
    public Transform[] spawPos;
    private Transform Player;
    private List<CarGameManager> policeCars;
    private int lastSpawnPos = 0;
    private RCC_AIWaypointsContainer wc;
    private int difficult;
    LevelManager lm;
    
    /// <summary>
    /// Moves the next search start one past the used point and wraps it: with 4 points, i = 1 gives
    /// 2 and i = 3 gives 0.
    /// </summary>
    private void countPlus(int i)
    {
        if(i < spawPos.Length - 1)
        {
            lastSpawnPos = i + 1;
        }
        else
        {
            lastSpawnPos = 0;
        }
    }

    public void StartSpawning(int _count, float duration, Transform playerPos, RCC_AIWaypointsContainer _wc, int _dif, LevelManager _lm)
    {
        policeCars = new List<CarGameManager>();
        lm = _lm;
        difficult = _dif;
        wc = _wc;
        lastSpawnPos = Random.Range(0, spawPos.Length);
        Player = playerPos;
        StartCoroutine(SpawnMe(_count, duration));
    }

    /// <summary>
    /// No more cars spawn; those there stop driving but stay in policeCars and lm.Racers.
    /// </summary>
    public void FinishChase()
    {
        StopAllCoroutines();
        for(int i = 0; i < policeCars.Count; i++)
        {
            policeCars[i].carController.canControl = false;
        }
    }

    /// <summary>
    /// The first car spawns at once and each later one after another full duration; a count of 0 or
    /// less spawns nothing.
    /// </summary>
    IEnumerator SpawnMe(int count, float duration)
    {
        for(int i = 0; i < count; i++)
        {
            Spawn(i);
            yield return new WaitForSeconds(duration);
        }
    }

    public void Spawn(int id)
    {
        // The search runs from lastSpawnPos to the end of the array without wrapping, so if none
        // of those points is over 50 units away, this call spawns no car.
        for (int i = lastSpawnPos; i < spawPos.Length; i++)
        {
            if (Vector3.Distance(Player.position, spawPos[i].position) > 50)
            {
                // The start point advances before the car is built, so the next call begins after
                // the point used here.
                countPlus(i);
                CarGameManager police = Instantiate(PoliceCar, spawPos[i].position, Quaternion.identity).GetComponent<CarGameManager>();
                police.GameMode = lm.getSessionSettings().GameMode;
                police.Setup(false);
                lm.Racers.Add(police);

                police.lm = lm;
                police.ai.waypointsContainer = wc;
                if(police.lm.doLevelHaveLightObstacles)
                    police.UseObstacleCollider();
                police.carController.AllowOffroad = police.lm.allowOffroad;
                police.carController.Init(police);

                police.carController.SetDelay(difficult);
                // Difficulty values other than 0, 1 or 2 leave the AI racer type as it is; the
                // same value still goes to SetDelay.
                switch (difficult)
                {
                    case 0:
                        police.ai.Racer = RCC_AICarController.RacerType.Beginner;
                        break;
                    case 1:
                        police.ai.Racer = RCC_AICarController.RacerType.Basic;
                        break;
                    case 2:
                        police.ai.Racer = RCC_AICarController.RacerType.Pro;
                        break;
                }

                police.ai.EnableMe();
                police.carController.canControl = true;
                police.carController.automaticGear = true;

                police.gameObject.tag = "Bot";
                police.isBot = true;
                policeCars.Add(police);
                lm.CheckFlares();
                // Stops after the first suitable point, so one call places at most one car.
                break;
            }
        }
    }
}
