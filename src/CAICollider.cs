using UnityEngine;

public class CAICollider : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// An obstacle pushes the AI 5 units back along its own local Z, opposite its running
    /// direction.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Obstacle")
        {
            transform.Translate(-new Vector3(0, 0, 5f));
        }
    }

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Ball")
        {
            gameObject.GetComponent<Running>().enabled = false;
            // The runner stays stopped for 5 seconds; another hit within that window schedules an
            // extra re-enable.
            Invoke("EnableRun", 5);
        }
    }

    private void EnableRun()
    {
        gameObject.GetComponent<Running>().enabled = true;
    }

}
