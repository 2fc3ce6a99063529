using UnityEngine;

public class TargetCollision : MonoBehaviour
{
    [SerializeField] private openTheDoos open;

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
        // Opens the door once for a player ball; the flag is also cleared inside opener.
        if (open.DoorIsClose && other.gameObject.tag == "Ball")
        {
            open.opener();
            open.DoorIsClose = false;
        }
    }
}
