/*
 * Two reward currencies: GEMS is the default 0 and COINS is 1.
 */
using RensaVia.CentrilizedManager;
using RensaVia.AudioManagement;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace RensaVia.NetPromo
{
    public enum eRewardType
    {
        GEMS,
        COINS
    }
}
