/*
 * Reacting to the switch plays its destroy sound and starts the linked fan.
 */
using UnityEngine;

public class FanSwitch : NPCReactHandler {

    [SerializeField]
    private Fan ReactedFan;

    internal override void DoReactAction()
    {
        PlayDestroySound();
        ReactedFan.ActivateFan();
    }
}
