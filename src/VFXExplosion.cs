/*
 * On Start, spawns sparks, smoke and an electricity effect over its own mesh at its position.
 */
using UnityEngine;

public class VFXExplosion : MonoBehaviour
{
    private void Start()
    {
        VFXManager.SpawnSparks(transform.position, Vector3.up, 1, 1);
        VFXManager.SpawnSmoke(transform.position, 300, 1);
        VFXManager.SpawnMeshElectricityEffect(GetComponent<MeshRenderer>(), 15, 1);
    }
}
