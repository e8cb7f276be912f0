/*
 * Asset holding the particle pool settings, read through static accessors that load it lazily from
 * Resources at Others/ParticleManagerData; PoolCount and Particles feed ParticleManager.Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ParticleManagerData", menuName = "Other Managers/Particle Manager Data", order = 3000)]
public class ParticleManagerData : ScriptableObject
{
    public const string PathInResources = "Others/ParticleManagerData";

    public int poolCount;
    public List<ParticleManagerElement> particles = new List<ParticleManagerElement>();

    private static ParticleManagerData instance;

    #region Properties
    private static ParticleManagerData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<ParticleManagerData>(PathInResources);

                // A missing asset is only logged; PoolCount and Particles then throw on the null
                // instance.
                if (instance == null)
                {
                    Debug.LogErrorFormat("Particle Manager Data din't found in {0}", PathInResources);
                }
            }
            return instance;
        }
    }
    public static int PoolCount
    {
        get { return Instance.poolCount; }
    }
    public static List<ParticleManagerElement> Particles
    {
        get { return Instance.particles; }
    }
    #endregion
}

[Serializable]
public class ParticleManagerElement
{
    /// <summary>
    /// Dictionary key used by PlayParticle; it also names each pooled copy.
    /// </summary>
    public string key;
    public ParticleSystem particleSystem;
}
