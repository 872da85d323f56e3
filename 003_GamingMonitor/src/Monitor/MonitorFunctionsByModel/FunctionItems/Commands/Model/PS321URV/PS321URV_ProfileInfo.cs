/*
 * Gives the PS321URV a profile type derived from the PS321QR profile, so it takes that model's
 * four setting command groups and OSD value enums and adds nothing of its own.
 */
using GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321QR;
using static GamingMonitor.TabPage.PageFactory;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS321URV
{
    /// <summary>
    /// The PS321URV keeps the PS321QR's setting commands.
    /// </summary>
    public class PS321URV_ProfileInfo : PS321QR_ProfileInfo
    {
        public PS321URV_ProfileInfo(CreatorModeType _creatortype, SupportModels model) : base(_creatortype, model)
        {
        }
    }
}
