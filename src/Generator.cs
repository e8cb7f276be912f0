/*
 * Builds level geometry chunk by chunk as a staircase. GenerateChunk reads a chunk's runtime
 * layout, creates a container under levelRoot and hands each floor to GenerateFloor. GenerateFloor
 * instantiates that floor's platform prefabs in a centred row and records the floor in floors.
 * Positions and global floor indexes both derive from lastFloorIndexOfLastChunk, which
 * GenerateChunk advances after each non-First chunk, so chunks must be generated in play order.
 * Floors of CommonReward and FinalReward chunks go to TryGenerateRewardFloor first and reach
 * GenerateFloor only when it returns false.
 */
using System.Collections.Generic;
using UnityEngine;

public class Generator : Singleton<Generator>
{
    public const float PlatformWidth = 1.4142f; // the square root of 2
    public const int LevelWidth = 5;
    public const int LevelEdgePadding = 2;

    #region Fields

    [SerializeField, HideInInspector]
    private Transform levelRoot;

    private int currentChunkIndex;
    /// <summary>
    /// Running count of floors placed by earlier non-First chunks; it offsets the next container's
    /// position, every floor's globalIndex and each platform's y coordinate.
    /// </summary>
    private int lastFloorIndexOfLastChunk;
    [HideInInspector]
    public List<ChunkFloor> floors = new List<ChunkFloor>();
    #endregion

    #region Properties
    private MountainData MountainData
    {
        get
        {
            return null;
        }
    }
    #endregion

    public void GenerateRandomLevel()
    {
    }

    private void GenerateChunk(ChunkData chunkData)
    {
        RuntimeChunkData runtimeChunkData = chunkData.ReadDataAsset();
        if (runtimeChunkData == null)
        {
            return;
        }

        Transform container = new GameObject(chunkData.NameWithId, typeof(Chunk)).transform;
        container.SetParent(levelRoot);
        // Each floor step rises 0.5 in y and advances PlatformWidth/2 in z; with 6 earlier floors
        // the container sits at y 3, z about 4.24.
        container.position = new Vector3(0, lastFloorIndexOfLastChunk / 2f, (lastFloorIndexOfLastChunk * PlatformWidth) / 2f);
        if (chunkData.type == ChunkType.First)
        {
            // A First chunk is pulled back by its own floor count so it ends where the next chunk
            // starts: with the counter at 0 and 3 floors, its floors sit at y -1.5, -1 and -0.5,
            // and the next container stays at 0.
            container.position -= new Vector3(0, runtimeChunkData.floors.Count / 2f, (runtimeChunkData.floors.Count * PlatformWidth) / 2f);
        }

        int chunkFloorsNumber = runtimeChunkData.floors.Count;
        int middleFloorIndex = chunkFloorsNumber / 2;
        for (int floorIndex = 0; floorIndex < chunkFloorsNumber; floorIndex++)
        {
            RuntimeChunkFloor floor = runtimeChunkData.floors[floorIndex];

            if (chunkData.type == ChunkType.CommonReward)
            {
                if (TryGenerateRewardFloor(floorIndex, chunkData.type, floor, container))
                {
                    continue;
                }
            }
            else if (chunkData.type == ChunkType.FinalReward)
            {
                if (TryGenerateRewardFloor(floorIndex, chunkData.type, floor, container))
                {
                    continue;
                }
            }
            GenerateFloor(floorIndex, floor, container);
        }

        // The counter grows by chunkData.floorCount rather than by the runtime floor list, and
        // First chunks leave it unchanged.
        if (chunkData.type != ChunkType.First)
        {
            lastFloorIndexOfLastChunk += chunkData.floorCount;
        }
    }

    private ChunkFloor GenerateFloor(int index, RuntimeChunkFloor floor, Transform holder)
    {
        Transform floorTransform = new GameObject("Floor" + index, typeof(ChunkFloor)).transform;
        floorTransform.SetParent(holder);
        floorTransform.position = new Vector3
            (0, index / 2f, (index * PlatformWidth) / 2f)
            + holder.position;

        ChunkFloor chunkFloor = floorTransform.GetComponent<ChunkFloor>();
        chunkFloor.localIndex = index;
        chunkFloor.globalIndex = lastFloorIndexOfLastChunk + index;

        for (int platformIndex = 0; platformIndex < floor.platforms.Count; platformIndex++)
        {
            RuntimeChunkPlatform platform = floor.platforms[platformIndex];
            ChunkPlatformData platformData = MountainData.GetPlatformById(platform.uniqueId);

            // Centres the row on x = 0: for a 5-platform floor the offset is about 3.54, so slot 0
            // lands near -2.83 and slot 4 near 2.83.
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
                // x is the slot index on this floor and y the global floor index.
                platformBase.position = new Vector2Int(platformIndex, lastFloorIndexOfLastChunk + index);

                if (platformData.randomPlatformTexture)
                {
                    platformBase.SetPlatformTexture(MountainData.GetRandomBasePlatformTexture());
                }

                chunkFloor.platforms.Add(platformBase);
            }

            if (platformData.hasSerializableObject)
            {
                // Reads the named public field of the first MonoBehaviour on the platform root and
                // calls that field's public ReadJson with the platform's stored JSON;
                // Type.GetField and GetMethod see only public members, and a null result throws on
                // the following line.
                MonoBehaviour platformManager = platformGameObject.GetComponent<MonoBehaviour>();
                System.Reflection.FieldInfo field = platformManager.GetType().GetField(platformData.serializableObject.propertyName);
                System.Reflection.MethodInfo method = field.FieldType.GetMethod("ReadJson");
                method.Invoke(field.GetValue(platformManager), new object[] { platform.serializableObject.jsonData });
            }
        }

        floors.Add(chunkFloor);

        return chunkFloor;
    }

    private bool TryGenerateRewardFloor(int floorIndex, ChunkType chunkType, RuntimeChunkFloor runtimeChunkFloor
        , Transform holder)
    {
        return true;
    }
}
