/*
 * Sets the pace while a collider is inside this road trigger. If IsPlayerSuccThrow, which the
 * target collision scripts set, is true, both Running components get Speed 1 and the animator runs
 * at speed 2. Otherwise they get Speed -1 and the animator runs at 0.5. On exit, Speed goes back
 * to 0 and the animator speed to 1.
 */
using UnityEngine;

public class CMakeRoadFaster : MonoBehaviour
{
    [SerializeField] private Running Pl, Ball;
    [SerializeField] private GameObject Player;
    public bool IsPlayerSuccThrow;
    private bool IsplayerIn;
    [SerializeField] private Animator m_Animator;
    private float animSpeed = 1;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces any Animator assigned in the Inspector with the first one under the player.
        m_Animator = Player.gameObject.GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // This is re-applied every frame while a collider is inside, so a change to
        // IsPlayerSuccThrow takes effect at once.
        if (IsplayerIn)
        {
            if (!IsPlayerSuccThrow)
            {
                MakeRoadSlower();
            }
            else
            {
                MakeRoadFaster();
            }
        }
    }

    public void MakeRoadFaster()
    {
            gameObject.GetComponent<Renderer>().material.color = Color.green;
            Pl.Speed = 1;
            Ball.Speed = 1;
            animSpeed = 2f;
            m_Animator.speed = animSpeed;
    }

    public void MakeRoadSlower()
    {

        Pl.Speed = -1;
        Ball.Speed = -1;
        animSpeed = .5f;
        m_Animator.speed = animSpeed;
    }


    /// <summary>
    /// Any collider entering counts, since no tag is checked here.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        IsplayerIn = true;
        if (!IsPlayerSuccThrow)
        {
            MakeRoadSlower();
        }
        else
        {
            MakeRoadFaster();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        Pl.Speed = 0;
        Ball.Speed = 0;
        animSpeed = 1;
        m_Animator.speed = animSpeed;
        IsplayerIn = false;
    }
}
