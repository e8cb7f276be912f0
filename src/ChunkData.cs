/*
 * Holds one level chunk as an asset: its ids, a 1-based mountain index, type, difficulty, floor
 * count and a JSON text asset. ReadDataAsset parses that JSON into RuntimeChunkData and keeps the
 * result in the RuntimeChunkData property. WriteDataAsset checks the row lengths of the floors it
 * is given and then records the floor count. GetNeighborEmptyPlatformPosition reads the cached
 * RuntimeChunkData, so ReadDataAsset must have succeeded before it is called.
 */
using System;
using System.IO;
using UnityEngine;

public class ChunkData : ScriptableObject
{
    public string chunkName;

    [SerializeField]
    [HideInInspector]
    private int uniqueId;

    [SerializeField]
    [HideInInspector]
    private int localId;

    public int mountainId;

    public TextAsset jsonDataTextAsset;

    public RuntimeChunkData RuntimeChunkData { get; private set; }

    public ChunkType type;

    public LevelDifficult difficult;

    public int floorCount;

    public string Name
    {
        get
        {
            // A null or empty chunkName falls back to the difficulty enum's name.
            if (string.IsNullOrEmpty(chunkName))
            {
                return difficult.ToString();
            }
            else
            {
                return chunkName;
            }
        }
    }
    public string NameWithId
    {
        get
        {
            // For example, Name "Hard" and UniqueId 12 give "Hard (12)".
            return string.Format("{0} ({1})", Name, UniqueId);
        }
    }
    public int UniqueId
    {
        get
        {
            return uniqueId;
        }
    }
    public int LocalId
    {
        get
        {
            return localId;
        }
    }
    public MountainData MountainData
    {
        get
        {
            // mountainId is 1-based: mountainId 1 reads MountainsData[0], so it must be at least
            // 1.
            return MountainsAdministrator.MountainsData[mountainId - 1];
        }
    }

    public static ChunkData Create(int localId, int uniqueId, int mountainId, UnityEngine.Object parentObject, string jsonDataTextAssetSavePathInResources)
    {
        // The instance is created in memory only, named "Chunk_" plus the unique id;
        // jsonDataTextAsset is not assigned here.
        var instance = ScriptableObject.CreateInstance<ChunkData>();
        instance.name = "Chunk_" + uniqueId;

        instance.localId = localId;
        instance.uniqueId = uniqueId;
        instance.mountainId = mountainId;

        instance.CreateJsonDataAsset(jsonDataTextAssetSavePathInResources, "Chunk_" + uniqueId);
        return instance;
    }

    public void Delete()
    {
    }

    public void CreateJsonDataAsset(string savePathInResources, string fileName)
    {
        string path = MountainsAdministratorPaths.ResourcesPath + '/' + savePathInResources;
        // The folder under ResourcesPath is created only when it is missing;
        // Directory.CreateDirectory also creates any missing parent folders.
        if (!Directory.Exists(path))
            Directory.CreateDirectory(path);
    }
    public RuntimeChunkData ReadDataAsset()
    {
        // The parsed result is also kept in the RuntimeChunkData property, which
        // GetNeighborEmptyPlatformPosition reads; the null check catches a parse that yields no
        // object.
        RuntimeChunkData = JsonUtility.FromJson<RuntimeChunkData>(jsonDataTextAsset.text);

        if (RuntimeChunkData == null)
        {
            Debug.LogError(string.Format("Cannot read {0} from json. Check if json is empty.", NameWithId));
            return null;
        }

        return RuntimeChunkData;
    }
    public void WriteDataAsset(RuntimeChunkData runtimeChunkData)
    {
        if (runtimeChunkData == null)
            throw new Exception(string.Format("Data cannot be null."));

        // Rows alternate in length: 0-based even floors must match floor 0 and odd floors must
        // match floor 1. For example, lengths 5,4,5,4 pass, while 5,4,6 throws "Floor 3 its
        // longer". With one floor or none, nothing is checked.
        if (runtimeChunkData.floors.Count > 1)
        {
            int floorEvenLength = runtimeChunkData.floors[0].Length;
            int floorNotEvenLength = runtimeChunkData.floors[1].Length;

            for (var i = 0; i < runtimeChunkData.floors.Count; i++)
            {
                var floorLength = runtimeChunkData.floors[i].Length;

                if (i % 2 == 0 && floorLength != floorEvenLength)
                    throw new Exception(string.Format("Floor {0} its {1} than it should be.", i + 1, floorLength > floorEvenLength ? "longer" : "shorter"));

                if (i % 2 != 0 && floorLength != floorNotEvenLength)
                    throw new Exception(string.Format("Floor {0} its {1} than it should be.", i + 1, floorLength > floorNotEvenLength ? "longer" : "shorter"));
            }
        }

        // This line is reached only after every floor passes, so a throw leaves the previous
        // floorCount in place.
        floorCount = runtimeChunkData.floors.Count;
    }

    Vector2Int GetNeighborEmptyPlatformPosition(Vector2Int platformPosition)
    {
        Vector2Int[] neigbours = new Vector2Int[4];

        // Rows are offset by parity, so the diagonal neighbours depend on y. On odd rows they sit
        // at x and x+1; on even rows at x-1 and x. For example, (3,2) checks (2,3), (3,3), (2,1)
        // and (3,1), while (3,1) checks (3,2), (4,2), (3,0) and (4,0).
        neigbours[0] = new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x : platformPosition.x - 1, platformPosition.y + 1);
        neigbours[1] = new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x + 1 : platformPosition.x, platformPosition.y + 1);

        neigbours[2] = new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x : platformPosition.x - 1, platformPosition.y - 1);
        neigbours[3] = new Vector2Int(platformPosition.y % 2 != 0 ? platformPosition.x + 1 : platformPosition.x, platformPosition.y - 1);

        // The first empty neighbour found in array order, both above first and then both below, is
        // returned; Vector2Int.zero also stands for no empty neighbour.
        for (int i = 0; i < neigbours.Length; i++)
        {
            var neighborData = RuntimeChunkData.GetPlatform(neigbours[i]);
            var isEmpty = MountainData.GetPlatformById(neighborData.uniqueId).genericType == GenericLevelPlatformType.EMPTY;

            if (!isEmpty)
            {
                if (i == 3)
                {
                    return Vector2Int.zero;
                }
            }
            else
            {
                return neigbours[i];
            }
        }

        return Vector2Int.zero;
    }
}

[System.Serializable]
public class ChunkDifficultProbability
{
    public LevelDifficult difficult;
    public int probability;
}
