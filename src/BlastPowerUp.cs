/*
 * Switches on a shield that carries a point effector when the power-up fires, either for one frame
 * or, when holding is allowed, until release.
 */
using UnityEngine;
using System.Collections;

public class BlastPowerUp : PowerUp
{
    public GameObject shield;
    public float strength;
    public bool allowHold;
   
    private PointEffector2D effector;
    private bool once;

   
    //Instead of Start(), use Reset()
    public override void Reset()
    {
        base.Reset();
        once = false;
        effector = shield.GetComponent<PointEffector2D>();
    }

    protected override void Update()
    {
        //Only once, set the power for the blast!
        if (!once)
        {
            // Strength is applied on the first Update after each Reset, not in Reset itself.
            effector.forceMagnitude = GetStrength();
            once = true;
        }

        base.Update();
    }


    protected override void PowerUpAction()
    {
        shield.SetActive(true);
        if (!this.allowHold)
        {
            StartCoroutine(DisableNextFrame());
        }
    }

    protected override void PowerUpActionUp()
    {
        shield.SetActive(false);
    }

    IEnumerator DisableNextFrame()
    {
        // Waiting until the end of the frame lets the shield's effector act during the current
        // frame before it is hidden.
        yield return new WaitForEndOfFrame();
        shield.SetActive(false);
    }
}
