// Runs the analytics collector stand-in (see AnalyticsCollector.cs) until Enter is pressed,
// printing the fields of each hit. Usage: Galsarel.Stubs.Analytics.exe [port]
namespace Galsarel.Stubs.Analytics
{
    using System;

    public static class Program
    {
        public static void Main(string[] args)
        {
            using (AnalyticsCollector collector = new AnalyticsCollector(args.Length > 0 ? int.Parse(args[0]) : 0))
            {
                collector.HitReceived += fields =>
                {
                    foreach (string key in fields.AllKeys)
                        Console.WriteLine("{0}={1}", key, fields[key]);
                    Console.WriteLine();
                };
                Console.WriteLine("AnalyticsUrl: {0}", collector.Url);
                Console.ReadLine();
            }
        }
    }
}
