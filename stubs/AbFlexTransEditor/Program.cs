// Stand-in for the maker's translation editor: prints the arguments it was started with.
using System;

namespace AbFlexTransEditor
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("AbFlexTransEditor started with: {0}", string.Join(" ", args));
            Console.WriteLine("Press Enter to close.");
            Console.ReadLine();
        }
    }
}
