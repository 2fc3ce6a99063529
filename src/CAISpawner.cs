/*
 * Spawns balls at a fixed offset above the dummy, parented to it, and gives each ball's CAIThrow
 * the spawn point, the player's current position and both obstacle lists. Start spawns the first
 * ball, and after that a new one follows every three seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CAISpawner : MonoBehaviour
{

    [SerializeField] private GameObject Ball;
    [SerializeField] private GameObject dummy;
    [SerializeField] private GameObject Player;
    [SerializeField] private List<GameObject> ObstaclesForPlayer = new List<GameObject>();
    [SerializeField] private List<GameObject> ObstaclesForAI = new List<GameObject>();
    /// <summary>
    /// Holds only the most recently spawned ball's thrower; each spawn overwrites it.
    /// </summary>
    private CAIThrow Thrower;

    /// <summary>
    /// Lets Update schedule one pending spw at a time; it is cleared when scheduling and set again
    /// inside spw.
    /// </summary>
    private bool SpawnReady = true;


    void Start()
    {
        GameObject spawnedBall = Instantiate(Ball, dummy.transform.position + new Vector3(0, 1.849307f, 0.4112177f), dummy.transform.rotation, dummy.transform);
        Thrower = spawnedBall.GetComponent<CAIThrow>();
        Thrower.PosOfAI = dummy.transform.position + new Vector3(0, 1.849307f, 0.4112177f);
        // The player's position is read at spawn time, so a ball aims where the player stood then.
        Thrower.PosOfPlayer = Player.transform.position;
        Thrower.ObstaclesForPlayer = ObstaclesForPlayer;
        Thrower.ObstaclesForAI = ObstaclesForAI;
    }

    // Update is called once per frame
    void Update()
    {
        if (SpawnReady)
        {
            SpawnReady = false;
            // Invoke looks up spw by name, so renaming the method silently stops spawning.
            Invoke("spw", 3);
        }

    }
    private void spw()
    {
        GameObject spawnedBall = Instantiate(Ball, dummy.transform.position + new Vector3(0, 1.849307f, 0.4112177f), dummy.transform.rotation, dummy.transform);
        Thrower = spawnedBall.GetComponent<CAIThrow>();
        Thrower.PosOfAI = dummy.transform.position + new Vector3(0, 1.849307f, 0.4112177f);
        Thrower.PosOfPlayer = Player.transform.position;
        Thrower.ObstaclesForPlayer = ObstaclesForPlayer;
        Thrower.ObstaclesForAI = ObstaclesForAI;
        SpawnReady = true;

    }
}
