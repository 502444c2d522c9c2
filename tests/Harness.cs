using System;
using System.Diagnostics;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using G2048Plus.Game;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs the start program, the phone's part, on the given actions and returns what it printed.</summary>
    public sealed class PhoneRun : IDisposable
    {
        /// <summary>The phone's storage for this test; removed at the end.</summary>
        public string Home { get; } = Path.Combine(Path.GetTempPath(), "g2048-" + Guid.NewGuid().ToString("N"));

        /// <summary>A new process, as a new start of the app on the phone.</summary>
        public string Start(params string[] actions)
        {
            var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Phone.dll"));
            info.Environment["XDG_DATA_HOME"] = Home;
            info.Environment["ALSOFT_DRIVERS"] = "null";
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(string.Join("\n", actions) + "\n");
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        /// <summary>Writes a save of the engine's layout (Save) into the phone's storage, so the next start restores it.</summary>
        public void SaveGame(GameMode mode, int score, params int[] rows)
        {
            if (!Directory.Exists(Home)) Start();
            string store = Path.GetDirectoryName(Directory.GetFiles(Home, "__ApplicationSettings", SearchOption.AllDirectories).Single());
            File.WriteAllBytes(Path.Combine(store, "game.saveX"), Saves.Layout(mode, score, rows));
        }

        public void Dispose()
        {
            if (Directory.Exists(Home)) Directory.Delete(Home, true);
        }

        /// <summary>The last screen printed.</summary>
        public static string Last(string output)
        {
            return output.Substring(output.LastIndexOf("== ", StringComparison.Ordinal));
        }
    }

    public static class Saves
    {
        /// <summary>
        /// The layout GameEngine.Save writes: mode, State 0, Moves 0, IsCheckWin, no pending tile,
        /// then the states (score, largest tile, the board column by column): the board given, row by
        /// row, and the same board once more as the state before it, so Practice has one undo step.
        /// </summary>
        public static byte[] Layout(GameMode mode, int score, int[] rows)
        {
            int size = (int)Math.Sqrt(rows.Length);
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                writer.Write((byte)mode);
                writer.Write(0);
                writer.Write(0);
                writer.Write(true);
                writer.Write(false);
                for (int state = 0; state < 2; state++)
                {
                    writer.Write(score);
                    writer.Write(rows.Max());
                    for (int i = 0; i < size; i++)
                        for (int j = 0; j < size; j++)
                            writer.Write(rows[j * size + i]);
                }
            }
            return stream.ToArray();
        }

        /// <summary>Puts the save into this process's storage.</summary>
        public static void Store(GameMode mode, int score, params int[] rows)
        {
            using (var file = new IsolatedStorageFileStream("game.saveX", FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication()))
            {
                byte[] bytes = Layout(mode, score, rows);
                file.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>Puts the save into this process's storage and loads it as the app does at start.</summary>
        public static GameEngine Load(GameMode mode, int score, params int[] rows)
        {
            Store(mode, score, rows);
            GameEngine game = GameEngine.Load();
            IsolatedStorageFile.GetUserStoreForApplication().DeleteFile("game.saveX");
            return game;
        }

        /// <summary>Runs the start program in this process, where a test may set what the phone holds (a licence).</summary>
        public static string RunHere(params string[] actions)
        {
            TextReader input = Console.In;
            TextWriter output = Console.Out;
            var screen = new StringWriter();
            Console.SetIn(new StringReader(string.Join("\n", actions) + "\n"));
            Console.SetOut(screen);
            try { Phone.Program.Main(new string[0]); }
            finally
            {
                Console.SetIn(input);
                Console.SetOut(output);
            }
            return screen.ToString();
        }

        /// <summary>Removes what the app keeps in this process's storage.</summary>
        public static void Clean()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string name in new[] { "game.saveX", "game.save", "crash.report", "__ApplicationSettings" })
                if (store.FileExists(name)) store.DeleteFile(name);
        }

        /// <summary>The board row by row, as the rows given to Load.</summary>
        public static int[] Rows(GameEngine game)
        {
            int size = game.FieldSize;
            return Enumerable.Range(0, size * size).Select(k => game.Field[k % size, k / size]).ToArray();
        }
    }
}
