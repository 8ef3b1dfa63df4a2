// Runs stand-in units (see StandInUnit) until Ctrl+C.
// With no --family: one unit of each family, Garvevik1 on 127.0.0.1, SV2 on 127.0.0.2, SV2Dec on 127.0.0.3,
// ZenreRa on 127.0.0.4. Options: --family Garvevik1|SV2|SV2Dec|ZenreRa, --uuid U, --address A (loopback),
// --port P (HTTP, 8080), --password W (of the user admin, "admin"), --unavailable (every HTTP route answers 503).
namespace UnitStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < args.Length; i++)
            {
                options[args[i].TrimStart('-')] = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[++i] : "true";
            }

            var families = options.TryGetValue("family", out var family) ? new[] { family } : StandInUnit.Families.Keys.ToArray();
            var units = families.Select((name, i) => new StandInUnit(
                StandInUnit.Families[name],
                options.GetValueOrDefault("uuid") ?? "standin-" + name.ToLowerInvariant(),
                options.GetValueOrDefault("address") ?? $"127.0.0.{i + 1}",
                int.Parse(options.GetValueOrDefault("port") ?? "8080"))
            {
                Password = options.GetValueOrDefault("password") ?? "admin",
                Unavailable = options.ContainsKey("unavailable"),
            }).ToList();

            using (var stopped = new ManualResetEventSlim())
            {
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stopped.Set(); };
                foreach (var unit in units)
                {
                    unit.Start();
                    Console.WriteLine($"{unit.Urn} uuid {unit.Uuid}: TCP {unit.Address}:13000, UDP {unit.Address}:11900, HTTP {unit.HttpUri}");
                }

                Console.WriteLine("Stand-in units running; Ctrl+C stops them.");
                stopped.Wait();
            }

            units.ForEach(unit => unit.Dispose());
        }
    }
}
