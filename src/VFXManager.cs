/*
 * Singleton that spawns particle effects with matching sounds. Each static Spawn method
 * instantiates a prefab, scales it and plays it, then attaches an AudioSource for the clip and
 * schedules the object's destruction. All of them read prefabs and clips from instance, so Awake
 * must have run first.
 */
using UnityEngine;

public class VFXManager : MonoBehaviour{
	public static VFXManager instance { get; private set; }

	[SerializeField]
	private AudioClip smokeSound;

	[SerializeField]
	private AudioClip sparksSound;

	[SerializeField]
	private AudioClip electricitySound;

	[SerializeField]
	private ParticleSystem smokePrefab;

	[SerializeField]
	private ParticleSystem sparksPrefab;

	[SerializeField]
	private ParticleSystem electricityPrefab;
	
	public static void SpawnSparks(Vector3 position, Vector3 explosionNormal, float intensity, float scale = 1.0f){
		// The orthogonal vector is used as forward and the normal as up, so the effect's up axis
		// points along explosionNormal.
		var obj = Instantiate(instance.sparksPrefab, position, Quaternion.LookRotation(GetAnyOrthogonalNormalized(explosionNormal), explosionNormal));
		var main = obj.main;
		// intensity multiplies the prefab's start size, for example 2 doubles it; scale is applied
		// separately through the transform.
		main.startSizeMultiplier *= intensity;
		obj.transform.localScale = Vector3.one * scale;
		obj.Play();
		PlaySound(instance.sparksSound, obj.gameObject);
		// Sparks last for the prefab's own duration, while the other effects use the duration the
		// caller passes.
		Destroy(obj.gameObject, obj.main.duration);
	}

	public static void SpawnSmoke(Vector3 position, float duration, float scale = 1.0f){
		var obj = Instantiate(instance.smokePrefab, position, Quaternion.identity);
		obj.transform.localScale = Vector3.one * scale;
		obj.Play();
		PlaySound(instance.smokeSound, obj.gameObject);
		Destroy(obj.gameObject, duration);
	}

	public static void SpawnMeshElectricityEffect(MeshRenderer meshRenderer, float duration, float scale = 1.0f){
		var obj = Instantiate(instance.electricityPrefab, meshRenderer.transform.position, Quaternion.identity);
		var shape = obj.shape;
		shape.meshRenderer = meshRenderer;
		obj.transform.localScale = Vector3.one * scale;
		obj.Play();
		PlaySound(instance.electricitySound, obj.gameObject);
		Destroy(obj.gameObject, duration);
	}

	private void Awake(){
		if(instance != null){
			Debug.LogError("Multiple instances of VFXManager detected. Destroying this instance.");
			Destroy(gameObject);
			
		}else{
			instance = this;
		}
    }

    private static void PlaySound(AudioClip clip, GameObject gameObject){
		if(clip != null){
			// The source lives on the effect object, so it is destroyed along with it.
			AudioSource audioSource = gameObject.AddComponent<AudioSource>();
			audioSource.clip = clip;
			audioSource.Play();
		}
    }

    private static Vector3 GetAnyOrthogonalNormalized(Vector3 vector){
	    // Crosses with an axis the vector is not parallel to, so any nonzero input gives a nonzero
	    // result; e.g. (0,1,0) fails both tests and is crossed with forward, giving (1,0,0).
	    if(Mathf.Abs(vector.x) < Mathf.Abs(vector.y) && Mathf.Abs(vector.x) < Mathf.Abs(vector.z))
		    return Vector3.Cross(vector, Vector3.right).normalized;
	    else if(Mathf.Abs(vector.y) < Mathf.Abs(vector.z))
		    return Vector3.Cross(vector, Vector3.up).normalized;
	    else
		    return Vector3.Cross(vector, Vector3.forward).normalized;
    }
}
