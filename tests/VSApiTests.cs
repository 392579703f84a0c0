/*
 * Each test gets a fresh fixture: Hello's Debug and Release configurations, Lib's Release|x64, an
 * IDE whose active solution configuration is Debug, and a new VSApi. The constructor gives Debug a
 * build log, a rule and two tools, so that project locations have entries to list. CppItem and
 * LibItem wrap one file whose selected file configuration carries the tool under test. All tests
 * except VersionIs14 call Initialize before querying.
 */
namespace ObteTec.Tests
{
    using System.Collections.Generic;
    using System.IO;
    using VisualStudio.StandIn;
    using Xunit;

    //  Each public call of VSApi, on a solution built in the Visual Studio stand-in
    public class VSApiTests
    {
        /// <summary>
        /// OutDir expands to C:\out\Debug\, because the constructor sets Configuration.
        /// </summary>
        private readonly ProjectConfig mDebug = new ProjectConfig("Debug", "Win32").Macro("ProjectName", "Hello").Macro("OutDir", @"C:\out\$(Configuration)\");
        private readonly ProjectConfig mRelease = new ProjectConfig("Release", "Win32").Macro("OutDir", @"C:\rel\");
        private readonly ProjectConfig mLib = new ProjectConfig("Release", "x64").Macro("OutDir", @"C:\lib\x64\");
        /// <summary>
        /// Debug maps Lib to Release|x64, so a Lib file is read through mLib, not mRelease,
        /// although both are named Release.
        /// </summary>
        private readonly Ide mIde = new Ide(
            new SolutionConfig("Debug", new ProjectContext(@"Hello\Hello.vcxproj", "Debug", "Win32"), new ProjectContext(@"Lib\Lib.vcxproj", "Release", "x64")),
            new SolutionConfig("Release", new ProjectContext(@"Hello\Hello.vcxproj", "Release", "Win32"), new ProjectContext(@"Lib\Lib.vcxproj", "Release", "x64")));
        private readonly VSApi mApi = new VSApi();
        private readonly DteProject mProject;

        /// <summary>
        /// The expected order is build log, rule property, then tool properties. CustomBuildTool's
        /// Outputs is absent, and the literal C:\lib stays unchanged.
        /// </summary>
        private readonly string[] mProjectLines = new string[]
        {
            @"FILE|BuildLogFile|C:\out\Debug\build.log",
            @"DIRECTORY|IncludePath|C:\out\Debug\inc",
            @"FILE|Linker.OutputFile|C:\out\Debug\Hello.exe",
            @"DIRECTORY|Linker.AdditionalLibraryDirectories|C:\lib"
        };

        public VSApiTests()
        {
            // This evaluates to C:\out\Debug\build.log.
            mDebug.BuildLogFile = @"$(OutDir)build.log";
            mDebug.Add(new PropertyStorage("ConfigurationDirectories").Set("IncludePath", @"$(OutDir)inc"))
                .Add(new CustomBuildTool().Set("Outputs", "x.out"))
                .Add(new LinkerTool().Set("OutputFile", @"$(OutDir)$(ProjectName).exe").Set("AdditionalLibraryDirectories", @"C:\lib"));
            mProject = new DteProject("Hello", @"Hello\Hello.vcxproj", new CppProject(mDebug));
        }

        private DteProjectItem CppItem(string path, object tool, bool excludedFromBuild = false)
        {
            // Release is added first, so a passing test shows that the Debug file configuration is
            // chosen by the active context, not by its position.
            var file = new CppFile(path).Add(mRelease, new CLCompilerTool()).Add(mDebug, tool, excludedFromBuild);
            return new DteProjectItem(Path.GetFileName(path), file, mProject);
        }

        //  A file of a second project, which builds Release|x64 in the solution's Debug configuration
        private DteProjectItem LibItem(object tool)
        {
            // Here mDebug comes first and mLib second. The Lib context Release|x64 must select
            // mLib.
            var file = new CppFile(@"C:\src\lib.cpp").Add(mDebug, new CLCompilerTool()).Add(mLib, tool);
            return new DteProjectItem("lib.cpp", file, new DteProject("Lib", @"Lib\Lib.vcxproj", new CppProject(mLib)));
        }

        [Fact]
        public void LoggedSessionWritesStartStepsAndEnd()
        {
            // A random name gives each run its own log file.
            var log = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            mApi.Initialize(mIde, log);
            mApi.EvaluateProject(mProject, "$(Platform)");
            mApi.Close();
            // The log holds a start line, one "call expression=result" line per call, and an end
            // line that Close writes.
            Assert.Equal(new[] { "VSApi LOG START", "EvaluateProject $(Platform)=Win32", "VSApi LOG END" }, File.ReadAllLines(log));
            File.Delete(log);
        }

        [Fact]
        public void VersionIs14()
        {
            // No Initialize is called here.
            Assert.Equal(14, mApi.GetVSVersion());
        }

        [Fact]
        public void ProjectExpressionIsEvaluatedInTheActiveConfiguration()
        {
            mApi.Initialize(mIde);
            Assert.Equal(@"C:\out\Debug\Hello.exe", mApi.EvaluateProject(mProject, "$(OutDir)$(ProjectName).exe"));
            // A project whose Object is not a CppProject returns the text unchanged.
            Assert.Equal("$(OutDir)", mApi.EvaluateProject(new DteProject("Web", @"Web\Web.csproj", new object()), "$(OutDir)"));
        }

        [Fact]
        public void FileExpressionIsEvaluatedInTheActiveSolutionContext()
        {
            mApi.Initialize(mIde);
            var item = CppItem(@"C:\src\main.cpp", new CLCompilerTool());
            Assert.Equal(@"C:\out\Debug\main.obj", mApi.EvaluateProjectItem(item, "$(OutDir)$(InputName).obj"));
            // Text without macros comes back as it was.
            Assert.Equal("main.obj", mApi.EvaluateProjectItem(item, "main.obj"));
            // This is Lib's OutDir C:\lib\x64\ plus lib.obj.
            Assert.Equal(@"C:\lib\x64\lib.obj", mApi.EvaluateProjectItem(LibItem(new CLCompilerTool()), "$(OutDir)$(InputName).obj"));
            // A file whose Object is not a CppFile is returned unchanged.
            Assert.Equal("$(OutDir)", mApi.EvaluateProjectItem(new DteProjectItem("notes.txt", new object(), mProject), "$(OutDir)"));
        }

        [Fact]
        public void ProjectLocationsListDirectoriesAndToolProperties()
        {
            mApi.Initialize(mIde);
            Assert.Equal(mProjectLines, mApi.GetProjectLocations(mProject));
            // A project that is not VC++ gives null.
            Assert.Null(mApi.GetProjectLocations(new DteProject("Web", @"Web\Web.csproj", new object())));
        }

        [Fact]
        public void SecondProjectsDirectoriesCarryNoToolPrefix()
        {
            mApi.Initialize(mIde);
            // The second call must return the same lines as the first.
            mApi.GetProjectLocations(mProject);
            Assert.Equal(mProjectLines, mApi.GetProjectLocations(mProject));
        }

        [Fact]
        public void FileLocationsListTheCompilersProperties()
        {
            mApi.Initialize(mIde);
            var compiler = new CLCompilerTool().Set("ObjectFileName", @"$(OutDir)$(InputName).obj").Set("AdditionalIncludeDirectories", @"$(InputDir)inc");
            Assert.Equal(new[] { @"DIRECTORY|AdditionalIncludeDirectories|C:\src\inc", @"EITHER|ObjectFileName|C:\out\Debug\main.obj" },
                mApi.GetProjectItemLocations(CppItem(@"C:\src\main.cpp", compiler)));
            // A file that is excluded from the build gives null.
            Assert.Null(mApi.GetProjectItemLocations(CppItem(@"C:\src\old.cpp", new CLCompilerTool(), true)));
            // The same compiler is reused. FileConfig's Tool setter rebinds its Evaluator to the
            // Lib file configuration, so ObjectFileName uses Lib's OutDir.
            Assert.Equal(new[] { @"DIRECTORY|AdditionalIncludeDirectories|C:\src\inc", @"EITHER|ObjectFileName|C:\lib\x64\lib.obj" }, mApi.GetProjectItemLocations(LibItem(compiler)));
            // A file that is not VC++ gives one error line, not null.
            Assert.Equal(new[] { "Error|notes.txt|No VCProjectItem" }, mApi.GetProjectItemLocations(new DteProjectItem("notes.txt", new object(), mProject)));
        }
    }
}
