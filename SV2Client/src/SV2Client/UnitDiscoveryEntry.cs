/*
 * Immutable result of finding a unit, holding its type URN, UUID and UnitUri exactly as passed to
 * the constructor.
 */
using System;

namespace SV2Client
{
    public class UnitDiscoveryEntry
    {
        public readonly string UnitTypeUrn;
        public readonly UnitUri Uri;
        public readonly string Uuid;

        public UnitDiscoveryEntry(string unitTypeUrn, string uuid, UnitUri uri)
        {
            this.UnitTypeUrn = unitTypeUrn;
            this.Uuid = uuid;
            this.Uri = uri;
        }
    }
}
