/*
 * Direction of a device switch, carried as the SwitchDevice message's wParam.
 */
namespace MysticLightLibrary.Interface
{
    public enum SwitchState
    {
        Previous = 0,
        Next = 1
    }
}
