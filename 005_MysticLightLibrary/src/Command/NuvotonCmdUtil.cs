/*
 * Builds once, on first use, a registry mapping each version to one instance of each concrete
 * command class found by reflection, and looks those instances up by version name or number. The
 * static constructor fills it, so lookups see it complete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MysticLightLibrary.Command
{
    public class NuvotonCmdUtil
    {
        static Dictionary<NuvotonVer, NuvotonCmdBase> NuvCmdDictionary;
        static NuvotonCmdUtil()
        {
            NuvCmdDictionary = new Dictionary<NuvotonVer, NuvotonCmdBase>();
            Init();
        }

        /// <summary>
        /// Enum.Parse accepts member names case-sensitively and numeric strings; null or an unknown
        /// name throws, which is caught and yields None.
        /// </summary>
        public static NuvotonVer GetType(string versionStr)
        {
            NuvotonVer version = NuvotonVer.None;

            try
            {
                version = (NuvotonVer)Enum.Parse(typeof(NuvotonVer), versionStr);
            }
            catch { }

            return version;
        }

        public static NuvotonCmdBase GetNuvCommand(int version)
        {
            try
            {
                // The int is first cut to its low byte in an unchecked context, so 257 looks up
                // the same entry as 1; unregistered versions give null.
                NuvotonVer nuvVersion = (NuvotonVer)((byte)version);
                if (NuvCmdDictionary.ContainsKey(nuvVersion)) return NuvCmdDictionary[nuvVersion];
            }
            catch { }

            return null;
        }

        private static void Init()
        {
            // Only assemblies already loaded at first use are scanned. The abstract base is not
            // its own subclass, so it is excluded. Of an assembly whose types cannot all be loaded,
            // the ones that can are scanned.
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly =>
                 {
                     try { return assembly.GetTypes(); }
                     catch (ReflectionTypeLoadException e) { return e.Types.Where(type => type != null).ToArray(); }
                 })
                 .Where(type => type.IsSubclassOf(typeof(NuvotonCmdBase)));
            foreach (var type in types)
            {
                try
                {
                    var builder = (NuvotonCmdBase)Activator.CreateInstance(type);
                    NuvotonVer version = builder.GetVersion();
                    // If two classes report one version, the first enumerated keeps it; types
                    // without a usable parameterless constructor are skipped by the catch.
                    if (!NuvCmdDictionary.ContainsKey(version)) NuvCmdDictionary.Add(version, builder);
                }
                catch { }
            }
        }
    }
}
