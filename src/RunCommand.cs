/*
 * Runs shell commands through cmd.exe, either one command per process or a list fed line by line
 * into a single process's standard input. Both methods block until cmd exits.
 */
using System.Collections.Generic;
using System.Diagnostics;


namespace DarkEngineObjectConverterInterface
{
    class RunCommand
    {
        public static void Execute(string SingleCommand)
        {
            Process process = new Process();
            // /C makes cmd exit after running the command, which lets WaitForExit below return.
            ProcessStartInfo startInfo = new ProcessStartInfo(@"cmd.exe", "/C " + "\"" + SingleCommand + "\"");
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            process.StartInfo = startInfo;
            process.Start();
            process.WaitForExit();
            process.Close();
        }

        public static void ExecuteMultiple(List<string> listOfCommands)
        {
            Process process = new Process();

            process.StartInfo.FileName = @"cmd.exe";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardError = true;
            process.Start();
            // Error output is read and dropped as it comes, so a full pipe cannot block cmd.
            process.BeginErrorReadLine();
            System.IO.StreamWriter sw = process.StandardInput;

            foreach (string command in listOfCommands)
            {
                sw.WriteLine(command);
            }
            // Closing standard input ends cmd's input, so cmd exits after the last command;
            // without it WaitForExit would wait indefinitely.
            sw.Close();

            process.WaitForExit();
            process.Close();
        }
    }
}
