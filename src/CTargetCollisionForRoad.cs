using UnityEngine;

public class CTargetCollisionForRoad : MonoBehaviour
{
    [SerializeField] private CMakeRoadFaster MRF;
    [SerializeField] private GameObject road;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnCollisionEnter(Collision other)
    {
        // A player ball on this target speeds up the player road, and an AI ball slows it.
        if (other.gameObject.tag == "Ball")
        {
            road.GetComponent<Renderer>().material.color = Color.green;
            MRF.IsPlayerSuccThrow = true;
        }
        else if (other.gameObject.tag == "AIBall")
        {
            road.GetComponent<Renderer>().material.color = Color.red;
            MRF.IsPlayerSuccThrow = false;
        }
    }
}
