/*
 * Plain data holders for the end-of-stage box reward, avatar boxes and delayed avatar material
 * updates. StageBoxRewardData derives its item count from its own fields, and AvatarBoxData can
 * copy its state from another instance.
 */
namespace EvtaLio.RageRoad
{
    /// <summary>
    /// 关卡结算奖励数据
    /// </summary>
    public class StageBoxRewardData
    {
        public int CoinCount;
        public AvatarType AvatarType;
        public IAvatarPart Config;

        /// <summary>
        /// 结算时候进度条从多少到多少，用于显示动画
        /// </summary>
        public int ProgressFrom;
        public int ProgressTo;

        /// <summary>
        /// 拥有道具的个数
        /// </summary>
        public int ItemCount
        {
            get
            {
                // Config takes priority over coins, so a part reward always counts as 2 items
                // whatever CoinCount is; coins alone give 1, and Config null with CoinCount 0 or
                // below gives 0.
                if (Config != null)
                {
                    return 2;
                }
                else if (CoinCount > 0)
                {
                    return 1;
                }

                return 0;
            }
        }
    }

    public class AvatarBoxData
    {
        public BoxType BoxType;
        public AvatarType AvatarType;
        public IAvatarPart AvatarConfig;
        public int CoinCount;

        public BoxState BoxState;

        /// <summary>
        /// Overwrites every field of this instance with the values from other. AvatarConfig is
        /// shared by reference, not duplicated, and a null other throws.
        /// </summary>
        public void Clone(AvatarBoxData other)
        {
            BoxType = other.BoxType;
            AvatarType = other.AvatarType;
            AvatarConfig = other.AvatarConfig;
            CoinCount = other.CoinCount;
            BoxState = other.BoxState;
        }
    }

    public class AvatarDelayData
    {
        public AvatarType aType;
        /// <summary>
        /// 要延迟材质更新的部件Id
        /// </summary>
        public int avatarId;
    }
}
