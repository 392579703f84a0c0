// Stand-in for Visual Studio 2015's automation model (EnvDTE), which these machines lack:
// the IDE, its solution and their collections, built in code by the caller, with the members
// that ObteTec.VSApi calls. It is not Visual Studio.
namespace VisualStudio.StandIn
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using EnvDTE;
    using Microsoft.VisualStudio.VCProjectEngine;

    //  An object that a collection can find by name
    public interface INamed
    {
        string Name { get; }
    }

    //  A collection: Item takes a 1-based number or a name
    public class Items : List<object>, IVCCollection, SolutionConfigurations, SolutionContexts
    {
        public object Item(object index)
        {
            if (index is int number)
            {
                return this[number - 1];
            }
            return this.OfType<INamed>().FirstOrDefault(item => item.Name == (string)index);
        }

        IEnumerator IVCCollection.GetEnumerator()
        {
            return GetEnumerator();
        }

        SolutionConfiguration SolutionConfigurations.Item(object index)
        {
            return (SolutionConfiguration)Item(index);
        }

        SolutionContext SolutionContexts.Item(object index)
        {
            return (SolutionContext)Item(index);
        }
    }

    //  The IDE with its open solution
    public class Ide : DTE, Solution, SolutionBuild
    {
        private readonly Items mConfigurations = new Items();

        public Ide(params SolutionConfig[] configurations)
        {
            mConfigurations.AddRange(configurations);
            ActiveConfiguration = configurations[0];
        }

        public Solution Solution => this;

        public SolutionBuild SolutionBuild => this;

        /// <summary>
        /// ActiveConfiguration has a setter here, unlike in EnvDTE, where it is read-only and a
        /// configuration becomes active through its Activate method.
        /// </summary>
        public SolutionConfiguration ActiveConfiguration { get; set; }

        public SolutionConfigurations SolutionConfigurations => mConfigurations;
    }

    //  A solution configuration ("Debug") and the context of each of its projects
    public class SolutionConfig : SolutionConfiguration, INamed
    {
        private readonly Items mContexts = new Items();

        public SolutionConfig(string name, params ProjectContext[] contexts)
        {
            Name = name;
            mContexts.AddRange(contexts);
        }

        public string Name { get; }

        public SolutionContexts SolutionContexts => mContexts;
    }

    //  The configuration and platform that a project (by its unique name) builds in a solution configuration
    public class ProjectContext : SolutionContext, INamed
    {
        public ProjectContext(string projectUniqueName, string configurationName, string platformName)
        {
            Name = projectUniqueName;
            ConfigurationName = configurationName;
            PlatformName = platformName;
        }

        public string Name { get; }

        public string ConfigurationName { get; set; }

        public string PlatformName { get; }
    }

    //  A project of the solution; Object is a CppProject for a VC++ project
    public class DteProject : Project
    {
        public DteProject(string name, string uniqueName, object projectObject)
        {
            Name = name;
            UniqueName = uniqueName;
            Object = projectObject;
        }

        public string Name { get; set; }

        public string UniqueName { get; }

        public object Object { get; }
    }

    //  A file of a project; Object is a CppFile for a VC++ file
    public class DteProjectItem : ProjectItem
    {
        public DteProjectItem(string name, object itemObject, Project containingProject)
        {
            Name = name;
            Object = itemObject;
            ContainingProject = containingProject;
        }

        public string Name { get; set; }

        public object Object { get; }

        public Project ContainingProject { get; }
    }
}
