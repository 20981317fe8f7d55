/*
 * A quest is a list of conditions and counts as finished when every condition reports finished, or
 * when it has been force finished. ConditionDetail subclasses supply the check; the base check
 * always returns false.
 */
using System.Collections.Generic;
using EvtaLio.Framework;

namespace EvtaLio.RageRoad
{
    public abstract class ConditionDetail
    {
        public int Param;

        public ConditionDetail()
        {
            
        }

        public virtual bool IsFinished()
        {
            return false;
        }

        public virtual void Reset()
        {

        }
    }

    public class Quest
    {
        public List<ConditionDetail> States;
        private bool _forceFinshed;

        public Quest()
        {
            States = new List<ConditionDetail>();
        }

        public bool IsFinished()
        {
            if (_forceFinshed)
            {
                return true;
            }
            // An empty condition list counts as finished.
            foreach (var per in States)
            {
                if (!per.IsFinished())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Passing false clears the override, so the conditions decide again.
        /// </summary>
        public void ForceFinished(bool finished)
        {
            _forceFinshed = finished;
        }

    }
}
