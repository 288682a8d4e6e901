/*
 * Pins the ball to its starting depth every frame and reacts to trigger colliders by tag, but only
 * while the Controller on "Barra" has stopGame false. "Hole" and "End" both call kill, and "Next"
 * either moves up a floor or ends the game.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
    private Vector3 offset;
    private Controller contr;
    private void Start()
    {
        offset = transform.position;
        contr = GameObject.Find("Barra").GetComponent<Controller>();
    }

    private void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, offset.z);

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Hole" && contr.stopGame == false)
        {
            contr.kill();
        }
        if (other.tag == "End" && contr.stopGame == false)
        {
            contr.kill();
        }
        if (other.tag == "Next" && contr.stopGame == false)
        {
            // For example, at floor 49 the ball still moves up a floor, and at floor 50 the game
            // ends.
            if (Controller.floor <= 49)
            {
                contr.OnFloorUP();
            }
            else
            {
                contr.OnEndGame();
            }
        }


    }
}
