/*
 * Implementers supply only a read-only string Label.
 */
namespace EvtaLio.Framework
{
    public interface IRecordData
    {
        string Label { get; }
    }
}
