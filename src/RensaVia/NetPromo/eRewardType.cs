using RensaVia.CentrilizedManager;
using RensaVia.AudioManagement;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using MEC;
using TMPro;
using GameAnalyticsSDK;

namespace RensaVia.NetPromo
{
    /// <summary>
    /// GEMS is 0 and the default; values come from declaration order.
    /// </summary>
    public enum eRewardType
    {
        GEMS,
        COINS
    }
}
