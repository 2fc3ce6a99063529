/*
 * Aims and throws the ball with the mouse. While the left button is held, the cursor's offset from
 * the screen centre sets the launch velocity, and eight Top markers preview the arc. Releasing the
 * button fires the ball, removes the markers and destroys this component.
 */
using UnityEngine;

public class Throw : MonoBehaviour
{

    [SerializeField] private float ZPower = 5, YPower = 5, XPower = 5;
    [SerializeField] private Top AimTracker;
    private Rigidbody RigidBody;
    private Top[] Clone;
    private bool IsAimReadyForScene = true;
    private float X;
    private Vector3[] KonumVectorArr;
    private Vector3[] HizVectorArr;
    private float Y;
    private float TMPX, TMPY;
    private Vector3 VelocityVector;

    // Start is called before the first frame update
    void Start()
    {
        // Sets gravity to -1 in y for the whole scene; the preview below uses this same value.
        Physics.gravity = new Vector3(0, -1, 0);
        KonumVectorArr = new Vector3[9];
        HizVectorArr = new Vector3[9];
        Clone = new Top[9];
        RigidBody = GetComponent<Rigidbody>();
    }

    // Update is called once per frame
    void Update()
    {
        ThrowEvent();
    }

    private void ThrowEvent()
    {
        if (Input.GetMouseButton(0))
        {
            Debug.Log(Input.mousePosition.x);
            Debug.Log(Input.mousePosition.y);

            // Offsets the cursor so that the screen's centre means a straight throw.
            X = Input.mousePosition.x - Screen.width / 2f;
            Y = Input.mousePosition.y - Screen.height / 2f;
            // For example, a cursor 100 px right of centre, with fixedDeltaTime 0.02 and XPower 5,
            // gives an x velocity of 10; z always equals ZPower.
            VelocityVector = new Vector3(X * Time.fixedDeltaTime * XPower, Y * Time.fixedDeltaTime * YPower, ZPower);
            HizVectorArr[0] = VelocityVector;
            KonumVectorArr[0] = transform.position;

            if (IsAimReadyForScene)
            {
                IsAimReadyForScene = false;
                for (int i = 0; i <= 7; i++)
                {

                    // Steps the arc at 0.2 s intervals: with gravity (0,-1,0), each step lowers
                    // the y velocity by 0.2. Marker i sits at step i+1.
                    HizVectorArr[i + 1] = HizVectorArr[i] + Physics.gravity * 0.2f;
                    KonumVectorArr[i + 1] = KonumVectorArr[i] + HizVectorArr[i] * 0.2f;
                    Clone[i] = Instantiate(AimTracker, KonumVectorArr[i + 1], transform.rotation);
                }
            }
            // When the aim changes, the markers are removed and a redraw is flagged for the next
            // frame.
            if (TMPX != X || TMPY != Y)
            {
                for (int i = 0; i <= 7; i++)
                {
                    Destroy(Clone[i].gameObject);
                }
                IsAimReadyForScene = true;
                TMPX = X;
                TMPY = Y;
            }


        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Clone has nine slots, but only indices 0 to 7 are ever filled.
            for (int i = 0; i <= 7; i++)
            {
                Destroy(Clone[i].gameObject);
            }
            RigidBody.useGravity = true;
            RigidBody.velocity = VelocityVector;
            Destroy(GetComponent<MeshRenderer>(), 3f);
            // Removing this component stops further ThrowEvent calls, so each ball is thrown only
            // once.
            Destroy(this);
        }

    }

}
