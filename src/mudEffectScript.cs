/*
 * Tints the shared dirt material darker while any collider is inside this trigger, setting it
 * again on every stay, and lighter on exit.
 */
using UnityEngine;

public class mudEffectScript: MonoBehaviour {
    public Material DirtEffect;

    public void OnTriggerEnter (Collider c)
    {
        DirtEffect.SetColor("_TintColor", new Color32(90, 75, 40, 64));

    }
    public void OnTriggerExit(Collider c)
    {
        DirtEffect.SetColor("_TintColor", new Color32(183, 164,123, 64));


    }
    public void OnTriggerStay(Collider c)
    {
        DirtEffect.SetColor("_TintColor", new Color32(90, 75, 40, 64));
    }

}
