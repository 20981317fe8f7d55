/*
 * Root of every table row type: an integer Id plus a SetData hook.
 */
namespace EvtaLio.RageRoad
{
    public abstract class BaseTableData
    {
        public int Id;
        public virtual void SetData()
        {
        }
    }
}
