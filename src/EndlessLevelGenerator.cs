/*
 * Builds an endless course from the current mountain's Easy level data and extends it as the
 * character climbs. GenerateLevel creates a host object, turns each level into an inactive chunk
 * and draws chunks in shuffled order. Each flip that ends on the trigger row makes the previous
 * chunk hide one more sub-chunk and the current chunk show its next one. Once the current chunk
 * has shown them all, it becomes the previous chunk and the next shuffled chunk starts at its
 * connection point.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EndlessLevelGenerator : Singleton<EndlessLevelGenerator> {

	public MountainData MountainData {
		get { return GameManager.CurrentMountainData; }
	}

	private ShuffleList<EndlessLevelGeneratorChunk> shuffleChunks;
	private List<EndlessLevelGeneratorChunk> chunks = new List<EndlessLevelGeneratorChunk>();
	public EndlessLevelGeneratorChunk previousChunk;
	public EndlessLevelGeneratorChunk currentChunk;
	private int halfSubChunkCount;

	public override void Awake () {
		base.Awake();
		CharacterBase.Character.onFlipEnd.AddListener(OnCharacterFlipEnd);
	}

	public static void GenerateLevel () {
		GameObject endlessLevelGeneratorGO = new GameObject("EndlessLevelGenerator", typeof(EndlessLevelGenerator));
		EndlessLevelGenerator endlessLevelGenerator = endlessLevelGeneratorGO.GetComponent<EndlessLevelGenerator>();
		endlessLevelGenerator.DoGenerateLevel();
	}

	private void DoGenerateLevel () {
		List<LevelGenerationData> generationDatas = MountainData.GetAllLevelsGenerationDataByDifficult(LevelDifficult.Easy);
		for (int i = 0; i < generationDatas.Count; i++) {
			EndlessLevelGeneratorChunk chunk = EndlessLevelGeneratorChunk.Generate(generationDatas[i], transform, false);
			chunks.Add(chunk);
		}
		shuffleChunks = new ShuffleList<EndlessLevelGeneratorChunk>(chunks);
		currentChunk = shuffleChunks.GetNextElement();
		currentChunk.Enable(Vector3.zero);
		// Taken from the first chunk's last sub-chunk only and reused for every later chunk;
		// integer division makes both 10 and 11 floors give 5.
		halfSubChunkCount = currentChunk.LastSubChunk.floors.Count / 2;
	}

	private void OnCharacterFlipEnd () {
		if (CharacterBase.Character.PositionInLevel.y != halfSubChunkCount) {
			return;
		}
		if (previousChunk != null) {
			previousChunk.Disable();
		}
		if (!currentChunk.Enable(previousChunk != null ? previousChunk.ConnectionPosition : Vector3.zero)) {
			previousChunk = currentChunk;
			currentChunk = shuffleChunks.GetNextElement();
			currentChunk.Enable(previousChunk.ConnectionPosition);
		}
	}
}
