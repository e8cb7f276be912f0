/*
 * Turns editor-set tables into one difficulty per generated chunk. ChunksGenerationSettings walks
 * chunk numbers from 1 to chunkGenerationCount. For each number it takes the first
 * ChunkGenerationSettings whose inclusive chunkRange holds it, and that entry draws a
 * LevelDifficult from its weighted rows.
 */
using System.Collections.Generic;

[System.Serializable]
public class ChunkGenerationSettings
{
    public IntRange chunkRange;  // Rango para cada chunk (chunk count range)
    public List<ChunkDifficultProbability> difficultProbabilities = new List<ChunkDifficultProbability>();

    public bool ChunkInRange(int chunk)
    {
        return chunkRange.InRange(chunk);
    }

    public LevelDifficult GetDifficult()
    {
        // One weighted entry per probability row, in list order, is handed to ExtendedRandom.Value
        // for the draw.
        RandomElement<LevelDifficult>[] randomDifficulties = new RandomElement<LevelDifficult>[difficultProbabilities.Count];

        for (int i = 0; i < difficultProbabilities.Count; i++)
        {
            ChunkDifficultProbability probability = difficultProbabilities[i];
            randomDifficulties[i] = new RandomElement<LevelDifficult>(probability.difficult, probability.probability);
        }

        return ExtendedRandom.Value(randomDifficulties);
    }
}

[System.Serializable]
public class ChunksGenerationSettings
{
    public int chunkGenerationCount;
    public List<ChunkGenerationSettings> settings = new List<ChunkGenerationSettings>();

    public LevelDifficult[] GetChunkDifficulties()
    {
        LevelDifficult[] result = new LevelDifficult[chunkGenerationCount];

        // Chunk numbers are 1-based, so result[0] holds chunk 1's difficulty; a count of zero
        // gives an empty array.
        for (int i = 0; i < chunkGenerationCount; i++)
        {
            ChunkGenerationSettings chunkSetting = GetChunkGenerationSettingForChunk(i + 1);
            result[i] = chunkSetting.GetDifficult();
        }

        return result;
    }

    private ChunkGenerationSettings GetChunkGenerationSettingForChunk(int chunk)
    {
        // List.Find returns the first match in list order, so where ranges overlap the earlier
        // entry wins.
        return settings.Find((setting) => setting.ChunkInRange(chunk));
    }
}
