/*
 * Keeps lives state behind static members. Prices and timings come from a LivesManager asset,
 * which is loaded lazily from Resources. The total and the infinite flag are stored in
 * PlayerPrefs, and the last-claim and ad-cooldown moments are stored through DatesManager. Free
 * lives are never stored: they are derived from the time since the last claim, one per
 * TimeForAddFreeLive seconds, capped at MaxFreeLives. Claiming moves the stored date. Static
 * events notify the UI.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "LivesManager", menuName = "Other Managers/Lives Manager", order = 3000)]
public class LivesManager : ScriptableObject
{
    public const string PathInResources = "Others/LivesManager";

    public const string TotalLivesKey = "LivesCount";
    public const string AvaliableAdTimeKey = "AvailiableAdTime";

    public const int MaxFreeLives = 3;
    public const string LastFreeLivesClaimDateKey = "LastFreeLivesClaimDate";

    public const string InfiniteLivesKey = "InfiniteLives";

    public static UnityEventT<int> onTotalLivesChange = new UnityEventT<int>();
    public static UnityEventT<int> onFreeLivesChange = new UnityEventT<int>();
    public static UnityEvent onInfiniteLivesObtain = new UnityEvent();
    

    private static LivesManager instance;

    public int oneLivePrice;

    public int livesForCoinsPrice;
    public int livesObtainedForCoins;

    public int livesObtainedForAd;

    public int timeToAvaliableAd;

    public int timeForAddFreeLive;

        
    static private LivesManager Instance
    {
        get
        {
            // The asset is loaded once and cached. If it is missing, an error is logged and null
            // is returned, so the price and time getters would then throw a
            // NullReferenceException.
            if (instance == null)
            {
                instance = Resources.Load<LivesManager>(PathInResources);

                if (instance == null)
                {
                    Debug.LogErrorFormat("Lives Manager din't found in {0}", PathInResources);
                }
            }

            return instance;
        }
    }

    static public int TotalLives
    {
        get
        {
            return PlayerPrefs.GetInt(TotalLivesKey);
        }
        set
        {
            // The value is clamped at 0, so subtracting too much leaves 0. The event fires before
            // saving, so a listener that reads TotalLives sees the old stored value.
            value = Mathf.Clamp(value, 0, int.MaxValue);

            onTotalLivesChange.Invoke(value);

            PlayerPrefs.SetInt(TotalLivesKey, value);
        }
    }
    static public bool LivesAvailable
    {
        get
        {
            return TotalLives > 0;
        }
    }
    static public bool InfiniteLives
    {
        get
        {
            return ExtendedPlayerPrefs.GetBool(InfiniteLivesKey);
        }
        set
        {
            // Only true raises the event, and it fires before the flag is saved.
            if (value)
            {
                onInfiniteLivesObtain.Invoke();
            }

            ExtendedPlayerPrefs.SetBool(InfiniteLivesKey, value);
        }
    }

    static public int OneLivePrice
    {
        get
        {
            return Instance.oneLivePrice;
        }
    }
    static public int LivesObtainedForCoins
    {
        get
        {
            return Instance.livesObtainedForCoins;
        }
    }
    static public int LivesForCoinsPrice
    {
        get
        {
            return Instance.livesForCoinsPrice;
        }
    }

    static public int LivesObtainedForAd
    {
        get
        {
            return Instance.livesObtainedForAd;
        }
    }

    static public AddLiveOption AddLiveOption
    {
        get
        {
            TimeSpan timeToFreeLife = DatesManager.GetDate(AvaliableAdTimeKey).Subtract(DateTime.Now);

            // An ad is offered when one is available and the ad cooldown date has passed.
            // Otherwise coins are offered if one life is affordable, and NoneOfAbove is returned
            // if neither holds.
            if (Hyper.Ads.IsAdAvaible() && timeToFreeLife.Ticks <= 0)
            {
                return AddLiveOption.Ad;
            }
            else if (CurrencyManager.CoinCount >= OneLivePrice)
            {
                return AddLiveOption.Coins;
            }
            else
            {
               return AddLiveOption.NoneOfAbove;
            }
        }
    }

    static public int FreeLives
    {
        get
        {
            // For example, with 600 s per life, 1500 s since the claim gives floor(2.5) = 2, 4000
            // s gives 6, clamped to 3, and a claim date in the future gives a negative count,
            // clamped to 0.
            int freeLives = (int)Math.Floor(TimeFromLastFreeLivesClaim.TotalSeconds / TimeForAddFreeLive);
            freeLives = Mathf.Clamp(freeLives, 0, MaxFreeLives);

            return freeLives;
        }
    }
    public static int TimeForAddFreeLive
    {
        get
        {
            return Instance.timeForAddFreeLive;
        }
    }

    static public TimeSpan LeftTimeForAllFreeLives
    {
        get
        {
            // Full refill comes at the last claim plus TimeForAddFreeLive × MaxFreeLives; once
            // that moment has passed the result stays zero.
            DateTime cooldown = LastFreeLivesClaimDate.Add(TimeSpan.FromSeconds(TimeForAddFreeLive * MaxFreeLives));
            TimeSpan leftTime = cooldown.Subtract(DateTime.Now);
            if (leftTime.Ticks < 0)
            {
                leftTime = TimeSpan.Zero;
            }
            return leftTime;
        }
    }
    static public TimeSpan LeftTimeForOneFreeLive
    {
        get
        {
            // The remainder of the time left to a full refill is the time to the next life. For
            // example, with 600 s per life and 1000 s to full, 1000 % 600 = 400 s.
            return TimeSpan.FromSeconds(LeftTimeForAllFreeLives.TotalSeconds % TimeForAddFreeLive);
        }
    }

    static public DateTime LastFreeLivesClaimDate
    {
        get
        {
            return DatesManager.GetDate(LastFreeLivesClaimDateKey);
        }
    }
    static public TimeSpan TimeFromLastFreeLivesClaim
    {
        get
        {
            return DateTime.Now.Subtract(LastFreeLivesClaimDate);
        }
    }

    static public void ResetFreeLives()
    {
        DateTime newDate = DateTime.Now;

        // Claiming keeps the partial progress toward the next life. For example, with 600 s per
        // life and 400 s left for the next one, the date becomes now − 200 s: FreeLives reads 0
        // and the next life comes in 400 s. When all lives were already full, the date becomes now
        // and the count starts fresh.
        if (LeftTimeForAllFreeLives.TotalSeconds > 0)
        {
            newDate = DateTime.Now.Subtract(TimeSpan.FromSeconds(TimeForAddFreeLive - LeftTimeForOneFreeLive.TotalSeconds));
        }

        DatesManager.UpdateDate(LastFreeLivesClaimDateKey, newDate);
        onFreeLivesChange.Invoke(0);
    }
    static public void ResetFreeLivesToMax()
    {
        // Backdating by the full cooldown makes FreeLives read MaxFreeLives immediately.
        DateTime newDate = DateTime.Now.Subtract(TimeSpan.FromSeconds(TimeForAddFreeLive * MaxFreeLives));
        DatesManager.UpdateDate(LastFreeLivesClaimDateKey, newDate);
        onFreeLivesChange.Invoke(MaxFreeLives);
    }


    static public void ResetLeftAvaliableAdTime()
    {
        // The ad becomes available again timeToAvaliableAd seconds from now, which AddLiveOption
        // checks.
        DatesManager.UpdateDate(AvaliableAdTimeKey, DateTime.Now.Add(TimeSpan.FromSeconds(Instance.timeToAvaliableAd)));
    }
}
