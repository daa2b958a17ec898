/*
 * Declares an empty public class with no data or behaviour.
 */
namespace POSInventoryPOROModule
{
    public class POSInventoryPOROModule
    {
    }
}
