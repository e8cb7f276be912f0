/*
 * Represents one level as a chain of sub-chunks that are shown and hidden one at a time. Generate
 * reads the level's sub-data, places each sub-chunk one floor step past the previous one's last
 * floor, and either leaves the chunk inactive or shows its first sub-chunk. Enable reveals the
 * next sub-chunk and keeps only it and its predecessor active. Disable hides the earliest active
 * one; after the last, it deactivates the chunk and rewinds the counter, so a later Enable moves
 * and resets it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EndlessLevelGeneratorChunk : MonoBehaviour
{
    private float ChunkWidth { get { return LevelGenerator.PlatformWidth; } }
    private int ChunkEdgePadding { get { return LevelGenerator.LevelEdgePadding; } }

    public LevelGenerationData GenerationData { get; private set; }
    public RuntimeLevelGenerationData FullRuntimeGenerationData { get; private set; }
    public List<RuntimeLevelGenerationData> SubRuntimeGenerationData { get; private set; }
    public List<EndlessLevelGeneratorSubChunk> subChunks = new List<EndlessLevelGeneratorSubChunk>();
    public EndlessLevelGeneratorSubChunk LastSubChunk { get { return subChunks[subChunks.Count - 1]; } }

    public MountainData MountainData {
        get { return EndlessLevelGenerator.Instance.MountainData; }
    }

    /// <summary>
    /// The point one floor step past the final floor, where the next chunk is placed; with a
    /// platform width of 2 it lies 0.5 up and 1 forward of that floor, the same step GenerateFloor
    /// uses between floors.
    /// </summary>
    public Vector3 ConnectionPosition {
        get {
            int endChunk = subChunks.Count - 1;
            int endLevelFloor = subChunks[endChunk].floors.Count - 1;
            return subChunks[endChunk].floors[endLevelFloor].transform.position + new Vector3(0, 0.5f, ChunkWidth / 2f); 
        }
    }

    /// <summary>
    /// Index of the next sub-chunk Enable will show; it equals subChunks.Count once all have been
    /// shown.
    /// </summary>
    private int currentActiveChunk = 0;
    public EndlessLevelGeneratorSubChunk LastEnabledChunk { get; private set; }

    private void OnDrawGizmos () {
        Gizmos.DrawWireSphere(ConnectionPosition, 1f);
    }

    public static EndlessLevelGeneratorChunk Generate (LevelGenerationData generationData, Transform parent, bool activeState) {
        GameObject chunkGO = new GameObject("Chunk_" + generationData.UniqueId, typeof(EndlessLevelGeneratorChunk));
        EndlessLevelGeneratorChunk chunk = chunkGO.GetComponent<EndlessLevelGeneratorChunk>();
        chunk.transform.SetParent(parent);
        chunk.GenerationData = generationData;
        RuntimeLevelGenerationData runtimeFullGenerationData;
        chunk.SubRuntimeGenerationData = generationData.ReadDataAssetForEndless(out runtimeFullGenerationData);
        chunk.FullRuntimeGenerationData = runtimeFullGenerationData;
        // Sub-chunk positions are set in world space while the new chunk still sits at the origin,
        // so moving the chunk later carries them along.
        Vector3 lastPiecePosition = Vector3.zero;
        foreach (RuntimeLevelGenerationData subData in chunk.SubRuntimeGenerationData) {
            EndlessLevelGeneratorSubChunk subChunk = EndlessLevelGeneratorSubChunk.Generate(subData, lastPiecePosition, chunk.transform);
            lastPiecePosition = subChunk.floors[subChunk.floors.Count - 1].transform.position;
            chunk.subChunks.Add(subChunk);
            lastPiecePosition += new Vector3(0, 0.5f, chunk.ChunkWidth / 2f);
        }
        if (activeState) {
            chunk.Enable(Vector3.zero);
        } else {
            chunk.gameObject.SetActive(false);
        }
        return chunk;
    }

    public bool Enable (Vector3 position) {
        // Returns false without changing anything when every sub-chunk has been shown, which tells
        // the caller to switch chunks.
        if (currentActiveChunk == subChunks.Count) {
            return false;
        }
        // The position only takes effect when the chunk is inactive, that is on first use or after
        // Disable has finished it.
        if (!gameObject.activeSelf) {
            Reenable(position);
        }
        LastEnabledChunk = subChunks[currentActiveChunk];
        LastEnabledChunk.gameObject.SetActive(true);
        // With currentActiveChunk at 2, sub-chunks 1 and 2 stay active and every other one is
        // hidden.
        for (int i = 0; i < subChunks.Count; i++) {
            if (i != currentActiveChunk && i != currentActiveChunk - 1) {
                if (subChunks[i].gameObject.activeSelf) {
                    subChunks[i].gameObject.SetActive(false);
                }
            }
        } 
        currentActiveChunk++;
        return true;  
    }

    private void Reenable (Vector3 newPosition) {
        transform.position = newPosition;        
        foreach (EndlessLevelGeneratorSubChunk subChunk in subChunks) {
            subChunk.Reset();
        }
        gameObject.SetActive(true);
    }

    public void Disable () {
        // Stops at the first active sub-chunk found; when none is active the call does nothing.
        for (int i = 0; i < subChunks.Count; i++) {
            if (subChunks[i].gameObject.activeSelf) {
                subChunks[i].gameObject.SetActive(false);
                if (i == subChunks.Count - 1) {
                    gameObject.SetActive(false);
                    currentActiveChunk = 0;
                }
                break;
            }
        }
    }

    /// <summary>
    /// Moves and activates the chunk without resetting floors or the shown counter, unlike
    /// Reenable.
    /// </summary>
    public void Recycle (Vector3 newPosition) {
        transform.position = newPosition;
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
        }
    }
}
