/**********************************

MAG322CQR
Monitor type (Method to implement public interface) is QHD2

**********************************/
namespace GamingMonitor.TabPage.Control.OSDBehavior.Model
{
    /// <summary>
    /// Uses the QHD2 rule lists unchanged, with no rules of its own.
    /// </summary>
    class MAG322CQR : QHD2 { }
}
