/*
 * Builds one VC++ solution in code and prints the results of the VSApi calls made on it. The
 * solution has one project, Hello, whose active configuration is Debug|Win32, and three files,
 * each with a Debug and a Release file configuration. Initialize must come before the calls, and
 * Close after them. Main walks the project and then each item, and Print writes each returned
 * list, or " null".
 */
namespace ObteTec.Example
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using VisualStudio.StandIn;

    //  Plays the ObteTec plug-in's part: builds a solution in the Visual Studio stand-in, then calls VSApi
    public static class Program
    {
        public static void Main(string[] args)
        {
            // Macro values are expanded only when they are read, and they are expanded again on
            // the way, so the order of the Macro calls does not matter. Here OutDir becomes
            // C:\work\ plus Debug\, which is C:\work\Debug\.
            var debug = new ProjectConfig("Debug", "Win32")
                .Macro("ProjectName", "Hello")
                .Macro("SolutionDir", @"C:\work\")
                .Macro("OutDir", @"$(SolutionDir)$(Configuration)\")
                .Macro("IntDir", @"$(Configuration)\");
            // Release has no SolutionDir, so its OutDir is given as a literal path.
            var release = new ProjectConfig("Release", "Win32")
                .Macro("ProjectName", "Hello")
                .Macro("OutDir", @"C:\work\Release\");
            // With Debug's macros this is Debug\Hello.log.
            debug.BuildLogFile = @"$(IntDir)$(ProjectName).log";
            // Add sends the rule to Rules and the tools to Tools, and binds each one's Evaluator
            // to debug. LibraryPath therefore becomes C:\work\lib\Win32.
            debug.Add(new PropertyStorage("ConfigurationDirectories")
                    .Set("IncludePath", @"$(SolutionDir)include")
                    .Set("LibraryPath", @"$(SolutionDir)lib\$(Platform)"))
                .Add(new LinkerTool()
                    .Set("OutputFile", @"$(OutDir)$(ProjectName).exe")
                    .Set("ProgramDatabaseFile", @"$(OutDir)$(ProjectName).pdb"))
                .Add(new PreBuildEventTool());

            // The active solution configuration is the first one passed, Debug. Each context must
            // carry the project's unique name, because Items looks it up by Name.
            var ide = new Ide(
                new SolutionConfig("Debug", new ProjectContext(@"Hello\Hello.vcxproj", "Debug", "Win32")),
                new SolutionConfig("Release", new ProjectContext(@"Hello\Hello.vcxproj", "Release", "Win32")));
            // Because the active configuration is debug, the expression on the next lines expands
            // to C:\work\Debug\Hello.exe.
            var project = new DteProject("Hello", @"Hello\Hello.vcxproj", new CppProject(debug));
            // old.cpp is excluded from the build in both configurations. The tests expect such an
            // item to give a null list.
            var items = new[]
            {
                new DteProjectItem("main.cpp", new CppFile(@"C:\work\Hello\main.cpp")
                    .Add(debug, new CLCompilerTool().Set("ObjectFileName", @"$(IntDir)$(InputName).obj").Set("AdditionalIncludeDirectories", @"$(InputDir)include"))
                    .Add(release, new CLCompilerTool()), project),
                new DteProjectItem("Hello.rc", new CppFile(@"C:\work\Hello\Hello.rc")
                    .Add(debug, new ResourceCompilerTool().Set("ResourceOutputFileName", @"$(IntDir)$(InputName).res"))
                    .Add(release, new ResourceCompilerTool()), project),
                new DteProjectItem("old.cpp", new CppFile(@"C:\work\Hello\old.cpp")
                    .Add(debug, new CLCompilerTool(), true)
                    .Add(release, new CLCompilerTool(), true), project)
            };

            // The log file is the first argument if one is given, otherwise a file in the temp
            // directory.
            var logfile = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "vsapi-example.log");
            var api = new VSApi();
            api.Initialize(ide, logfile);
            Console.WriteLine("GetVSVersion: " + api.GetVSVersion());
            Console.WriteLine("EvaluateProject $(OutDir)$(ProjectName).exe: " + api.EvaluateProject(project, "$(OutDir)$(ProjectName).exe"));
            // File macros are expanded first (InputName is main), then the project's (IntDir is
            // Debug\), which gives Debug\main.obj.
            Console.WriteLine("EvaluateProjectItem $(IntDir)$(InputName).obj: " + api.EvaluateProjectItem(items[0], "$(IntDir)$(InputName).obj"));
            Print("GetProjectLocations " + project.Name, api.GetProjectLocations(project));
            foreach (var item in items)
            {
                Print("GetProjectItemLocations " + item.Name, api.GetProjectItemLocations(item));
            }
            api.Close();
            Console.WriteLine("Log: " + logfile);
        }

        /// <summary>
        /// A null list prints as "call: null". Otherwise the header ends in a colon and each line
        /// follows, indented by four spaces.
        /// </summary>
        private static void Print(string call, List<string> lines)
        {
            Console.WriteLine(call + ":" + (lines == null ? " null" : ""));
            if (lines != null)
            {
                foreach (var line in lines)
                {
                    Console.WriteLine("    " + line);
                }
            }
        }
    }
}
