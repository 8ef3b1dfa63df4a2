using System.Collections.Generic;

namespace SV2Client
{
  public static class UnitURN
  {
    /// <summary>
    /// Builds a new list on each read, so callers may change it without touching the URNs. SV2v1 is
    /// not in it.
    /// </summary>
    public static List<string> SupportedURNs
    {
      get { return new List<string> { SV2, Garvevik1, SV2Dec, ZenreRaEn }; }
    }

    /// <summary>
    /// Every URN comparison in this library reads these properties. Overriding them changes which
    /// devices match which clients and capabilities from then on.
    /// </summary>
    public static void Override(string garvevik1URN, string sv2URN, string sv2URNv1, string sv2Dec, string zenreRaEnURN)
    {
      UnitURN.Garvevik1 = garvevik1URN;
      UnitURN.SV2 = sv2URN;
      UnitURN.SV2v1 = sv2URNv1;
      UnitURN.SV2Dec = sv2Dec;
      UnitURN.ZenreRaEn = zenreRaEnURN;
    }

    // URN of V2 devices that don't support new protocol
    public static string SV2v1 { get; private set; } = "urn:schemas-upnp-org:device:mono-upnp-garvevik2-device:1";

    // URN of V2 devices that support new protocol
    public static string SV2 { get; private set; } = "urn:schemas-upnp-org:device:mono-upnp-garvevik2-device:1.1";

    // URN of V1 device
    public static string Garvevik1 { get; private set; } = "urn:schemas-upnp-org:device:GarvevikUpnpDevice:1";

    // URN of V2 Decoder
    public static string SV2Dec { get; private set; } = "urn:schemas-upnp-org:device:upnp-garvevik2-decoder-device:1.1";

    // URN of V2 vUM/Encoder
    public static string ZenreRaEn { get; private set; } = "urn:schemas-upnp-org:device:Garvevik-UpnpDevice:1";
  }
}
