/*
 * Checks whether a network is available at startup and, if so, compares the version in a local
 * text file with the tag of a GitHub release, then lets the user continue or quit. The program
 * ends in a console chat loop that gives one fixed reply to every input until the exit word is
 * typed. Main sets the order: network test, update check, continue prompt, chat. When offline it
 * skips straight to the chat. No state is shared beyond the constants.
 */
using System;
using Octokit;
using System.Threading.Tasks;

namespace AI_Virtual_Assistant
{
    class Program
    {
        /// <summary>
        /// Relative path, so it is resolved against the process's current working directory.
        /// </summary>
        private const string VersionFilePath = "version.txt";
        private const string GitHubRepoOwner = "example-user"; // Zmień na swoją nazwę użytkownika
        private const string GitHubRepoName = "database-updates"; // Zmień na nazwę repozytorium

        public static bool IsNetworkAvailable()
        {
            return System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable();
        }

        private static string GetCurrentVersion()
        {
            if (System.IO.File.Exists(VersionFilePath))
            {
                return System.IO.File.ReadAllText(VersionFilePath).Trim();
            }
            else
            {
                // With no file the version is "0.0.0", so any parseable release tag above it, such
                // as "0.0.1", counts as an update.
                return "0.0.0"; // Domyślna wersja, gdy plik nie istnieje
            }
        }

        public static async Task<bool> CheckForUpdatesAsync(string owner, string repo)
        {
            try
            {
                // The GITHUB_API_URL environment variable can override the API base address;
                // without it the public GitHub API is used.
                var client = new GitHubClient(new ProductHeaderValue("AI_Virtual_Assistant"), new Uri(Environment.GetEnvironmentVariable("GITHUB_API_URL") ?? "https://api.github.com/"));
                var releases = await client.Repository.Release.GetAll(owner, repo);

                if (releases.Count > 0)
                {
                    // The first release in the returned list is taken as the latest; the list is
                    // not sorted here.
                    var latestRelease = releases[0]; // Najnowsze wydanie
                    // TrimStart strips every leading 'v', so "v1.2.0" becomes "1.2.0".
                    string latestVersion = latestRelease.TagName.TrimStart('v'); // Usuwamy 'v' z wersji, jeśli istnieje
                    string currentVersion = GetCurrentVersion();

                    Console.WriteLine($"Aktualna wersja: {currentVersion}");
                    Console.WriteLine($"Najnowsza wersja: {latestVersion}");

                    // Numeric comparison is used when both strings parse as versions, so "1.10.0"
                    // beats "1.9.0". The ordinal string fallback would rank "1.10.0" below
                    // "1.9.0".
                    bool isNewer = Version.TryParse(latestVersion, out Version latest) && Version.TryParse(currentVersion, out Version current)
                        ? latest > current
                        : String.Compare(latestVersion, currentVersion, StringComparison.OrdinalIgnoreCase) > 0;

                    if (isNewer)
                    {
                        Console.WriteLine("Dostępna jest nowsza wersja programu.");
                        return true;
                    }
                    else
                    {
                        Console.WriteLine("Program jest aktualny.");
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the API call or comparison is printed and treated as "no update".
                Console.WriteLine("Wystąpił błąd podczas sprawdzania aktualizacji: " + ex.Message);
                return false;
            }
            // Reached when the repository returns no releases.
            return false;
        }

        private static void StartChat()
        {
            Console.WriteLine("Witaj użytkowniku w AI virtual assistant!");
            Console.WriteLine("Zasady są takie: Nie podajemy danych osobowych (imię, nazwisko, adres, miasto, ulica, kod pocztowy itp).");
            Console.WriteLine("Więc jakie jest twoje pytanie?");

            while (true)
            {
                Console.Write("Ty: ");
                string userInput = Console.ReadLine();

                // Case-insensitive match, so the exit word typed in capitals also ends the chat.
                if (userInput.Equals("wyjście", StringComparison.OrdinalIgnoreCase))
                {
                    Console.WriteLine("Asystent: Dziękuję za rozmowę. Do zobaczenia!");
                    break;
                }

                Console.WriteLine("Asystent: To ciekawe pytanie. Pozwól, że sprawdzę to dla Ciebie.");
            }
        }

        static async Task Main(string[] args)
        {
            bool isNetworkAvailable = IsNetworkAvailable();
            Console.WriteLine("TEST POŁĄCZENIA INTERNETOWEGO ZAKOŃCZONY: " + (isNetworkAvailable ? "POZYTYWNIE" : "NEGATYWNIE"));

            // Without a network, the update check and the continue prompt are both skipped.
            if (isNetworkAvailable)
            {
                bool isUpdateAvailable = await CheckForUpdatesAsync(GitHubRepoOwner, GitHubRepoName);
                Console.WriteLine("SPRAWDZENIE AKTUALIZACJI ZAKOŃCZONE: " + (isUpdateAvailable ? "POZYTYWNIE" : "NEGATYWNIE"));

                Console.Write("Czy chcesz kontynuować? (tak/nie): ");
                string userInput = Console.ReadLine();

                // Only the answer "nie" stops the program; any other answer continues to the chat.
                if (userInput.Equals("nie", StringComparison.OrdinalIgnoreCase))
                {
                    Console.WriteLine("Program zakończył działanie.");
                    return;
                }
            }

            StartChat();
        }
    }
}
