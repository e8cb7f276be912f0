/*
 * An editor tool that converts chunk JSON texts into level layouts. The text at each index is
 * parsed as RuntimeChunkData, and each platform's uniqueId is looked up in the first mountain's
 * platform list. The rebuilt floors then go to WriteDataAsset of the LevelGenerationData at the
 * same index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerationDataParser : MonoBehaviour
{
    public List<LevelGenerationData> levelsGenerationData = new List<LevelGenerationData>();
    public List<TextAsset> chunksTexts = new List<TextAsset>();

    [ContextMenu("Parse All")]
    public void ParseAll()
    {
        // The two lists are paired by index, so chunksTexts needs at least as many entries as
        // levelsGenerationData.
        for (int i = 0; i < levelsGenerationData.Count; i++)
        {
            RuntimeChunkData chunkData = JsonUtility.FromJson<RuntimeChunkData>(chunksTexts[i].text);
            RuntimeLevelGenerationData levelGenerationData = new RuntimeLevelGenerationData();

            for (int j = 0; j < chunkData.floors.Count; j++)
            {
                RuntimeChunkFloor chunkFloor = chunkData.floors[j];

                RuntimeLevelGenerationFloor levelGenerationFloor = new RuntimeLevelGenerationFloor();

                for (int l = 0; l < chunkFloor.platforms.Count; l++)
                {
                    RuntimeChunkPlatform chunkPlatform = chunkFloor.platforms[l];

                    // Platform ids are looked up in MountainsData[0] whatever mountain the target
                    // asset belongs to.
                    RuntimeLevelGenerationPlatform levelGenerationPlatform = new RuntimeLevelGenerationPlatform(MountainsAdministrator.MountainsData[0].GetPlatformById(chunkPlatform.uniqueId));

                    levelGenerationFloor.platforms.Add(levelGenerationPlatform);
                }

                levelGenerationData.floors.Add(levelGenerationFloor);
            }

            levelsGenerationData[i].WriteDataAsset(levelGenerationData);

        }
    }
}
