// The README's example: starts the library, adds the stand-in unit of each family by address
// (start them first with `dotnet run --project stubs/UnitStandIn`), prints the snapshots as they come, and stops.
using System;
using System.Threading;
using System.Threading.Tasks;
using SV2Client;

/// <summary>
/// Starts a UnitsMonitor with admin credentials and prints every progress snapshot it reports. It
/// adds one unit of each family at its own loopback address and prints the outcome of each add.
/// After a three-second pause it asks the Garvevik controller for a user's privileges and sets that
/// unit's clock, then disposes the monitor.
/// </summary>
public static class Program
{
    public static async Task Main()
    {
        var units = new[]
        {
            (UnitURN.Garvevik1, "http://127.0.0.1:8080"),
            (UnitURN.SV2, "http://127.0.0.2:8080"),
            (UnitURN.SV2Dec, "http://127.0.0.3:8080"),
            (UnitURN.ZenreRaEn, "http://127.0.0.4:8080"),
        };

        using (var monitor = new UnitsMonitor(new Credentials { UserName = "admin", Password = "admin" }))
        {
            // A console program has no synchronization context, so Progress runs this handler on
            // the thread pool and snapshot lines can interleave with the Adding lines.
            monitor.RegisterProgress(new Progress<UnitProgressSnapshot>(p => Console.WriteLine(
                $"{p.ProgressType}: {p.Snapshot.Urn} uuid {p.Snapshot.Uuid} present {p.Snapshot.IsPresent} " +
                $"{p.Snapshot.Responsiveness} context {p.Snapshot.Context?.GetType().FullName ?? "none"}")));

            foreach (var (urn, address) in units)
            {
                Console.WriteLine($"Adding {urn} at {address}: {await monitor.TryAddUnitWithOutcomeAsync(urn, new UnitUri(address), CancellationToken.None)}");
            }

            await Task.Delay(TimeSpan.FromSeconds(3));

            var garvevik = new UnitUri(units[0].Item2);
            var privileges = await monitor.GarvevikController.GetUserPrivilegesAsync("standin-garvevik1", garvevik, CancellationToken.None);
            Console.WriteLine($"Garvevik privileges: {privileges}");
            var time = await monitor.GarvevikController.SetCurrentDateTimeToDeviceAsync("standin-garvevik1", garvevik, CancellationToken.None);
            Console.WriteLine($"Garvevik time set: {time}");
        }
    }
}
