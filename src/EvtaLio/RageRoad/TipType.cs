/*
 * Tip kinds start at 1: NetError 1 through NoStage 4, so default 0 names none.
 */
namespace EvtaLio.RageRoad
{
    public enum TipType
    {
        NetError = 1,
        AdNotReady,
        NoChapter,
        NoStage,
    }
}
