/*
 * Defines which one-key functions each monitor model offers. BaseFunction holds seven shared
 * functions and hands back that list itself, while MAG271R, MPG341CQR and PS341WU each build a
 * fresh copy with their extra functions appended, so changing their results leaves the shared list
 * alone. The two ruler index properties are 0 in the base, and PS341WU overrides them with
 * starting values of 1 and 3.
 */
namespace GamingMonitor.Monitor.FunctionKey.Model
{
    using System.Collections.Generic;

    public class BaseFunction
    {
        protected List<MicroKeyUnit.FuncActive> FunctionList = new List<MicroKeyUnit.FuncActive>
        {
            MicroKeyUnit.FuncActive.Foreground,
            MicroKeyUnit.FuncActive.Profile,
            MicroKeyUnit.FuncActive.ProfileSwitch,
            MicroKeyUnit.FuncActive.Crosshair,
            MicroKeyUnit.FuncActive.SwitchSplitWindow,
            MicroKeyUnit.FuncActive.SplitAction,
            MicroKeyUnit.FuncActive.InputSource
        };

        /// <summary>
        /// Returns the protected list itself, not a copy, so a caller's changes affect every later
        /// call on this instance.
        /// </summary>
        public virtual List<MicroKeyUnit.FuncActive> GetFunctionList()
        {
            return this.FunctionList;
        }

        public virtual int ScreenAssisatnceRulerCenterIndex
        {
            get;set;
        }

        public virtual int ScreenAssistanceRulerEdgeIndex
        {
            get; set;
        }
    }

    public class MAG271R : BaseFunction
    {
        public override List<MicroKeyUnit.FuncActive> GetFunctionList()
        {
            List<MicroKeyUnit.FuncActive> ret = new List<MicroKeyUnit.FuncActive>();
            // Copies the base entries first, so the extra functions always follow the seven shared
            // ones, in order.
            ret.AddRange(FunctionList);
            ret.Add(MicroKeyUnit.FuncActive.NightVision);
            ret.Add(MicroKeyUnit.FuncActive.AmbientLight);
            return ret;
        }
    }

    public class MPG341CQR : BaseFunction
    {
        public override List<MicroKeyUnit.FuncActive> GetFunctionList()
        {
            List<MicroKeyUnit.FuncActive> ret = new List<MicroKeyUnit.FuncActive>();
            ret.AddRange(FunctionList);
            ret.Add(MicroKeyUnit.FuncActive.NightVision);
            ret.Add(MicroKeyUnit.FuncActive.PIP);
            ret.Add(MicroKeyUnit.FuncActive.PBP);
            ret.Add(MicroKeyUnit.FuncActive.AmbientLight);
            return ret;
        }
    }

    public class PS341WU : BaseFunction
    {
        /// <summary>
        /// Starting values for the overridden ruler properties; the setters replace them per
        /// instance.
        /// </summary>
        int _screenassisatncerulercenterindex = 1;
        int _screenassistanceruleredgeindex = 3;

        public override List<MicroKeyUnit.FuncActive> GetFunctionList()
        {
            List<MicroKeyUnit.FuncActive> ret = new List<MicroKeyUnit.FuncActive>();
            ret.AddRange(FunctionList);
            ret.Add(MicroKeyUnit.FuncActive.PIP);
            ret.Add(MicroKeyUnit.FuncActive.PBP);
            return ret;
        }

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
