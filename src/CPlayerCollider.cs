using UnityEngine;

public class CPlayerCollider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Obstacle")
        {
            transform.Translate(-new Vector3(0, 0, 5f));
        }
    }



    private void OnCollisionEnter(Collision other)
    {
        // Only AI balls stun the player; player balls are tagged "Ball".
        if (other.gameObject.tag == "AIBall")
        {
            gameObject.GetComponent<Running>().enabled = false;
            Invoke("EnableRun", 5);
        }
    }

    private void EnableRun()
    {
        gameObject.GetComponent<Running>().enabled = true;
    }

}
