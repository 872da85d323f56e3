/**********************************

MAG321CUR
Monitor type (Method to implement public interface) is 4K

**********************************/
namespace GamingMonitor.TabPage.Control.OSDBehavior.Model
{
    /// <summary>
    /// Uses the _4K rule lists unchanged, with no rules of its own.
    /// </summary>
    class MAG321CUR : _4K { }
}
