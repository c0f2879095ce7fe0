/*
 * Stops this body on trigger contact with a player of the other team. The opponent tag is worked
 * out from this object's own tag.
 */
using UnityEngine;

public class playerCollision : MonoBehaviour
{


    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnTriggerEnter(Collider other)
    {
        // A "teammate" reacts to "opposition"; any other tag treats "teammate" as the opponent.
        if (other.tag == (tag == "teammate" ? "opposition" : "teammate"))
        {
            Rigidbody myBody = GetComponent<Rigidbody>();
            float myBodySpeed = myBody.velocity.magnitude;

            Rigidbody otherPersonsBody = other.GetComponent<Rigidbody>();
            float otherPersonsBodySpeed = otherPersonsBody.velocity.magnitude;

            myBody.velocity = Vector3.zero;
        }
    }
}
