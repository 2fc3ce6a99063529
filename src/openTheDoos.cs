using UnityEngine;

public class openTheDoos : MonoBehaviour
{
    [SerializeField] private Animator MyAnimator;
    public bool DoorIsClose = true;



    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void opener()
    {
        if (DoorIsClose)
        {
            // The parameter stays true and CloseDoor is never reset; the Animator controller
            // decides how the two interact.
            MyAnimator.SetBool("OpenDoor", true);
            DoorIsClose = false;
        }
    }

    public void Closer()
    {
        if (!DoorIsClose)
        {
            MyAnimator.SetBool("CloseDoor", true);
            DoorIsClose = true;
        }
    }


}
