using UnityEngine;

public class CAITargetCollision : MonoBehaviour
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
        // Only the first AI ball hit on a closed door counts; later hits do nothing.
        if (open.DoorIsClose && other.gameObject.tag == "AIBall")
        {
            open.opener();
            open.DoorIsClose = false;
        }
    }

}
