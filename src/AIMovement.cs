using UnityEngine;

public class AIMovement : MonoBehaviour
{ 
    private GameManager gm;
    private float maxSpeed;
    private float minSpeed;
    //variables created to restrict the ship in a certain speed

    private Rigidbody rigidBody;
    //refrence to the rigidbody component of the alien


    void Start()
    {
        // Needs a GameManager in the scene; otherwise gm stays null and Update throws.
        gm = FindObjectOfType<GameManager>();

        rigidBody = gameObject.GetComponent<Rigidbody>();

    }
    //Start is called before the first frame update
    //Finds the GameObject of type GameManager and assigns the null gm variable it to be used
    //Gets and assigns the ridigbody component of the Alien to the Variable rigidbody

    void Update()
    {
        // Uses the limits read on the previous frame, so on the first frame both are 0 and
        // velocity is 0.
        rigidBody.velocity = new Vector3(Random.Range(minSpeed, maxSpeed), 0, 0);
        maxSpeed = gm.maxSpeed;
        minSpeed = gm.minSpeed;

    }
    //Update is called once in each frame
    //Velocity is set to a random speed within the range that the game manager restricts
    //maxSpeed variable gets its value assigned from the gm object
    //minSpeed variable gets its value assigned from the gm object


    private void OnCollisionEnter2D(Collision2D other)
    {
        
        
    }
    
}
