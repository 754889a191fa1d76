/*
 * Contract for controls that expose a readable and settable DataField string.
 */
namespace Garlavel.Controls
{
    public interface IDataField
    {
        string DataField { get; set; }
    }
}
