// Stand-in for the outside split-window library (not in this code base): 003 only keeps and hands on its saved split-window
// actions, so an action is an opaque entry here.
namespace SecondScreenLibrary.SplitWindowAction
{
    public class ActionInfo
    {
    }
}
