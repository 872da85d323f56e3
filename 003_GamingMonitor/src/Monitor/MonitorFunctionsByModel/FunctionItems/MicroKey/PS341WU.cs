/*
 * Adjusts the base micro key functions for this model by appending PIP and PBP to the inherited
 * function list, and gives the two ruler index overrides defaults of 1 for the center and 3 for
 * the edge.
 */
using GamingMonitor.Monitor.FunctionKey.Model;
using static GamingMonitor.MicroKeyUnit;
using System.Collections.Generic;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel.FunctionItems.MicroKey
{
    class PS341WU : BaseFunction
    {
        public override List<FuncActive> GetFunctionList()
        {
            // A new list is built on each call so the inherited FunctionList is left unchanged;
            // PIP and PBP always come after the inherited entries.
            List<FuncActive> _functionlist = new List<FuncActive>();
            _functionlist.AddRange(this.FunctionList);
            _functionlist.Add(FuncActive.PIP);
            _functionlist.Add(FuncActive.PBP);
            return _functionlist;
        }
        private int _screenassisatncerulercenterindex = 1;
        public override int ScreenAssisatnceRulerCenterIndex
        {
            get
            {
                return _screenassisatncerulercenterindex;
            }

            set
            {
                _screenassisatncerulercenterindex = value;
            }
        }
        private int _screenassistanceruleredgeindex = 3;

        public override int ScreenAssistanceRulerEdgeIndex
        {
            get
            {
                return _screenassistanceruleredgeindex;
            }


            set
            {
                _screenassistanceruleredgeindex = value;
            }
        }
    }
}
