/*
 * Makes a spawned ball throw itself. Each physics step draws a random number between -1 and 1 and,
 * while the ball is still ready, uses it to pick a target and set the rigidbody's velocity once.
 * Above 0.8 the target is the player's ground position, below -0.2 the first player-side obstacle
 * ahead in z, and otherwise the first AI-side obstacle ahead. A few seconds after a throw, the
 * renderer and this component are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class CAIThrow : MonoBehaviour
{

    private bool IsAIThrow;
    /// <summary>
    /// Cleared on a throw so that ThrowEvent fires at most once per ball; setReady can set it
    /// again.
    /// </summary>
    private bool ReadyToThrow = true;
    private float MyRandom;
    public Vector3 PosOfPlayer;
    public Vector3 PosOfAI;
    public List<GameObject> ObstaclesForPlayer = new List<GameObject>();
    public List<GameObject> ObstaclesForAI = new List<GameObject>();
    private Vector3 MyVelocityVector;
    private Rigidbody RigidBody;

    // Start is called before the first frame update
    void Start()
    {
        RigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        ThrowEvent();
    }

    public bool GetTH()
    {
        return IsAIThrow;
    }
    public void setReady(bool b)
    {
        ReadyToThrow = b;
    }
    public void SetTH(bool b)
    {
        IsAIThrow = b;
    }

    private void ThrowEvent()
    {

        // Per step, the player branch gets about 10% of draws, the player-obstacle branch 40% and
        // the AI-obstacle branch 50%.
        MyRandom = RandomMet();
        if (MyRandom > 0.8 && ReadyToThrow)
        {
            ReadyToThrow = false;
            // Flattening both points makes the throw level: AI at (0,2,0) and player at (2,0,10)
            // give velocity (2,0,10), so speed grows with distance.
            PosOfAI.y = 0;
            PosOfPlayer.y = 0;
            MyVelocityVector = PosOfPlayer - PosOfAI;
            RigidBody.velocity = MyVelocityVector;
            IsAIThrow = true;
            Destroy(GetComponent<MeshRenderer>(), 5f);
            Destroy(this, 5);
        }
        else if (MyRandom < -0.2 && ReadyToThrow)
        {
            // If no obstacle lies ahead in z, or the list is empty, nothing is thrown and
            // ReadyToThrow stays true, so a new draw happens next step.
            for (int i = 0; i < ObstaclesForPlayer.Count; i++)
            {
                if (PosOfAI.z < ObstaclesForPlayer[i].transform.position.z)
                {
                    // Here y is not flattened, so the ball heads toward the obstacle's actual
                    // height.
                    MyVelocityVector = ObstaclesForPlayer[i].transform.position - PosOfAI;
                    ReadyToThrow = false;
                    RigidBody.velocity = MyVelocityVector;
                    IsAIThrow = true;
                    Destroy(GetComponent<MeshRenderer>(), 3f);
                    Destroy(this, 3f);
                    return;
                }
            }
        }
        else if (-0.2 <= MyRandom && MyRandom <= 0.8 && ReadyToThrow)
        {
            // Same selection as above but over the AI-side list; list order decides which obstacle
            // ahead is chosen.
            for (int i = 0; i < ObstaclesForAI.Count; i++)
            {
                if (PosOfAI.z < ObstaclesForAI[i].transform.position.z)
                {
                    MyVelocityVector = ObstaclesForAI[i].transform.position - PosOfAI;
                    ReadyToThrow = false;
                    RigidBody.velocity = MyVelocityVector;
                    IsAIThrow = true;
                    Destroy(GetComponent<MeshRenderer>(), 3f);
                    Destroy(this, 3);
                    return;
                }
            }

        }

    }

    private float RandomMet()
    {
        return Random.Range(-1f, 1f);
    }
}
