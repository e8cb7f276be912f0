/*
 * Builds a whole level from the loaded LevelData in one pass. GenerateLevel creates a new
 * GameObject carrying this component and runs DoGenerateLevel, which takes the runtime generation
 * data, recreates a Root child and calls GenerateFloor for each floor in order. Each floor becomes
 * a LevelFloor placed on a staircase measured from LevelGenerationData.SpawnFloorIndex, and its
 * platforms are instantiated in a centred row. The base platforms are listed per floor so that
 * GetChunkBasePlatform can address them by slot and floor.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelGenerator : Singleton<LevelGenerator>
{
    public const float PlatformWidth = 1.4142f; // the square root of 2
    public const int LevelEdgePadding = 2;

    private Transform levelRoot;
    public List<LevelFloor> floors = new List<LevelFloor>();

    private LevelData LevelData
    {
        get { return GameManager.LoadedLevelData; }
    }
    public RuntimeLevelGenerationData RuntimeGenerationData { get; private set; }

    public static void GenerateLevel()
    {
        LevelGenerator generator = new GameObject("LevelGenerator", typeof(LevelGenerator)).GetComponent<LevelGenerator>();
        generator.DoGenerateLevel();
    }

    private void DoGenerateLevel()
    {
        RuntimeGenerationData = LevelData.GetRuntimeLevelGenerationData();
        // If this instance has already built a root, it is destroyed immediately so the new floors
        // are not mixed with old objects.
        if (levelRoot != null)
        {
            DestroyImmediate(levelRoot.gameObject);
        }
        levelRoot = new GameObject("Root").transform;
        levelRoot.SetParent(transform);
        
        int floorsCount = RuntimeGenerationData.floors.Count;
        for (int floorIndex = 0; floorIndex < floorsCount; floorIndex++)
        {
            GenerateFloor(floorIndex, RuntimeGenerationData.floors[floorIndex]);
        }
    }

    private void GenerateFloor(int index, RuntimeLevelGenerationFloor floor)
    {
        Transform floorTransform = new GameObject(string.Format("Floor{0}", index), typeof(LevelFloor)).transform;
        floorTransform.SetParent(levelRoot);

        // Floors below the spawn floor stay at height 0 but still step back in z; if
        // SpawnFloorIndex were 2, floor 0 would sit at y 0, z about -1.41, and floor 4 at y 1, z
        // about 1.41.
        float floorHeight = index < LevelGenerationData.SpawnFloorIndex ? 0 : (index - LevelGenerationData.SpawnFloorIndex) / 2f;
        floorTransform.position = new Vector3(0, floorHeight, ((index - LevelGenerationData.SpawnFloorIndex) * PlatformWidth) / 2);

        LevelFloor chunkFloor = floorTransform.GetComponent<LevelFloor>();
        chunkFloor.index = index;

        for (int platformIndex = 0; platformIndex < floor.platforms.Count; platformIndex++)
        {
            RuntimeLevelGenerationPlatform platform = floor.platforms[platformIndex];
            ChunkPlatformData platformData = LevelData.MountainData.GetPlatformById(platform.uniqueId);

            Vector3 centerOffset = Vector3.right * ((floor.Length * PlatformWidth) / 2);
            Vector3 platformPosition = Vector3.right * (PlatformWidth * platformIndex + PlatformWidth / 2)
                + floorTransform.position - centerOffset;

            Vector3 platformRotation = platformData.GetRotation();
            GameObject platformGameObject = Instantiate(platformData.platformPrefab, platformPosition, Quaternion.Euler(platformRotation));
            platformGameObject.name = platformData.platformName;
            platformGameObject.transform.SetParent(floorTransform);

            ChunkBasePlatform platformBase = platformGameObject.GetComponentInChildren<ChunkBasePlatform>();
            if (platformBase != null)
            {
                // x is the number of base platforms already listed, not the slot index, so it
                // equals this platform's index in chunkFloor.platforms and GetChunkBasePlatform
                // finds it even when some prefabs carry no ChunkBasePlatform.
                platformBase.position = new Vector2Int(chunkFloor.platforms.Count, index);

                if (platformData.randomPlatformTexture)
                {
                    platformBase.SetPlatformTexture(LevelData.MountainData.GetRandomBasePlatformTexture());
                }

                chunkFloor.platforms.Add(platformBase);
            }

            if (platformData.hasSerializableObject)
            {
                MonoBehaviour platformManager = platformGameObject.GetComponent<MonoBehaviour>();
                System.Reflection.FieldInfo field = platformManager.GetType().GetField(platformData.serializableObject.propertyName);
                System.Reflection.MethodInfo method = field.FieldType.GetMethod("ReadJson");
                method.Invoke(field.GetValue(platformManager), new object[] { platform.serializableObject.jsonData });
            }
        }

        floors.Add(chunkFloor);
    }

    public ChunkBasePlatform GetChunkBasePlatform(Vector2Int position)
    {
        // y picks the floor in generation order and x the base platform within it; either one out
        // of range throws ArgumentOutOfRangeException.
        return floors[position.y].platforms[position.x];
    }
}
