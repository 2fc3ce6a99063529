/*
 * Ends a race when the player or the AI enters this trigger. It plays the success particles and
 * sound and disables both Running components. Two seconds later it reloads the current scene if
 * the AI arrived, or moves on to the next scene if the player did.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CFinishLine : MonoBehaviour
{
    [SerializeField] private ParticleSystem SuccsesPartical;
    [SerializeField] private AudioClip succ;
    [SerializeField] private Running Player;
    [SerializeField] private Running AI;
    private AudioSource audioSource;
    public bool priority = false;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "AI" || other.gameObject.tag == "Player")
        {
            SuccsesPartical.Play();
            // Stopping the source first cuts off any clip it was playing before the one-shot
            // starts.
            audioSource.Stop();
            audioSource.PlayOneShot(succ);
            Player.GetComponent<Running>().enabled = false;
            AI.GetComponent<Running>().enabled = false;
            if (other.gameObject.tag == "AI")
            {
                Invoke("reLoad", 2f);
            }
            else if (other.gameObject.tag == "Player")
            {
                Invoke("newEp", 2f);
            }
        }
    }
    private void newEp()
    {
        // Cycles through build indices 0 to 2: from index 2 it goes back to 0.
        SceneManager.LoadScene((SceneManager.GetActiveScene().buildIndex + 1) % 3);
    }
    private void reLoad()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);

    }


}
