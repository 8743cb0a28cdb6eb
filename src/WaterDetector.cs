/*
 * Water trigger: on entry a Rigidbody2D makes the parent Water splash at this x with a force of
 * vertical velocity times mass times 0.2. While inside, the body's drag is 2, and it is reset to 0
 * on exit.
 */
using UnityEngine;

public class WaterDetector : MonoBehaviour {


    void OnTriggerEnter2D(Collider2D Hit) {
        if (Hit.GetComponent<Rigidbody2D>() != null) {
            transform.parent.GetComponent<Water>().Splash(transform.position.x, Hit.GetComponent<Rigidbody2D>().velocity.y * (Hit.GetComponent<Rigidbody2D>().mass * 0.2f));
        }
    }

    void OnTriggerStay2D(Collider2D Hit) {
        if (Hit.GetComponent<Rigidbody2D>() != null) {
            Hit.attachedRigidbody.drag = 2f;
        }
    }

    void OnTriggerExit2D(Collider2D Hit) {
        if (Hit.GetComponent<Rigidbody2D>() != null) {
            Hit.attachedRigidbody.drag = 0f;
        }
    }
}
