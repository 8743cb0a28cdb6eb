/*
 * Trigger zone that sends any ball tagged Player back to its tee and hisses.
 */
using UnityEngine;

public class BallKiller : MonoBehaviour 
{
    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.CompareTag("Player"))
        {
            var b = other.transform.root.gameObject.GetComponent<BallControl>();
            b.RespawnAtTee();
            b.audioScript.PlayHiss();
        }
    }
}
