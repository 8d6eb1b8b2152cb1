using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace Skuldastada_TestConsole.Tests
{
    //Starts the stand-in for the web service once and stops it at the end
    public class StubFixture : IDisposable
    {
        private readonly Process mStub = ConsoleTests.Start("WsSkuldastadaStub.dll --Password=" + ConsoleTests.Password);

        public StubFixture()
        {
            // Blocks on the stub's output until ASP.NET Core reports that it is listening, because
            // requests sent earlier could fail to connect.
            while (!mStub.StandardOutput.ReadLine().Contains("Now listening on"))
            {
            }
        }

        public void Dispose()
        {
            // The stub does not exit by itself, so it is killed.
            mStub.Kill();
        }
    }

    //Runs the console as a user does and reads what it prints
    public class ConsoleTests : IClassFixture<StubFixture>
    {
        public const string Password = "test-password";
        private static readonly string mDir = AppContext.BaseDirectory;

        public static Process Start(string args)
        {
            return Process.Start(new ProcessStartInfo("dotnet", args) { RedirectStandardOutput = true, WorkingDirectory = mDir });
        }

        private static string RunConsole(string args)
        {
            Process console = Start("Skuldastada-TestConsole.dll " + args);
            // Reading all output before WaitForExit keeps a full output pipe from blocking the
            // child process.
            string output = console.StandardOutput.ReadToEnd();
            console.WaitForExit();
            return output.Trim();
        }

        [Fact]
        public void HelpPrintsTheParameters()
        {
            Assert.StartsWith("----------------PARAMETERS----------------", RunConsole("help"));
        }

        [Fact]
        public void ValidateAnswersWhetherTheFileIsWellFormed()
        {
            File.WriteAllText(Path.Combine(mDir, "good.xml"), "<a><b>x</b></a>");
            File.WriteAllText(Path.Combine(mDir, "bad.xml"), "<a><b>x</a>");
            // No M: is given here, so the test expects the console to validate when no method is
            // named.
            Assert.Equal("Valid", RunConsole("F:good.xml U:demoUser P:" + Password));
            Assert.StartsWith("Invalid: ", RunConsole("F:bad.xml U:demoUser P:" + Password + " M:Validate"));
        }

        [Fact]
        public void SendKeepsTheFile()
        {
            File.WriteAllText(Path.Combine(mDir, "sent.xml"), "<sent/>");
            string output = RunConsole("F:sent.xml U:demoUser P:" + Password + " M:send");
            Assert.StartsWith("Received as ", output);
            // The stub saved the file in received below its working directory, which is mDir,
            // under the name it printed.
            Assert.Equal("<sent/>", File.ReadAllText(Path.Combine(mDir, "received", output.Substring("Received as ".Length))));
        }

        [Fact]
        public void MissingFileIsPrintedAndLogged()
        {
            string log = Path.Combine(mDir, "Skuldastada-TestConsole.log");
            // Deleting the old log lets the check below see only this run.
            File.Delete(log);
            Assert.Equal("File Not found: " + Path.Combine(mDir, "missing.xml"), RunConsole("F:missing.xml"));
            Assert.Contains("ERROR Skuldastada_TestConsole.Program - Could not find file", File.ReadAllText(log));
        }
    }
}
