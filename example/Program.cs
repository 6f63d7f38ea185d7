using System;

namespace Example
{
    /// <summary>
    /// The console host: starts at scene 0 and reads one command a line until quit, the end of
    /// input or Application.Quit.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Host host = new Host();
            host.Boot();
            string line;
            while (!host.Quit && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                host.Execute(line);
            }
        }
    }
}
