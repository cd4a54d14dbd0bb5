/*
 * Runs the program through its real entry point with scripted console input and checks the
 * captured output, and calls Program.CheckForUpdatesAsync directly against a GitHubStub listener
 * on the address put into GITHUB_API_URL. Tests that start no stub expect the update check to
 * fail. The working directory's version.txt is rewritten or deleted per test, so each test sets it
 * before running.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace AI_Virtual_Assistant
{
    // Jedna klasa: testy dzielą Console, zmienną GITHUB_API_URL i version.txt
    public class ProgramTests
    {
        private const string Address = "http://127.0.0.1:8765/";
        /// <summary>
        /// xUnit builds a new instance for each test, so this writer holds only the output of the
        /// current test.
        /// </summary>
        private readonly StringWriter output = new StringWriter();

        public ProgramTests()
        {
            Environment.SetEnvironmentVariable("GITHUB_API_URL", Address); // Bez GitHubStub nikt tu nie nasłuchuje
            Console.SetOut(output);
        }

        private string RunMain(string input)
        {
            Console.SetIn(new StringReader(input));
            // Invokes the entry point by reflection with an empty argument array; input is
            // consumed line by line from the StringReader until Main stops reading.
            typeof(Program).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            return output.ToString();
        }

        [Fact]
        public void StartAnswersEachQuestionUntilExit()
        {
            string text = RunMain("tak\nJaka jest pogoda?\nwyjście\n");

            Assert.Contains("TEST POŁĄCZENIA INTERNETOWEGO ZAKOŃCZONY: ", text);
            Assert.Contains("Witaj użytkowniku w AI virtual assistant!", text);
            Assert.Contains("Asystent: To ciekawe pytanie. Pozwól, że sprawdzę to dla Ciebie.", text);
            Assert.EndsWith("Asystent: Dziękuję za rozmowę. Do zobaczenia!" + Environment.NewLine, text);
        }

        [Fact]
        public void StartFindsNewerVersionAndNieEndsProgram()
        {
            File.WriteAllText("version.txt", "1.1.0");
            // The stub serves v1.2.0 first, which is newer than 1.1.0, so the check is positive;
            // disposing the listener at the end of the using block ends the stub's loop.
            using (GitHubStub.Start(Address, "example-user/database-updates", "v1.0.0", "v1.2.0"))
            {
                string text = RunMain("nie\n");

                Assert.Contains("SPRAWDZENIE AKTUALIZACJI ZAKOŃCZONE: POZYTYWNIE", text);
                Assert.EndsWith("Program zakończył działanie." + Environment.NewLine, text);
            }
        }

        [Theory]
        [InlineData("1.2.0", false, "v1.2.0")] // Ten sam tag
        [InlineData(null, false, "v0.0.0")] // Brak version.txt to wersja 0.0.0
        [InlineData("beta", true, "rc")] // Nie wersje: porównanie napisów
        public async Task CheckForUpdatesComparesNewestTag(string version, bool expected, params string[] tags)
        {
            if (version == null)
            {
                File.Delete("version.txt");
            }
            else
            {
                File.WriteAllText("version.txt", version);
            }
            using (GitHubStub.Start(Address, "example-user/database-updates", tags))
            {
                Assert.Equal(expected, await Program.CheckForUpdatesAsync("example-user", "database-updates"));
            }
        }

        [Fact]
        public async Task CheckForUpdatesReportsErrorAndGoesOn()
        {
            // No stub is started here, so the request to Address fails; the method reports the
            // error and returns false instead of throwing.
            Assert.False(await Program.CheckForUpdatesAsync("example-user", "database-updates"));
            Assert.Contains("Wystąpił błąd podczas sprawdzania aktualizacji: ", output.ToString());
        }
    }
}
