// Stand-in for Visual Studio 2015's VC++ project engine (Microsoft.VisualStudio.VCProjectEngine),
// which these machines lack: projects, files, their configurations, tools and rules, built in code
// by the caller, with the members that ObteTec.VSApi calls. Macros are expanded for real, from the
// tables that the caller fills. It is not Visual Studio.
namespace VisualStudio.StandIn
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text.RegularExpressions;
    using Microsoft.VisualStudio.VCProjectEngine;

    internal static class Macros
    {
        //  Replaces each $(Name) with valueOf(Name); where that is null, $(Name) stays
        public static string Expand(string text, Func<string, string> valueOf)
        {
            return Regex.Replace(text, @"\$\(([^)]*)\)", match => valueOf(match.Groups[1].Value) ?? match.Value);
        }
    }

    //  A table of property values: a rule, or a tool
    public class PropertyStorage : IVCRulePropertyStorage, INamed
    {
        private readonly Dictionary<string, string> mProperties = new Dictionary<string, string>();

        public PropertyStorage(string name)
        {
            Name = name;
        }

        protected PropertyStorage()
        {
        }

        public string Name { get; protected set; }

        //  Expands macros: set by the configuration that holds it
        public Func<string, string> Evaluator { get; set; } = text => text;

        public PropertyStorage Set(string name, string value)
        {
            mProperties[name] = value;
            return this;
        }

        public string GetEvaluatedPropertyValue(string name)
        {
            string value;
            if (!mProperties.TryGetValue(name, out value))
            {
                throw new ArgumentException("The rule " + Name + " defines no property " + name);
            }
            return Evaluator(value);
        }
    }

    //  A build tool, named after its interface as Visual Studio names it ("VCLinkerTool")
    public abstract class Tool : PropertyStorage
    {
        protected Tool()
        {
            Name = "VC" + GetType().Name;
        }

        public string toolName => Name;
    }

    public class ALinkTool : Tool, VCALinkTool
    {
    }

    public class BscMakeTool : Tool, VCBscMakeTool
    {
    }

    public class CLCompilerTool : Tool, VCCLCompilerTool
    {
    }

    public class CustomBuildTool : Tool, VCCustomBuildTool
    {
    }

    public class FxCopTool : Tool, VCFxCopTool
    {
    }

    public class LibrarianTool : Tool, VCLibrarianTool
    {
    }

    public class LinkerTool : Tool, VCLinkerTool
    {
    }

    public class ManagedResourceCompilerTool : Tool, VCManagedResourceCompilerTool
    {
    }

    public class ManifestTool : Tool, VCManifestTool
    {
    }

    public class MidlTool : Tool, VCMidlTool
    {
    }

    public class NMakeTool : Tool, VCNMakeTool
    {
    }

    public class PostBuildEventTool : Tool, VCPostBuildEventTool
    {
    }

    public class PreBuildEventTool : Tool, VCPreBuildEventTool
    {
    }

    public class PreLinkEventTool : Tool, VCPreLinkEventTool
    {
    }

    public class ResourceCompilerTool : Tool, VCResourceCompilerTool
    {
    }

    public class XDCMakeTool : Tool, VCXDCMakeTool
    {
    }

    public class XMLDataGeneratorTool : Tool, VCXMLDataGeneratorTool
    {
    }

    //  A project configuration ("Debug|Win32") with its macros, tools and rules
    public class ProjectConfig : VCConfiguration, INamed
    {
        private readonly Dictionary<string, string> mMacros = new Dictionary<string, string>();
        private readonly Items mTools = new Items();
        private readonly Items mRules = new Items();

        public ProjectConfig(string configurationName, string platformName)
        {
            Name = configurationName + "|" + platformName;
            mMacros["Configuration"] = configurationName;
            mMacros["Platform"] = platformName;
        }

        public string Name { get; }

        public object Tools => mTools;

        public IVCCollection Rules => mRules;

        public string BuildLogFile { get; set; }

        public ProjectConfig Macro(string name, string value)
        {
            mMacros[name] = value;
            return this;
        }

        //  A tool goes to Tools, any other property storage (a rule) to Rules
        public ProjectConfig Add(PropertyStorage storage)
        {
            storage.Evaluator = Evaluate;
            (storage is Tool ? mTools : mRules).Add(storage);
            return this;
        }

        //  A macro's value is evaluated in turn; an unknown macro gives empty text, as in MSBuild
        public string Evaluate(string text)
        {
            string value;
            return Macros.Expand(text, name => mMacros.TryGetValue(name, out value) ? Evaluate(value) : "");
        }
    }

    public class CppProject : VCProject
    {
        public CppProject(ProjectConfig activeConfiguration)
        {
            ActiveConfiguration = activeConfiguration;
        }

        public VCConfiguration ActiveConfiguration { get; set; }
    }

    //  A source file, with a configuration for each of its project's
    public class CppFile : VCFile
    {
        private readonly Items mFileConfigurations = new Items();
        private readonly string mFullPath;

        public CppFile(string fullPath)
        {
            mFullPath = fullPath;
        }

        public object FileConfigurations => mFileConfigurations;

        public CppFile Add(ProjectConfig projectConfiguration, object tool, bool excludedFromBuild = false)
        {
            mFileConfigurations.Add(new FileConfig(mFullPath, projectConfiguration) { Tool = tool, ExcludedFromBuild = excludedFromBuild });
            return this;
        }
    }

    //  A file in one project configuration: its own macros first, then the project's
    public class FileConfig : VCFileConfiguration, INamed
    {
        private readonly Dictionary<string, string> mMacros = new Dictionary<string, string>();
        private readonly ProjectConfig mProjectConfiguration;
        private object mTool;

        public FileConfig(string fullPath, ProjectConfig projectConfiguration)
        {
            mProjectConfiguration = projectConfiguration;
            var fileName = fullPath.Substring(fullPath.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            mMacros["InputPath"] = fullPath;
            mMacros["InputDir"] = fullPath.Substring(0, fullPath.Length - fileName.Length);
            mMacros["InputFileName"] = fileName;
            mMacros["InputName"] = Path.GetFileNameWithoutExtension(fileName);
            mMacros["InputExt"] = Path.GetExtension(fileName);
        }

        public string Name => mProjectConfiguration.Name;

        public object Tool
        {
            get
            {
                return mTool;
            }
            set
            {
                mTool = value;
                var storage = value as PropertyStorage;
                if (storage != null)
                {
                    storage.Evaluator = Evaluate;
                }
            }
        }

        public bool ExcludedFromBuild { get; set; }

        public string Evaluate(string text)
        {
            string value;
            return mProjectConfiguration.Evaluate(Macros.Expand(text, name => mMacros.TryGetValue(name, out value) ? value : null));
        }
    }
}
