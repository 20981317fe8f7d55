/*
 * Player gun that raises PlayerReloadChanged whenever the count of reloaded rounds changes, so
 * listeners hear once per new round rather than on every Update.
 */
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public class LogicPlayerGun : LogicGun
    {
        public LogicPlayerGun(int gunId)
            : base(gunId)
        {
        }

        protected override void SetReloadedCount(int count)
        {
            if (_reloadedCount != count)
            {
                _reloadedCount = count;
                EventSys.Instance.SendEvent(LogicEvent.PlayerReloadChanged);
            }
        }
    }
}
