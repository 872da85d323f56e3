/**********************************

MAG241C
Monitor type (Method to implement public interface) is FHD

**********************************/
namespace GamingMonitor.TabPage.Control.OSDBehavior.Model
{
    /// <summary>
    /// Uses the FHD rule lists unchanged, with no rules of its own.
    /// </summary>
    class MAG241C : FHD { }
}
