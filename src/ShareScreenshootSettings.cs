/*
 * Serializable share settings that, on each capture, pass their hide and show object lists to
 * Hyper.Share's screenshot helpers and then request a full-screen or rect-cropped screenshot with
 * a randomly picked share text.
 */
using System;
using UnityEngine;
[Serializable]
public class ShareScreenshootSettings
{
    public RectTransform screenshootCutRect;

    public GameObject[] objectsToHide;

    public GameObject[] objectsToShow;

    public string[] shareTexts;

    public string GetTextForShare()
    {
        // The int overload of Random.Range excludes the max, so any index from 0 to Length-1 can
        // be picked; an empty array gives index 0, which throws.
        return shareTexts[UnityEngine.Random.Range(0, shareTexts.Length)];
    }

    public void TakeFullScreenshoot()
    {
        Hyper.Share.mainScreenshot.goToHide = objectsToHide;
        Hyper.Share.mainScreenshot.goToShow = objectsToShow;
        Hyper.Share.TakeFullScreenshoot(GetTextForShare());
    }
    
    public void TakeRectScreenshoot()
    {
        Hyper.Share.mainScreenshot.goToHide = objectsToHide;
        Hyper.Share.mainScreenshot.goToShow = objectsToShow;
        // Only the rect capture also passes the crop area.
        Hyper.Share.rectTransform.screeenShotArea = screenshootCutRect;
        Hyper.Share.TakeRectTransformScreenshoot(GetTextForShare());
    }

}
