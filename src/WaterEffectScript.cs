/*
 * While any collider is inside this trigger, the terrain loses its physic material and the water
 * effect shows; exit restores the sand material and hides the effect.
 */
using UnityEngine;

public class WaterEffectScript : MonoBehaviour {
    public TerrainCollider Terrain;
    public PhysicMaterial sand_physic;
    public GameManager Gamemanger;
    public void OnTriggerEnter(Collider c)
    {
        Terrain.material = null;
        Gamemanger.WaterEffect.SetActive(true);
    }
    public void OnTriggerExit(Collider c)
    {
        Gamemanger.WaterEffect.SetActive(false);
        Terrain.material = sand_physic;
       
    }
    public void OnTriggerStay(Collider c)
    {
        Gamemanger.WaterEffect.SetActive(true);
        Terrain.material = null;

    }
}
