using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace TorvoliaQuizocalypse.Tests
{
    /// <summary>
    /// The built program, started as the README starts it, with commands written to its standard
    /// input and its output read back; its saves go to a folder of its own.
    /// </summary>
    public sealed class GameProcess : IDisposable
    {
        private Process _Process;
        private BlockingCollection<string> _Lines = new BlockingCollection<string>();
        private StringBuilder _Log = new StringBuilder();

        public string SaveFolder { get; private set; }

        public GameProcess()
        {
            SaveFolder = Directory.CreateTempSubdirectory("quizocalypse").FullName;
            string host = Path.GetFileNameWithoutExtension(Environment.ProcessPath) == "dotnet" ? Environment.ProcessPath : "dotnet";
            ProcessStartInfo start = new ProcessStartInfo(host, "TorvoliaQuizocalypse.dll");
            start.WorkingDirectory = AppContext.BaseDirectory;
            start.RedirectStandardInput = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.Environment["XDG_DATA_HOME"] = SaveFolder;
            _Process = Process.Start(start);
            _Process.OutputDataReceived += (sender, e) =>
            {
                if (e.Data == null)
                    _Lines.CompleteAdding();
                else
                    _Lines.Add(e.Data);
            };
            _Process.ErrorDataReceived += (sender, e) =>
            {
                if (e.Data != null)
                    lock (_Log) _Log.AppendLine("stderr: " + e.Data);
            };
            _Process.BeginOutputReadLine();
            _Process.BeginErrorReadLine();
        }

        /// <summary>
        /// Plays a whole script and returns all that the game printed until it ended.
        /// </summary>
        public static string Play(string script)
        {
            using (GameProcess game = new GameProcess())
            {
                game.Send(script);
                return game.Finish();
            }
        }

        public void Send(string commands)
        {
            _Process.StandardInput.WriteLine(commands);
            _Process.StandardInput.Flush();
        }

        /// <summary>
        /// What the last frame drew, and any line printed before it.
        /// </summary>
        public string Screen()
        {
            Send("screen");
            return Read(line => line == "end of screen");
        }

        /// <summary>
        /// Ends the input, which closes the game, and returns what it printed meanwhile.
        /// </summary>
        public string Finish()
        {
            _Process.StandardInput.Close();
            string rest = Read(line => false);
            Assert(_Process.WaitForExit(60000), "the game did not end");
            return rest;
        }

        public int ExitCode
        {
            get { return _Process.ExitCode; }
        }

        string Read(Func<string, bool> isLast)
        {
            StringBuilder read = new StringBuilder();
            string line;
            while (!_Lines.IsCompleted)
            {
                Assert(_Lines.TryTake(out line, TimeSpan.FromSeconds(60)) || _Lines.IsCompleted, "no answer from the game");
                if (line == null)
                    continue;
                read.AppendLine(line);
                lock (_Log) _Log.AppendLine(line);
                if (isLast(line))
                    break;
            }
            return read.ToString();
        }

        void Assert(bool condition, string message)
        {
            if (!condition)
                throw new TimeoutException(message + "\n" + _Log);
        }

        public void Dispose()
        {
            if (!_Process.HasExited)
                _Process.Kill();
            _Process.Dispose();
            Directory.Delete(SaveFolder, true);
        }
    }
}
