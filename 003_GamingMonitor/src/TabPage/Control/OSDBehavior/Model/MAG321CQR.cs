/**********************************

MAG321CQR
Monitor type (Method to implement public interface) is QHD

**********************************/
namespace GamingMonitor.TabPage.Control.OSDBehavior.Model
{
    /// <summary>
    /// Uses the QHD rule lists unchanged, with no rules of its own.
    /// </summary>
    class MAG321CQR : QHD { }
}
