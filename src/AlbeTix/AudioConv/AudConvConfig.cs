/*
 * Loads audio conversion definitions from resource config files in two passes: module sections
 * first supply coder configs, which are collected into one id-keyed table, and then
 * "ConversionRoute" entries are matched against those coders to build routes keyed by their source
 * and destination types. GetFromTypes, GetToTypes and GetRouteByTypes only read the
 * RouteFromToTypes and RouteConfigs tables, which LoadConfig fills, so LoadConfig has to run
 * first. Saving, loading and resetting settings is handed on to each coder's own setting config.
 * The static helpers look up translated strings in the "AudConvConfig" section.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms.Design;

namespace AlbeTix.AudioConv
{
    /** <summary>A class that has all informations such as types of sources and instructions of modules.</summary> */
    public class AudConvConfig
    {
        /** <summary>Gets a list of module configs (input, output, etc...)</summary> */
        public Dictionary<string, AudConvModuleConfig> ModuleConfigs { get; private set; }
        /** <summary>Gets a list of all codec format configs.</summary> */
        public Dictionary<int, AudConvCoderConfig> AllCoderConfigs { get; private set; }
        /** <summary>Gets a list of all codec route configs.</summary> */
        public Dictionary<int, AudConvRouteConfig> RouteConfigs { get; private set; }
        /** <summary>Gets a dictionary of source, destination types.</summary> */
        public Dictionary<AudConvFileType, HashSet<AudConvFileType>> RouteFromToTypes;

        /** <summary>Section name of translated strings.</summary> */
        public const string TrnsSection = "AudConvConfig";
        /** <summary>Key prefix of translated parameter names.</summary> */
        public const string TrnsParamPrefix = "$param.";

        public AudConvConfig()
        {
            // Module names are compared without regard to case, so lookups of "Lame" and "lame"
            // reach the same entry.
            ModuleConfigs = new Dictionary<string, AudConvModuleConfig>(StringComparer.OrdinalIgnoreCase);
            AllCoderConfigs = new Dictionary<int, AudConvCoderConfig>();
            RouteConfigs = new Dictionary<int, AudConvRouteConfig>();
            RouteFromToTypes = new Dictionary<AudConvFileType, HashSet<AudConvFileType>>();
        }

        #region private

        /** <summary>Load route config</summary> */
        private void LoadRouteConfig(AlbeTix.Misc.BxResFile resFile)
        {
            // Each entry under this key describes one route as coder name patterns joined by '|':
            // a first pattern, optional middle patterns and a last pattern.
            string key = "ConversionRoute";
            foreach (string item in resFile.GetEntries(key))
            {
                // split sequence of coders
                string[] elem = item.Split('|');
                // check exist first coder
                string nameFirst= elem.First();
                // Split always returns at least one element, so First cannot throw; an entry that
                // is empty or starts with '|' is rejected here.
                if (nameFirst.Length == 0)
                {
                    throw new AudConvInvalidConfigException(key, item, "empty element");
                }
                // Escape turns '*' into "\*", which becomes the lazy ".*?" while everything else
                // stays literal; the match is not anchored and ignores case, so "lame*" also
                // matches a ConfigName such as "xLAME_v2".
                Regex regexFirst = new Regex(Regex.Escape(nameFirst).Replace("\\*", ".*?"), RegexOptions.IgnoreCase);
                // If no coder matches the first pattern, the entry adds no routes and raises no
                // error.
                if (AllCoderConfigs.Values.Count(item1 => regexFirst.IsMatch(item1.ConfigName)) > 0)
                {
                    foreach (AudConvCoderConfig firstCoder in AllCoderConfigs.Values.Where(item1 => regexFirst.IsMatch(item1.ConfigName)))
                    {
                        // A one-name entry makes each matching coder a one-step route, skipped
                        // when ContainsAny reports that its ToType overlaps its FromType.
                        if (elem.Length == 1)
                        {
                            // format_01 => format_02
                            if (firstCoder.FromType.ContainsAny(firstCoder.ToType) == false)
                            {
                                var route = new AudConvRouteConfig();
                                route.FirstInType = new AudConvFileType(firstCoder.FromType);
                                route.LastOutType = new AudConvFileType(firstCoder.ToType);
                                route.CoderChain.Add(firstCoder);
                                route.SettingConfigs.Add(firstCoder.SettingConfig);
                                // GetRouteByTypes rebuilds this key from the two types with
                                // MakeDictKey. RouteConfigs keeps its contents across files, so a
                                // repeated key in any later file also throws.
                                int dictKey = route.GetDictKey();
                                if (RouteConfigs.ContainsKey(dictKey))
                                {
                                    throw new AudConvInvalidConfigException(key, item, "dupulicate route key");
                                }
                                RouteConfigs.Add(dictKey, route);
                            }
                        }
                        else
                        {
                            // preOutType holds the output type of the chain so far, and the next
                            // coder must accept all of it (FromType.ContainsAll).
                            var preOutType = firstCoder.ToType;
                            var midCoders = new List<AudConvCoderConfig>();
                            var commonSettings = new HashSet<AudConvSettingConfig>();
                            bool midCodersNotFound = false;
                            // check exist mid coder
                            foreach (string nameMid in elem.Skip(1).Take(elem.Length-2))
                            {
                                Regex regexMid = new Regex(Regex.Escape(nameMid).Replace("\\*", ".*?"), RegexOptions.IgnoreCase);
                                // Only the first coder that matches is used here, while first and
                                // last patterns fan out to every match. Coders whose ToType leads
                                // back into the first coder's FromType are excluded.
                                var midCoder = AllCoderConfigs.Values.FirstOrDefault(item1 =>
                                        regexMid.IsMatch(item1.ConfigName) &&
                                        item1.FromType.ContainsAll(preOutType) &&
                                        firstCoder.FromType.ContainsAny(item1.ToType) == false
                                    );
                                // pre to type => to type and from type, but not first type.
                                if (midCoder != null)
                                {
                                    midCoders.Add(midCoder);
                                    commonSettings.Add(midCoder.SettingConfig);
                                    preOutType = midCoder.ToType;
                                }
                                else
                                {
                                    // The loop keeps going after a miss, but any miss drops the
                                    // whole chain for this first coder.
                                    midCodersNotFound = true;
                                }
                            }
                            if (midCodersNotFound == false)
                            {
                                // check exist last coder
                                string nameLast = elem.Last();
                                Regex regexLast = new Regex(Regex.Escape(nameLast).Replace("\\*", ".*?"), RegexOptions.IgnoreCase);
                                // Every matching last coder yields its own route. For example, one
                                // first coder plus a last pattern that matches two encoders gives
                                // two routes with different LastOutType.
                                foreach (AudConvCoderConfig lastCoder in AllCoderConfigs.Values.Where(item1 =>
                                        regexLast.IsMatch(item1.ConfigName) &&
                                        item1.FromType.ContainsAll(preOutType) &&
                                        firstCoder.FromType.ContainsAny(item1.ToType) == false   // from type, but not first type.
                                    ))
                                {
                                    var route = new AudConvRouteConfig();
                                    route.FirstInType = new AudConvFileType(firstCoder.FromType);
                                    route.LastOutType = new AudConvFileType(lastCoder.ToType);
                                    route.CoderChain.Add(firstCoder);
                                    route.CoderChain.AddRange(midCoders);
                                    route.CoderChain.Add(lastCoder);
                                    // SettingConfigs is filled through Add and UnionWith, so a
                                    // setting config used by several coders in the chain is held
                                    // once.
                                    route.SettingConfigs.Add(firstCoder.SettingConfig);
                                    route.SettingConfigs.UnionWith(commonSettings);
                                    route.SettingConfigs.Add(lastCoder.SettingConfig);
                                    int dictKey = route.GetDictKey();
                                    if (RouteConfigs.ContainsKey(dictKey))
                                    {
                                        throw new AudConvInvalidConfigException(key, item, "dupulicate route key");
                                    }
                                    RouteConfigs.Add(dictKey, route);
                                }
                            }
                        }
                    }
                }
            }
        }

        /** <summary>Load module configs.</summary> */
        private void LoadModuleConfig(AlbeTix.Misc.BxResFile resFile)
        {
            // find module section and load
            foreach (string section in resFile.GetSectionsPattern(@"^(\S+)\.Modules$"))
            {
                // Strips the ".Modules" suffix, so the section "Lame.Modules" gives the module
                // name "Lame".
                string moduleName = Regex.Replace(section, @"^(\S+)\.Modules$", "$1").Trim();
                if (moduleName.Length > 0)
                {
                    // LoadModules receives and returns the shared table, so modules from every
                    // file build up in one dictionary.
                    ModuleConfigs = AudConvConfigLoader.LoadModules(resFile, moduleName, ModuleConfigs);
                }
            }
        }

        #endregion

        /** <summary>Load module and route configs.</summary> */
        public void LoadConfig(List<string> additionalFiles=null)
        {
            // search config files
            var fileNames = AlbeTix.Misc.AlbeTixDataFile.GetDataFileList(@"AlbeTix_AudioConv.*_Config.txt", "Res");
            // Extra files go after the ones found by the file name pattern, so they are read last.
            // The tables are not cleared first, so calling this twice on one instance runs into
            // the duplicate checks and throws.
            if (additionalFiles != null && additionalFiles.Count > 0)
            {
                fileNames.AddRange(additionalFiles);
            }

            // load module configs from all config files
            foreach (var fileName in fileNames)
            {
                // Every file is opened once in each pass. All module passes must finish first,
                // because route patterns are matched against the coders of every file, so a route
                // in one file can name coders from another.
                var resFile = AlbeTix.Misc.AlbeTixDataFile.GetDataResFile(fileName, "Res");
                if (resFile == null)
                {
                    throw new AudConvFileNotFoundException(fileName);
                }
                LoadModuleConfig(resFile);
            }

            // gather all coder configs from module configs
            foreach (AudConvModuleConfig config in ModuleConfigs.Values)
            {
                foreach (var id in config.CoderConfigsMaster.Keys)
                {
                    // Dictionary.Add throws if two modules declare the same coder id.
                    AllCoderConfigs.Add(id, config.CoderConfigsMaster[id]);
                }
            }

            // load route configs from all config files
            foreach (var fileName in fileNames)
            {
                var resFile = AlbeTix.Misc.AlbeTixDataFile.GetDataResFile(fileName, "Res");
                if (resFile == null)
                {
                    throw new AudConvFileNotFoundException(fileName);
                }
                LoadRouteConfig(resFile);
            }

            // gather all unique source, destination types.
            foreach (var key in RouteConfigs.Values)
            {
                // Groups route endpoints by source type; the HashSet collapses repeated
                // destinations, relying on AudConvFileType equality.
                if (RouteFromToTypes.ContainsKey(key.FirstInType))
                {
                    RouteFromToTypes[key.FirstInType].Add(key.LastOutType);
                }
                else
                {
                    var hash = new HashSet<AudConvFileType>();
                    hash.Add(key.LastOutType);
                    RouteFromToTypes.Add(key.FirstInType, hash);
                }
            }

            // Check a definition
            if (ModuleConfigs.Count == 0 || AllCoderConfigs.Count == 0 || RouteConfigs.Count == 0)
            {
                // This check runs only after both passes, and any one empty table makes the whole
                // definition invalid.
                throw new AudConvInvalidConfigException("definition is empty");
            }
        }

        /** <summary>Command line parameters and so on which are stored previous session are saved in specified res file.</summary> */
        public void SaveSettings(AlbeTix.Misc.BxResFile resFile, string section)
        {
            // Each coder writes through its own SettingConfig into the same section of the given
            // file.
            foreach (AudConvCoderConfig coderConfig in AllCoderConfigs.Values)
            {
                coderConfig.SettingConfig.SaveSettings(resFile, section);
            }
        }

        /** <summary>Load command line parameters which are stored previous session from specified res file.</summary> */
        public void LoadSettings(AlbeTix.Misc.BxResFile resFile, string section)
        {
            foreach (AudConvCoderConfig coderConfig in AllCoderConfigs.Values)
            {
                coderConfig.SettingConfig.LoadSettings(resFile, section);
            }
        }
        /** <summary>Reset command line parameters to defaults.</summary> */
        public void ResetSettings()
        {
            foreach (AudConvCoderConfig coderConfig in AllCoderConfigs.Values)
            {
                coderConfig.SettingConfig.ResetSettings();
            }
        }

        /** <summary>Get an array of source types.</summary> */
        public AudConvFileType[] GetFromTypes()
        {
            return RouteFromToTypes.Keys.ToArray();
        }
        /** <summary>Get destination types from specified source type.</summary> */
        public AudConvFileType[] GetToTypes(AudConvFileType fromType)
        {
            if (!RouteFromToTypes.ContainsKey(fromType))
            {
                // Throws for a source type that no route starts from, instead of returning an
                // empty array; the type's text is passed as the parameter name.
                throw new ArgumentException("not found", fromType.ToString());
            }
            return RouteFromToTypes[fromType].ToArray();
        }
        /** <summary>Get a route from specified source and destination types.</summary> */
        public AudConvRouteConfig GetRouteByTypes(AudConvFileType fromType, AudConvFileType toType)
        {
            // Returns null for an unknown pair instead of throwing, unlike GetToTypes.
            int dictKey = AudConvRouteConfig.MakeDictKey(fromType, toType);
            if (RouteConfigs.ContainsKey(dictKey))
            {
                return RouteConfigs[dictKey];
            }
            return null;
        }

        /** <summary>Get a translated string readed by Trns class.</summary> */
        public static string TrnsEval(string value)
        {
            bool available;
            // When evaluation reports that the value is not available but text came back, the raw
            // entry is looked up using that text as both key and fallback.
            value = AlbeTix.Misc.Trns.EvaluateSection(TrnsSection, value, out available, true);
            if (!String.IsNullOrEmpty(value) && !available)
            {
                value = AlbeTix.Misc.Trns.GetRawSection(TrnsSection, value, value, true);
            }
            return value;
        }
        /** <summary>Get a translated specified parameter string.</summary> */
        public static string TrnsParam(string paramName)
        {
            // For example, "bitrate" looks up the key "$param.bitrate" and passes the plain name
            // as the fallback text.
            return AlbeTix.Misc.Trns.GetRawSection(TrnsSection, TrnsParamPrefix + paramName, paramName, true);
        }

    }
}
