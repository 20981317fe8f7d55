// Stand-in for the publisher's five-star-rate module: the config that FiveStarRate reads from JSON.
using System;

namespace TORVILOR.MODULE.FiveStarsRate
{
    [Serializable]
    public class RewardModel
    {
        public bool ifButtShow;
        public float buttCloseCountdown;
    }
}
