/*
 * Collects the file and directory paths that a C++ project, or one of its files, uses in the
 * active build, by reading evaluated properties from the C++ project engine and returning them as
 * "CATEGORY|name|value" strings. Initialize must run first to store the DTE object and optionally
 * open a log; Close ends the log. GetProjectLocations walks the configuration directories and the
 * build tools, while GetProjectItemLocations picks the one tool of a file's active configuration.
 * Both go through per-tool readers that set the shared mRule storage and mField prefix before
 * calling GetProperty, which appends to the shared mLocations list. Each entry point clears that
 * list and returns it, so a result holds only until the next call.
 */
namespace ObteTec
{
    using EnvDTE;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    //  Managed interface 
    public class VSApi
    {
        /// <summary>
        /// Result buffer shared by both location queries. Each query clears it at its start and
        /// returns it by reference, so a list a caller kept is emptied and refilled by the next
        /// query.
        /// </summary>
        private readonly List<string> mLocations = new List<string>();
        /// <summary>
        /// Automation root stored by Initialize. getProjectConfig reads the active solution build
        /// from it, so file-level calls need Initialize first.
        /// </summary>
        private DTE mDTE;
        /// <summary>
        /// Null when no log path was given, in which case Log does nothing.
        /// </summary>
        private StreamWriter mLog;
        /// <summary>
        /// Property storage that GetProperty reads from. Each tool reader and the
        /// configuration-directories step assign it just before their GetProperty calls, so it
        /// refers to the tool currently being read.
        /// </summary>
        private Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage mRule;
        /// <summary>
        /// Prefix joined to property names with a dot: "Linker" turns OutputFile into
        /// Linker.OutputFile. An empty string means no prefix.
        /// </summary>
        private string mField = "";
        /// <summary>
        /// The kind of path a property holds; its ordinal indexes category_type.
        /// </summary>
        private enum categories
        {
            CATEGORY_FILE,
            CATEGORY_DIRECTORY,
            CATEGORY_EITHER
        };

        /// <summary>
        /// Labels listed in the same order as the enum, because GetProperty and AddProperty index
        /// this array with (int)category. Reordering either one mislabels every entry.
        /// </summary>
        private string[] category_type = new string[]{
            "FILE",
            "DIRECTORY",
            "EITHER"
        };

        public VSApi()
        {
        }

        /// <summary>
        /// Must be called before any query.
        /// </summary>
        public void Initialize(EnvDTE.DTE dte, string logfile = null)
        {
            if (logfile != null)
            {
                // StreamWriter(path) creates the file, replacing any existing file of that name.
                mLog = new StreamWriter(logfile);
            }
            mDTE = dte;
            // Written after mDTE is set; this is a no-op when no log file was given.
            Log("VSApi LOG START");
        }

        /// <summary>
        /// Routes through Close, so an open log still gets its end line and is closed when the
        /// caller never called Close.
        /// </summary>
        ~VSApi() 
        {
            Close();
        }

        public void Close()
        {
            // Must come before the writer is closed, since Log writes only while mLog is set.
            Log("VSApi LOG END");
            if (mLog != null)
            {
                mLog.Close();
                // Nulling the writer makes a repeated Close, such as the finalizer's after an
                // explicit call, write nothing and close nothing.
                mLog = null;
            }
        }

        private void Log(string message)
        {
            if (mLog != null)
            {
                mLog.WriteLine(message);
                // Flushing each line keeps the log complete up to the last message, even if Close
                // never runs.
                mLog.Flush();
            }
        }

        //  Interface implementation
        public int GetVSVersion()
        {
            // A constant that does not depend on the DTE passed to Initialize.
            return 14;
        }

        /// <summary>
        /// Builds the key that selects a project's entry in the active solution configuration. For
        /// example, configuration Debug on platform x64 gives "Debug|x64", or just "x64" when
        /// platform_only is set. projectName is the project's unique name.
        /// </summary>
        private string getProjectConfig(string projectName, bool platform_only = false)
        {
            var solutionBuild = mDTE.Solution.SolutionBuild;
            // Goes through the active solution configuration, so the result follows whatever build
            // the IDE currently has selected.
            var context = solutionBuild.ActiveConfiguration.SolutionContexts.Item(projectName);
            if (platform_only) 
            {
                return context.PlatformName;
            } 
            else 
            {
                return context.ConfigurationName + "|" + context.PlatformName;
            }
        }

        /// <summary>
        /// Expands IDE macros in expr against the project's active configuration. A project that is
        /// not C++ gets expr back unchanged rather than an error, and AddProperty relies on this.
        /// </summary>
        public string EvaluateProject(EnvDTE.Project project, string expr)
        {
            //  Use IDE to evaluate the value of a property
            var vcproject = project.Object as Microsoft.VisualStudio.VCProjectEngine.VCProject;
            if (vcproject == null)
            {
                Log("not a VCProject");
                return expr;
            }
            var result = GetVCConfiguration(vcproject).Evaluate(expr);
            Log("EvaluateProject " + expr + "=" + result);
            return result;
        }

        /// <summary>
        /// Expands macros in expr with the file's own configuration that matches its project's
        /// active configuration and platform, so settings overridden for that file apply. Every
        /// lookup step that yields null returns expr unchanged; the chain is the same one
        /// GetProjectItemLocations follows.
        /// </summary>
        public string EvaluateProjectItem(EnvDTE.ProjectItem project_item, string expr)
        {
            // Text with no '$' has no macro to expand, so all the COM lookups below are skipped.
            if (!expr.Contains('$'))
            {
                return expr;
            }
            var projectItem = project_item.Object as Microsoft.VisualStudio.VCProjectEngine.VCProjectItem;
            if (projectItem == null)
            {
                return expr;
            }
            // Only files carry file configurations; other project items return here.
            var file = projectItem as Microsoft.VisualStudio.VCProjectEngine.VCFile;
            if (file == null)
            {
                return expr;
            }
            var collection = file.FileConfigurations as Microsoft.VisualStudio.VCProjectEngine.IVCCollection;
            if (collection == null)
            {
                return expr;
            }
            var parent = project_item.ContainingProject;
            if (parent == null)
            {
                return expr;
            }
            // Selects the file configuration by the "configuration|platform" key of the containing
            // project's entry in the active solution build.
            var fileCfg = collection.Item(getProjectConfig(parent.UniqueName)) as Microsoft.VisualStudio.VCProjectEngine.VCFileConfiguration;
            if (fileCfg == null)
            {
                return expr;
            }
            var result = fileCfg.Evaluate(expr);
            Log("EvaluateProjectItem " + expr + "=" + result);
            return result;            
        }

        //  Get the current (active) configuration
        public Microsoft.VisualStudio.VCProjectEngine.VCConfiguration GetVCConfiguration(Microsoft.VisualStudio.VCProjectEngine.VCProject project)
        {
            // GetProjectLocations treats a null result as "no locations".
            return project.ActiveConfiguration;
        }

        //  Get a property, based on the current (MSBuild) rule set (mRule)
        private void GetProperty(string name, categories category=categories.CATEGORY_FILE)
        {
            // Reads name from mRule, which the caller must assign first, and appends one entry.
            var value = "";
            try 
            {
                // Values come back already evaluated, so they need no EvaluateProject pass.
                value = mRule.GetEvaluatedPropertyValue(name);
            }
            catch (Exception e) 
            {
                Log("GetProperty: " + name + " - Error:" + e.Message);
                // One property that fails to evaluate is logged and left out, and the caller's
                // remaining properties are still read.
                return;
            }
            if (mField.Length > 0)
            {
                // The prefix is applied only after a successful read, so failures are logged under
                // the bare name.
                name = mField + "." + name;
            }
            // Example: category DIRECTORY, mField "Linker", name AdditionalLibraryDirectories and
            // value "lib;ext" give "DIRECTORY|Linker.AdditionalLibraryDirectories|lib;ext". A
            // value with several paths stays a single entry.
            mLocations.Add(category_type[(int)category] + "|" + name + "|" + value);
            Log("GetProperty: '" + category_type[(int)category] + "|" + name + "|" + value + "'");
        }

        /// <summary>
        /// Adds a raw value the caller already holds, after expanding its macros against the
        /// project. Unlike GetProperty, it ignores mField, so the name is stored as given.
        /// </summary>
        private void AddProperty(EnvDTE.Project project, string name, string value, categories category=categories.CATEGORY_FILE)
        {
            var v = EvaluateProject(project, value);
            mLocations.Add(category_type[(int)category] + "|" + name + "|" + v);
            Log("AddProperty: '" + category_type[(int)category] + "|" + name + "|" + v + "'");
        }

        /// <summary>
        /// Each reader below logs its own name, casts the tool to rule property storage, throws if
        /// the cast fails, then reads a fixed list of properties. Such a throw escapes
        /// GetProjectLocations, but GetProjectItemLocations catches it and turns it into an Error
        /// entry.
        /// </summary>
        private void GetVCResourceCompilerToolProperties(object tool)
        {
            Log("GetVCResourceCompilerToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCResourceCompilerTool");
            }
            GetProperty("AdditionalIncludeDirectories", categories.CATEGORY_DIRECTORY);
            GetProperty("ResourceOutputFileName", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Used only for a single file whose tool is the managed resource compiler.
        /// </summary>
        private void GetVCManagedResourceCompilerToolProperties(object tool)
        {
            Log("GetVCManagedResourceCompilerToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCManagedResourceCompilerTool");
            }
            GetProperty("OutputFileName", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Used only for a single file. mField is empty in item queries, so these names carry no
        /// prefix.
        /// </summary>
        private void GetVCCLCompilerToolProperties(object tool)
        {
            Log("GetVCCLCompilerToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCCLCompilerTool");
            }
            GetProperty("AdditionalIncludeDirectories", categories.CATEGORY_DIRECTORY);
            GetProperty("AdditionalUsingDirectories", categories.CATEGORY_DIRECTORY);
            GetProperty("PrecompiledHeaderFile", categories.CATEGORY_FILE);
            GetProperty("PrecompiledHeaderOutputFile", categories.CATEGORY_FILE);
            GetProperty("AssemblerListingLocation", categories.CATEGORY_EITHER);
            GetProperty("ObjectFileName", categories.CATEGORY_EITHER);
            GetProperty("ProgramDataBaseFileName", categories.CATEGORY_EITHER);
            GetProperty("BrowseInformationFile", categories.CATEGORY_FILE);
            GetProperty("XMLDocumentationFileName", categories.CATEGORY_FILE);
            GetProperty("ForcedIncludeFiles", categories.CATEGORY_FILE);
            GetProperty("ForcedUsingFiles", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Used for a file with a custom build step; at project level this tool type is skipped.
        /// </summary>
        private void GetVCCustomBuildToolProperties(object tool)
        {
            Log("GetVCCustomBuildToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCCustomBuildTool");
            }
            GetProperty("Outputs", categories.CATEGORY_FILE);
            GetProperty("AdditionalInputs", categories.CATEGORY_FILE);
            GetProperty("RootFolder", categories.CATEGORY_DIRECTORY);
        }

        /// <summary>
        /// Used only for a single file; GetProjectLocations skips this tool type.
        /// </summary>
        private void GetVCMidlToolProperties(object tool)
        {
            Log("GetVCMidlToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCMidlTool");
            }
            GetProperty("AdditionalIncludeDirectories", categories.CATEGORY_DIRECTORY);
            GetProperty("AdditionalMetadataDirectories", categories.CATEGORY_DIRECTORY);
            GetProperty("OutputDirectory", categories.CATEGORY_DIRECTORY);
            GetProperty("TypeLibraryName", categories.CATEGORY_FILE);
            GetProperty("HeaderFileName", categories.CATEGORY_FILE);
            GetProperty("DLLDataFileName", categories.CATEGORY_FILE);
            GetProperty("MetadataFileName", categories.CATEGORY_FILE);
            GetProperty("InterfaceIdentifierFileName", categories.CATEGORY_FILE);
            GetProperty("ProxyFileName", categories.CATEGORY_FILE);
            GetProperty("ClientStubFile", categories.CATEGORY_FILE);
            GetProperty("ServerStubFile", categories.CATEGORY_FILE);
            GetProperty("RedirectOutputAndErrors", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Called at project level under the Librarian prefix.
        /// </summary>
        private void GetVCLibrarianToolProperties(object tool)
        {
            Log("GetVCLibrarianToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCLibrarianTool");
            }
            GetProperty("AdditionalDependencies", categories.CATEGORY_FILE);
            GetProperty("AdditionalLibraryDirectories", categories.CATEGORY_DIRECTORY);
            GetProperty("ModuleDefinitionFile", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Called at project level under the Linker prefix; it holds the longest fixed list of
        /// properties.
        /// </summary>
        private void GetVCLinkerToolProperties(object tool)
        {
            Log("GetVCLinkerToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCLinkerTool");
            }
            GetProperty("OutputFile", categories.CATEGORY_FILE);
            GetProperty("AddModuleNamesToAssembly", categories.CATEGORY_DIRECTORY);
            GetProperty("EmbedManagedResourceFile", categories.CATEGORY_FILE);
            GetProperty("AdditionalLibraryDirectories", categories.CATEGORY_DIRECTORY);
            GetProperty("ModuleDefinitionFile", categories.CATEGORY_FILE);
            GetProperty("MergedIDLBaseFileName", categories.CATEGORY_FILE);
            GetProperty("TypeLibraryFile", categories.CATEGORY_FILE);
            GetProperty("ProgramDatabaseFile", categories.CATEGORY_FILE);
            GetProperty("MapFileName", categories.CATEGORY_FILE);
            GetProperty("ImportLibrary", categories.CATEGORY_FILE);
            GetProperty("AssemblyLinkResource", categories.CATEGORY_FILE);
            GetProperty("WindowsMetadataFile", categories.CATEGORY_FILE);
            GetProperty("WindowsMetadataLinkKeyFile", categories.CATEGORY_FILE);
            GetProperty("LinkKeyFile", categories.CATEGORY_FILE);
            GetProperty("ManifestFile", categories.CATEGORY_FILE);
            GetProperty("AdditionalDependencies", categories.CATEGORY_FILE);
            GetProperty("MidlCommandFile", categories.CATEGORY_FILE);
            GetProperty("ProfileGuidedDatabase", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Reads the same two properties as GetVCXMLDataGeneratorToolProperties.
        /// GetProjectLocations calls this one, under the XMLDocGen prefix.
        /// </summary>
        private void GetVCXDCMakeToolProperties(object tool)
        {
            Log("GetVCXDCMakeToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("No property storage for XMLDataGenerator");
            }
            GetProperty("AdditionalDocumentFile", categories.CATEGORY_FILE);
            GetProperty("OutputFile", categories.CATEGORY_FILE);
        }

        private void GetVCXMLDataGeneratorToolProperties(object tool)
        {
            Log("GetVCXMLDataGeneratorToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCXMLDataGeneratorTool");
            }
            GetProperty("AdditionalDocumentFile", categories.CATEGORY_FILE);
            GetProperty("OutputFile", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Called at project level under the BrowseInfo prefix.
        /// </summary>
        private void GetVCBscMakeToolProperties(object tool)
        {
            Log("GetVCBscMakeToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCBscMakeTool");
            }
            GetProperty("OutputFile", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Called at project level under the ManifestTool prefix.
        /// </summary>
        private void GetVCManifestToolProperties(object tool)
        {
            Log("GetVCManifestToolProperties");
            mRule = tool as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
            if (mRule == null) {
                throw new Exception("NOT VCManifestTool");
            }
            GetProperty("AdditionalManifestFiles", categories.CATEGORY_FILE);
            GetProperty("ManifestFromManagedAssembly", categories.CATEGORY_FILE);
            GetProperty("OutputManifestFile", categories.CATEGORY_FILE);
            GetProperty("ResourceOutputFileName", categories.CATEGORY_FILE);
            GetProperty("InputResourceManifests", categories.CATEGORY_FILE);
            GetProperty("TypeLibraryFile", categories.CATEGORY_FILE);
            GetProperty("RegistrarScriptFile", categories.CATEGORY_FILE);
            GetProperty("ComponentFileName", categories.CATEGORY_FILE);
            GetProperty("ReplacementsFile", categories.CATEGORY_FILE);
            GetProperty("UpdateFileHashesSearchPath", categories.CATEGORY_DIRECTORY);
            GetProperty("DependencyInformationFile", categories.CATEGORY_FILE);
        }

        /// <summary>
        /// Returns project-level locations: the build log file, the VC++ directory paths and the
        /// paths of selected build tools. It returns null for a project that is not C++, for a
        /// missing active configuration, or for a missing tools collection; in that last case the
        /// entries already added stay in mLocations but are not returned.
        /// </summary>
        public List<string> GetProjectLocations(EnvDTE.Project project)
        {
            // Both resets come first, so entries or a prefix left over from an earlier query never
            // leak in and the directory properties below get no prefix.
            mLocations.Clear();
            mField = "";
            Log("GetLocations for Project '" + project.Name + "'");

            var vcproject = project.Object as Microsoft.VisualStudio.VCProjectEngine.VCProject;
            if (vcproject == null)
            {
                return null;
            }
            var cfg = GetVCConfiguration(vcproject);
            if (cfg == null)
            {
                return null;
            }
            Log("VC++ Directories");
            // BuildLogFile is a raw configuration value, so AddProperty expands its macros. The
            // rule properties below come back already evaluated.
            AddProperty(project, "BuildLogFile", cfg.BuildLogFile);
            var rules = cfg.Rules;
            if (rules != null)
            {
                // The rule named ConfigurationDirectories holds the VC++ directory paths. If there
                // are no rules or no such rule, these entries are skipped and the tools are still
                // read.
                mRule = rules.Item("ConfigurationDirectories") as Microsoft.VisualStudio.VCProjectEngine.IVCRulePropertyStorage;
                if (mRule != null)
                {
                    GetProperty("ExecutablePath", categories.CATEGORY_DIRECTORY);
                    GetProperty("IncludePath", categories.CATEGORY_DIRECTORY);
                    GetProperty("ReferencePath", categories.CATEGORY_DIRECTORY);
                    GetProperty("LibraryPath", categories.CATEGORY_DIRECTORY);
                    GetProperty("LibraryWPath", categories.CATEGORY_DIRECTORY);
                    GetProperty("SourcePath", categories.CATEGORY_DIRECTORY);
                    GetProperty("ExcludePath", categories.CATEGORY_DIRECTORY);
                }
            }
            var tools = cfg.Tools as Microsoft.VisualStudio.VCProjectEngine.IVCCollection;
            if (tools == null)
            {
                return null;
            }
            // Each tool is tested against the known types in order, and the first match wins. Only
            // the linker, librarian, browse-info, XML documentation and manifest tools are read;
            // the others are logged as not handled at project level.
            foreach (var tool in tools)
            {
                // Cleared for each tool, so a prefix from the previous tool never carries over to
                // the next one.
                mField = "";
                if (tool != null)
                {
                    Log("Processing tool:" + tool);
                }
                else
                {
                    Log("TOOL IS NULL!");
                    continue;
                }
                var linker = tool as Microsoft.VisualStudio.VCProjectEngine.VCLinkerTool;
                if (linker != null) 
                {
                    mField = "Linker";
                    GetVCLinkerToolProperties(linker);
                    continue;
                }
                var librarian = tool as Microsoft.VisualStudio.VCProjectEngine.VCLibrarianTool;
                if (librarian != null) 
                {
                    mField = "Librarian";
                    GetVCLibrarianToolProperties(librarian);
                    continue;
                }
                var bsc_make = tool as Microsoft.VisualStudio.VCProjectEngine.VCBscMakeTool;
                if (bsc_make != null) 
                {
                    mField = "BrowseInfo";
                    GetVCBscMakeToolProperties(bsc_make);
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCCustomBuildTool) 
                {
                    Log("VCCustomBuildTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCPreBuildEventTool) 
                {
                    Log("VCPreBuildEventTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCPreLinkEventTool) 
                {
                    Log("VCPreLinkEventTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCPostBuildEventTool) 
                {
                    Log("VCPostBuildEventTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCXMLDataGeneratorTool) 
                {
                    Log("VCXMLDataGeneratorTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCManagedResourceCompilerTool) 
                {
                    Log("VCManagedResourceCompilerTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCResourceCompilerTool) 
                {
                    Log("VCResourceCompilerTool not handled at project level");
                    continue;
                }
                var xmldocgen = tool as Microsoft.VisualStudio.VCProjectEngine.VCXDCMakeTool;
                if (xmldocgen != null)
                {
                    mField = "XMLDocGen";
                    GetVCXDCMakeToolProperties(xmldocgen);
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCMidlTool)
                {
                    Log("VCMidlTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCFxCopTool) 
                {
                    Log("VCFxCopTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCALinkTool) 
                {
                    Log("VCALinkTool not handled at project level");
                    continue;
                }
                var manifest = tool as Microsoft.VisualStudio.VCProjectEngine.VCManifestTool;
                if (manifest != null) 
                {
                    mField = "ManifestTool";
                    GetVCManifestToolProperties(manifest);
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCNMakeTool)
                {
                    Log("VCNMakeTool not handled at project level");
                    continue;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCCLCompilerTool) 
                {
                    Log("VCCLCompilerTool not handled at project level");
                    continue;
                }
                // An unmatched tool is only logged, and the loop moves on.
                Log("Tool " + tool + " not recognized");
            }

            // Returns the shared list itself, not a copy.
            return mLocations;
        }

        /// <summary>
        /// Returns the locations for one file, read from the single tool of its active file
        /// configuration, with no prefix. A failure in the lookup chain or in a tool reader is
        /// caught and reported as one Error entry instead of being thrown. A file excluded from the
        /// build returns null.
        /// </summary>
        public List<string> GetProjectItemLocations(EnvDTE.ProjectItem project_item)
        {
            mLocations.Clear();
            Log("GetProjectItemLocations for Project Item '" + project_item.Name + "'");
            mField = "";
            try 
            {
                var projectItem = project_item.Object as Microsoft.VisualStudio.VCProjectEngine.VCProjectItem;
                if (projectItem == null) 
                {
                    // Each null in the lookup chain throws, so every failure reaches the catch
                    // below with its own message.
                    throw new Exception("No VCProjectItem");
                }
                var file = projectItem as Microsoft.VisualStudio.VCProjectEngine.VCFile;
                if (file == null)
                {
                    throw new Exception("No VCFile");
                }
                var collection = file.FileConfigurations as Microsoft.VisualStudio.VCProjectEngine.IVCCollection;
                if (collection == null)
                {
                    throw new Exception("No IVCCollection");
                }
                var parent = project_item.ContainingProject;
                if (parent == null)
                {
                    throw new Exception("No VCProject parent");
                }
                // Uses the same key as EvaluateProjectItem, so the locations and the macro
                // expansion refer to the same file configuration.
                var fileCfg = collection.Item(getProjectConfig(parent.UniqueName)) as Microsoft.VisualStudio.VCProjectEngine.VCFileConfiguration;
                if (fileCfg == null)
                {
                    throw new Exception("No VCFileConfiguration");
                }
                // Null here is distinct from the empty list returned for a tool nobody reads.
                if (fileCfg.ExcludedFromBuild)
                {
                    return null;
                }
                // Checks run in order; the first matching reader fills mLocations and returns.
                var tool = fileCfg.Tool;
                var cltool = tool as Microsoft.VisualStudio.VCProjectEngine.VCCLCompilerTool;
                if (cltool != null)
                {
                    GetVCCLCompilerToolProperties(cltool);
                    return mLocations;
                }
                var rctool = tool as Microsoft.VisualStudio.VCProjectEngine.VCResourceCompilerTool;
                if (rctool != null) 
                {
                    GetVCResourceCompilerToolProperties(rctool);
                    return mLocations;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCXMLDataGeneratorTool) 
                {
                    // This branch and the NMake and FxCop branches below only log and do not
                    // return. Control therefore reaches the later checks and, with no match, the
                    // final log line and an empty list.
                    Log("VCXMLDataGeneratorTool not handled");
                }
                var mrctool = tool as Microsoft.VisualStudio.VCProjectEngine.VCManagedResourceCompilerTool;
                if (mrctool != null) 
                {
                    GetVCManagedResourceCompilerToolProperties(mrctool);
                    return mLocations;
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCNMakeTool)
                {
                    Log("VCNMakeTool not handled");
                }
                if (tool is Microsoft.VisualStudio.VCProjectEngine.VCFxCopTool) 
                {
                    Log("VCFxCopTool not handled");
                }
                var cbtool = tool as Microsoft.VisualStudio.VCProjectEngine.VCCustomBuildTool;
                if (cbtool != null) 
                {
                    GetVCCustomBuildToolProperties(cbtool);
                    return mLocations;
                }
                var midltool = tool as Microsoft.VisualStudio.VCProjectEngine.VCMidlTool;
                if (midltool != null) 
                {
                    GetVCMidlToolProperties(midltool);
                    return mLocations;
                }
                // The shared list is returned empty in this case.
                Log("Tool" + tool + " not recognized");
            }
            catch (Exception e) 
            {
                // Example: for item main.cpp whose object is not a VCFile, the entry is
                // "Error|main.cpp|No VCFile". Its first field is "Error" rather than a category
                // label.
                Log("Sending: 'Error|" + project_item.Name + "|" + e.Message + "'");
                mLocations.Add("Error|" + project_item.Name + "|" + e.Message);
            }
            // Reached after the catch, or after an unrecognized tool with the list still empty.
            return mLocations;
        }
    }
}
