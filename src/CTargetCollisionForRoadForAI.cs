using UnityEngine;

public class CTargetCollisionForRoadForAI : MonoBehaviour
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
        // The roles are the reverse of CTargetCollisionForRoad: an AI ball hitting here sets the
        // flag true, and a player ball sets it false.
        if (other.gameObject.tag == "AIBall")
        {
            road.GetComponent<Renderer>().material.color = Color.green;
            MRF.IsPlayerSuccThrow = true;
        }
        else if (other.gameObject.tag == "Ball")
        {
            road.GetComponent<Renderer>().material.color = Color.red;
            MRF.IsPlayerSuccThrow = false;
        }
    }
}
