/*
 * On a trigger hit by an object tagged "Car", tells its CarController to explode unless it is
 * already exploding, and sets hasExploded.
 */
using UnityEngine;

public class NukeController : MonoBehaviour
{
    private bool hasExploded = false;

    private void OnTriggerEnter(Collider other) {

        if (other.tag == "Car") {
            var carController = other.gameObject.GetComponent<CarController>();

            if (!carController.IsExploding()) {
                hasExploded = true;
                other.GetComponent<CarController>().Explode();
            }
           
        }
       
    }
}
