// Stand-in for Easy Monetizer (ad network): prints and records requests; a rewarded video exists only when a test makes one available.
using System;
using System.Collections.Generic;

namespace RavenInteractive.EasyMonetizer
{
    public class EasyMonetizer
    {
        private static EasyMonetizer instance;

        public static EasyMonetizer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EasyMonetizer();
                }
                return instance;
            }
        }

        public static event Action OnRewardedVideoCompleted;

        public List<string> Requested = new List<string>();
        public List<string> Shown = new List<string>();
        private readonly HashSet<int> rewardedVideos = new HashSet<int>();

        public static void Reset()
        {
            instance = new EasyMonetizer();
        }

        public void RequestAd(string adType, int placement)
        {
            Console.WriteLine("[Ads] request " + adType + " " + placement);
            Requested.Add(adType + " " + placement);
        }

        public void ShowAd(string adType, int placement)
        {
            Console.WriteLine("[Ads] show " + adType + " " + placement);
            Shown.Add(adType + " " + placement);
        }

        public void SetRewardedVideoAvailable(int placement, bool available)
        {
            if (available)
            {
                rewardedVideos.Add(placement);
            }
            else
            {
                rewardedVideos.Remove(placement);
            }
        }

        public bool IsRewardedVideoAvailable(int placement)
        {
            return rewardedVideos.Contains(placement);
        }

        public void ShowRewardedVideoAd(int placement)
        {
            if (!rewardedVideos.Remove(placement))
            {
                Console.WriteLine("[Ads] no rewarded video at " + placement);
                return;
            }
            Console.WriteLine("[Ads] show RewardedVideo " + placement);
            Shown.Add("RewardedVideo " + placement);
            // Completion fires inside this call, whereas a real rewarded video reports it only
            // after the user has watched it.
            OnRewardedVideoCompleted?.Invoke();
        }
    }
}
