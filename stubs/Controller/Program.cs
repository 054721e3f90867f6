// Stand-in for the radio controller, a device this project does not rebuild.
// Usage: dotnet run --project stubs/Controller -- PORT KEY
using System;
using System.Threading;

namespace Norremex.Stubs
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: Controller PORT KEY");
                return 2;
            }
            RadioController controller = new RadioController(args[0], args[1]);
            controller.Start();
            Console.WriteLine("Stand-in controller serving " + args[0] + "; Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
