public partial class AdsManager
{
    public enum ENativeType
    {
    }

    public enum ECrossType
    {
    }

    public enum EBannerType
    {
        /// <summary>
        /// Bottom is 0, the only banner type value.
        /// </summary>
        Bottom,
    }
}
