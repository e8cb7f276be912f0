/*
 * Builds reward rows. RewardGroupUI clones a template group under the template's parent, removes
 * the reward child the clone carries, and adds one RewardUI per reward. It then sizes its width to
 * fit them. RewardUI sets each image to the reward's icon and uses animator layer 1 to show
 * whether the reward was taken.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RewardGroupUI : MonoBehaviour
{
    private RectTransform rectTransform;
    public HorizontalLayoutGroup layoutGroup;
    public List<RewardUI> rewards = new List<RewardUI>();

    public static RewardGroupUI Create(RewardGroupUI originalGroup, RewardUI originalReward, List<RuntimeReward> rewardsData)
    {
        var instance = Object.Instantiate(originalGroup, originalGroup.transform.parent);

        // The clone carries the template's reward child, so that child is removed before the
        // rewards are spawned. Destroy is not allowed outside play mode, so DestroyImmediate is
        // used in the editor.
        if (Application.isPlaying)
        {
            Destroy(instance.GetComponentInChildren<RewardUI>().gameObject);
        }
        else
        {
            Object.DestroyImmediate(instance.GetComponentInChildren<RewardUI>().gameObject);
        }

        instance.rectTransform = instance.GetComponent<RectTransform>();
        instance.layoutGroup = instance.GetComponent<HorizontalLayoutGroup>();

        int rewardsCount = rewardsData.Count;
        for (int i = 0; i < rewardsCount; i++)
        {
            var reward = rewardsData[i];

            var spawnedReward = RewardUI.Create(originalReward, instance.transform, reward);
            instance.rewards.Add(spawnedReward);
        }

        // The width is the reward width × count + spacing × (count − 1). For example, 100 px, 10
        // spacing and 3 rewards give 320; no rewards give −spacing.
        float xDimantion = originalReward.rectTransform.sizeDelta.x * rewardsCount + instance.layoutGroup.spacing * (rewardsCount - 1);
        instance.rectTransform.sizeDelta = new Vector2(xDimantion, instance.rectTransform.sizeDelta.y);

        return instance;
    }
}
public class RewardUI : MonoBehaviour
{
    public Image[] images;
    public RectTransform rectTransform;

    [SerializeField]
    private Animator animator;

    private RuntimeReward runtimeReward;

    public static RewardUI Create(RewardUI originalRewardUI, Transform parent, RuntimeReward runtimeReward)
    {
        var instance = Instantiate(originalRewardUI, parent);
        instance.runtimeReward = runtimeReward;
        instance.Setup();

        return instance;
    }

    public void Setup()
    {
        foreach (var image in images)
        {
            image.sprite = runtimeReward.rewardData.icon;
        }

        // Layer 1 is at full weight when the reward was taken, and at 0 otherwise.
        animator.SetLayerWeight(1, runtimeReward.taked ? 1 : 0);
    }
}
