/*
 * Builds one stretch of floors from runtime level data and keeps them for resetting. Generate
 * places the sub-chunk at the given offset, creates each floor as a child and leaves the whole
 * object inactive for the parent chunk to show. Each floor rises half a unit and advances half a
 * platform width per index. Its platforms are instantiated in a row centred on the floor.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EndlessLevelGeneratorSubChunk : MonoBehaviour
{
    private float ChunkWidth { get { return LevelGenerator.PlatformWidth; } }
    private int ChunkEdgePadding { get { return LevelGenerator.LevelEdgePadding; } }

    public RuntimeLevelGenerationData RuntimeGenerationData { get; private set; }
    public List<LevelFloor> floors = new List<LevelFloor>();

    public MountainData MountainData {
        get { return EndlessLevelGenerator.Instance.MountainData; }
    }

    public static EndlessLevelGeneratorSubChunk Generate (RuntimeLevelGenerationData runtimeGenerationData, Vector3 offsetPosition, Transform parent) {
        GameObject subChunkGO = new GameObject("SubChunk", typeof(EndlessLevelGeneratorSubChunk));
        EndlessLevelGeneratorSubChunk subChunk = subChunkGO.GetComponent<EndlessLevelGeneratorSubChunk>();
        subChunk.transform.SetParent(parent);
        subChunk.transform.position = offsetPosition;
        subChunk.RuntimeGenerationData = runtimeGenerationData;
        int entries = subChunk.RuntimeGenerationData.Count;
        for (int i = 0; i < entries; i++) {
            subChunk.GenerateFloor(i, subChunk.RuntimeGenerationData.floors[i]);
        }
        subChunk.gameObject.SetActive(false);
        return subChunk;
    }

    /// <summary>
    /// Restores every floor; the parent chunk calls this when it is reactivated at a new position.
    /// </summary>
    public void Reset () {
        foreach (LevelFloor floor in floors) {
            floor.ResetToOriginalState();
        }
    }

    private LevelFloor GenerateFloor (int index, RuntimeLevelGenerationFloor floor) {
        Transform floorTransform = new GameObject(string.Format("Floor{0}", index), typeof(LevelFloor)).transform;
        floorTransform.SetParent(transform);
        // Floor 4 with a platform width of 2 sits 2 up and 4 forward of the sub-chunk origin.
        float height = index / 2f;
        floorTransform.position = new Vector3(0, height, index * ChunkWidth / 2f) + transform.position;
        LevelFloor levelPiece = floorTransform.GetComponent<LevelFloor>();
        levelPiece.index = index;
        for (int iPlatform = 0; iPlatform < floor.platforms.Count; iPlatform++) {
            var platformData = floor.platforms[iPlatform];
            ChunkPlatformData platformGenerationData = MountainData.GetPlatformById(platformData.uniqueId);
            // For a floor Length of 3 and width 2 the offset is 3, so three platforms land at x
            // −2, 0 and 2, centred on the floor.
            Vector3 centerOffset = Vector3.right * (floor.Length * ChunkWidth / 2f);
            Vector3 platformPosition = Vector3.right * (ChunkWidth * iPlatform + ChunkWidth / 2f) + floorTransform.position - centerOffset;
            Vector3 eulerRotation = platformGenerationData.GetRotation();
            GameObject platformGO = Instantiate(platformGenerationData.platformPrefab, platformPosition, Quaternion.Euler(eulerRotation));
            platformGO.name = platformGenerationData.platformName;
            platformGO.transform.SetParent(floorTransform);
            // Only platforms with a ChunkBasePlatform somewhere under them get a grid position
            // (column, floor index) and join the floor's platform list.
            ChunkBasePlatform chunkBasePlatform = platformGO.GetComponentInChildren<ChunkBasePlatform>();
            if (chunkBasePlatform != null) {
                chunkBasePlatform.position = new Vector2Int(iPlatform, index);
                if (platformGenerationData.randomPlatformTexture) {
                        chunkBasePlatform.SetPlatformTexture(MountainData.GetRandomBasePlatformTexture());
                }
                levelPiece.platforms.Add(chunkBasePlatform);
            }
            // Restores saved settings by reflection: the public field named in the platform data
            // is read from the first MonoBehaviour on the platform root, and that field type's
            // ReadJson method is invoked on the field's value with the stored JSON.
            if (platformGenerationData.hasSerializableObject) {
                MonoBehaviour component = platformGO.GetComponent<MonoBehaviour>();
                FieldInfo fieldInfo = component.GetType().GetField(platformGenerationData.serializableObject.propertyName);
                fieldInfo.FieldType.GetMethod("ReadJson").Invoke(fieldInfo.GetValue(component), new object[]{platformData.serializableObject.jsonData});
            }
        }
        floors.Add(levelPiece);
        return levelPiece;
    }
}
