// Stand-in for the maker's monitor-control library (not in this code base): the model names of the supported monitors,
// as they appear in a display's reported name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MonitorControlLibrary.Helper
{
    public static class MonitorHelper
    {
        public static readonly List<string> MonitorModel = Enum.GetNames(typeof(MonitorDevice.SupportModels))
            .Where(name => name != MonitorDevice.SupportModels.None.ToString()).ToList();
    }
}
