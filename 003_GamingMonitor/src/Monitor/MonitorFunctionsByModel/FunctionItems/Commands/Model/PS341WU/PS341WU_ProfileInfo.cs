/*
 * Adds nothing to ProfileInfo: its only member is a constructor that passes the creator mode type
 * and model straight to the base.
 */
using static GamingMonitor.TabPage.PageFactory;
using GamingMonitor.TabPage.Profile;
using static MonitorControlLibrary.MonitorDevice;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.Commands.Model.PS341WU
{
    public class PS341WU_ProfileInfo: ProfileInfo
    {
        public PS341WU_ProfileInfo(CreatorModeType _creatortype, SupportModels model) : base(_creatortype, model)
        {
        }
    }
}
