/*
 * Builds a static registry that maps each SupportModels value to one BaseMonitorFunctions
 * instance. The static constructor fills it once by reflection over the loaded assemblies. Init
 * finds every subclass and runs two definition checks. Then, for each enum value, it registers a
 * fresh instance of the first subclass whose SupportModels list contains that value. Lookups by
 * enum or by int return that instance, or null when the model has no entry.
 */
using static MonitorControlLibrary.MonitorDevice;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace GamingMonitor.Monitor.MonitorFunctionsByModel
{
    public class MonitorFunctionsUtil
    {
        private enum CheckSupportModelListStatus
        {
            Normal,
            MultipleSet,
            MissDefine,
        }

        private static Dictionary<SupportModels, BaseMonitorFunctions> ModelSupportFunctionsDictionary;

        static MonitorFunctionsUtil()
        {
            ModelSupportFunctionsDictionary = new Dictionary<SupportModels, BaseMonitorFunctions>();
            Init();
        }
        /// <summary>
        /// Returns null for an empty registry, an unregistered model or any exception, so callers
        /// must check for null.
        /// </summary>
        public static BaseMonitorFunctions GetModelFunctions(SupportModels model)
        {
            try
            {
                if (ModelSupportFunctionsDictionary.Count > 0 && ModelSupportFunctionsDictionary.ContainsKey(model))
                {
                    return ModelSupportFunctionsDictionary[model];
                }
            }
            catch (Exception e)
            {

            }
            return null;
        }

        public static BaseMonitorFunctions GetModelFunctions(int model)
        {
            try
            {
                // Casting an undefined int such as 999 does not throw; it fails the ContainsKey
                // test and the method returns null.
                SupportModels tempModel = (SupportModels)model;
                if (ModelSupportFunctionsDictionary.Count > 0 && ModelSupportFunctionsDictionary.ContainsKey(tempModel))
                {
                    return ModelSupportFunctionsDictionary[tempModel];
                }
            }
            catch (Exception e)
            {

            }
            return null;
        }

        private static void Init()
        {
            try
            {
                var baseFunctionTypes = AppDomain.CurrentDomain.GetAssemblies()
               .SelectMany(assembly => { try { return assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(type => type != null).ToArray(); } })
               .Where(type => type.IsSubclassOf(typeof(BaseMonitorFunctions)));

                CheckSupportListDefine(baseFunctionTypes);

                CheckDisplaySupportListDefine(baseFunctionTypes);
                foreach (SupportModels model in Enum.GetValues(typeof(SupportModels)))
                {                         
                    // The break stops at the first matching type, so a model claimed twice goes to
                    // whichever type is enumerated first, and Add never receives a duplicate key.
                    foreach (var baseFunctionType in baseFunctionTypes)
                    {
                        // Each model gets a new instance, so models served by the same subclass
                        // keep separate Model values.
                        var baseFunction = (BaseMonitorFunctions)Activator.CreateInstance(baseFunctionType);
                        if (baseFunction.SupportModels.Exists(x => x == model))
                        {
                            baseFunction.SetMonitorModel(model);
                            ModelSupportFunctionsDictionary.Add(model, baseFunction);
                            break;
                        }

                    }
                }
            }
            catch (Exception)
            {                             
            }
        }
        /// <summary>
        /// Returns MultipleSet or MissDefine at the first model claimed by more than one subclass
        /// or by none. Normal means every enum value, None included, is claimed exactly once.
        /// </summary>
        private static CheckSupportModelListStatus CheckSupportListDefine(IEnumerable<Type> baseFunctionTypes)
        {
            foreach (SupportModels model in Enum.GetValues(typeof(SupportModels)))
            {
                int defineCount = 0;
                foreach (var baseFunctionType in baseFunctionTypes)
                {
                   if (((BaseMonitorFunctions)Activator.CreateInstance(baseFunctionType)).SupportModels.Exists(x => x == model))
                   {
                        defineCount++;
                   }
                }

                if (defineCount > 1) return CheckSupportModelListStatus.MultipleSet;
                if (defineCount == 0) return CheckSupportModelListStatus.MissDefine;
            }

            return CheckSupportModelListStatus.Normal;
        }

        private static bool CheckDisplaySupportListDefine(IEnumerable<Type> baseFunctionTypes)
        {
            string definedDisplayName = string.Empty;
            foreach (SupportModels model in Enum.GetValues(typeof(SupportModels)))
            {

                foreach (var baseFunctionType in baseFunctionTypes)
                {
                    var baseFunction = ((BaseMonitorFunctions)Activator.CreateInstance(baseFunctionType));
                   // Format "g" yields the member name, and Find returns the first entry
                   // containing it, or null if none does.
                   var modelname = model.ToString("g");
                   definedDisplayName = baseFunction.DisplaySupportList.Find(x => x.Contains(modelname));
                    break;
                }

                // An empty value (no subclass found) and null (no matching entry) both end the
                // check with false at that model.
                if (definedDisplayName == string.Empty || definedDisplayName == null)
                {
                    return false;
                }

            }

            return true;
        }
    }
}
