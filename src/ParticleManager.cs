/*
 * Keeps a fixed pool of inactive ParticleSystem copies for each key and plays an effect by waking
 * a free copy. Awake fills the pools from ParticleManagerData. The static PlayParticle reaches the
 * scene's manager through Instance, so it only finds keys after that Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParticleManager : MonoBehaviour
{
    private static ParticleManager instance;

    public Dictionary<string, List<ParticleSystem>> particles = new Dictionary<string, List<ParticleSystem>>();

    #region Properties

    private static ParticleManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The lookup result is cached; with no manager in the scene an error is logged and
                // null is returned, so the caller then throws.
                instance = FindObjectOfType<ParticleManager>();

                if (instance == null)
                {
                    Debug.LogError($"Particle Manager din't found in scene.");
                }
            }
            return instance;
        }
    }

    #endregion

    private void Awake()
    {
        int poolCount = ParticleManagerData.PoolCount;
        foreach (ParticleManagerElement item in ParticleManagerData.Particles)
        {
            List<ParticleSystem> poolParticles = new List<ParticleSystem>();
            for (int poolIndex = 0; poolIndex < poolCount; poolIndex++)
            {
                // PoolCount copies per entry, parented to this manager and named by key; a
                // repeated key makes Dictionary.Add throw.
                ParticleSystem instantiatedParticle = Instantiate(item.particleSystem, transform);
                instantiatedParticle.gameObject.name = item.key;
                poolParticles.Add(instantiatedParticle);
                instantiatedParticle.gameObject.SetActive(false);
            }
            particles.Add(item.key, poolParticles);
        }
    }

    public static void PlayParticle(string particleKey, Vector3 position, Quaternion rotation)
    {
        if (!Instance.particles.ContainsKey(particleKey))
        {
            Debug.LogErrorFormat("{0} not found in particles dictionary", particleKey);
            return;
        }

        List<ParticleSystem> particles = Instance.particles[particleKey];
        // Takes the first inactive copy; when every copy for the key is active, the call does
        // nothing.
        foreach (ParticleSystem particle in particles)
        {
            if (!particle.gameObject.activeSelf)
            {
                particle.transform.SetPositionAndRotation(position, rotation);
                particle.gameObject.SetActive(true);
                break;
            }
        }
    }
}
