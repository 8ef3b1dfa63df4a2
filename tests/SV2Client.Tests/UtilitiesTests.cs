/*
 * Exercises the shared utility helpers through their public calls: IPv4 and IPv6 parsing, ranges
 * and subnet tests, address classification, DNS name checks, unit URI fallback, UNC path
 * conversion, AD password hashes and name forms, XML persistence, MAC formatting, certificate
 * acceptance, time zone mapping and logger factories. Each test builds its own inputs and asserts
 * exact outputs, so the expected strings double as a record of the formats the helpers produce.
 * Tests that touch process-wide state (temp files, trace listeners, the log4net repository, the
 * static logger factory) undo it in a finally block so later tests start clean.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using log4net;
using log4net.Appender;
using log4net.Config;
using SV2.Types.Extensions;
using SV2Client.Shared;
using Utilities.Internal.Shared;
using Xunit;
using DeviceTimeZone = SV2.Types.DeviceTimeZone;

namespace SV2Client.Tests
{
    public class UtilitiesTests
    {
        /// <summary>
        /// Minimal element type for the video mode list, so the XML round trip has a single integer
        /// property to check.
        /// </summary>
        public class Mode { public int Width { get; set; } }

        /// <summary>
        /// Parses or fails the calling test on the spot, passing the text as the failure message so
        /// a bad literal is easy to spot.
        /// </summary>
        static IPV4Address V4(string s)
        {
            Assert.True(IPV4Address.TryParse(s, out IPV4Address a), s);
            return a;
        }

        [Fact]
        public void IPv4ParseCompareSubnetReserved()
        {
            var a = V4("127.0.0.1");
            // 127 shifted into the top byte plus 1 gives 0x7F000001, so the integer value is
            // big-endian in the usual dotted order.
            Assert.Equal(0x7F000001, a.IntegerValue);
            Assert.Equal("127.0.0.1", a.ToString());
            Assert.True(a < V4("198.51.100.1") && V4("198.51.100.1") > a && a <= V4("127.0.0.1") && a >= V4("127.0.0.1"));
            // Comparing against null is false in both directions rather than throwing.
            Assert.False(a < null || null > a);
            var mask = V4("255.255.255.0");
            Assert.True(a.IsInSameSubnet(V4("127.0.0.200"), mask));
            Assert.False(a.IsInSameSubnet(V4("127.0.1.1"), mask));
            // The network (.0) and broadcast (.255) addresses of the /24 count as reserved; an
            // ordinary host does not.
            Assert.True(V4("127.0.0.0").IsAddressReserved(mask) && V4("127.0.0.255").IsAddressReserved(mask));
            Assert.False(V4("127.0.0.2").IsAddressReserved(mask));
            foreach (var s in new[] { "127.0.0.01", "127.0.0", "127.0.0.256", null })
            {
                // Leading zeros, too few octets, an octet above 255 and null all fail, and a
                // failed parse leaves the out value null.
                Assert.False(IPV4Address.TryParse(s, out a) || a != null, s);
            }
        }

        [Theory]
        [InlineData("127.0.0.250-127.0.1.2/24", 7, "127.0.0.250", "127.0.1.2")]
        [InlineData("127.0.0.0-127.0.0.255/24", 254, "127.0.0.1", "127.0.0.254")]
        public void IPv4RangeParseContainsCountEnumerate(string s, int count, string first, string last)
        {
            // The range text is "first-last/prefix" and must survive parse and ToString unchanged.
            Assert.True(IPV4AddressRange.TryParse(s, out IPV4AddressRange range));
            Assert.Equal(s, range.ToString());
            Assert.True(range.Contains(range.FirstAddress) && range.Contains(range.LastAddress));
            Assert.False(range.Contains(V4("127.0.1.3")) || range.Contains(new IPV4Address(range.FirstAddress.IntegerValue - 1)));
            var hosts = range.Select(u => u.Primary.Host).ToList();
            Assert.Equal((count, count, first, last), (range.UsableAddressCount, hosts.Count, hosts.First(), hosts.Last()));
            Assert.DoesNotContain(hosts, h => h.EndsWith(".0") || h.EndsWith(".255"));
        }

        [Fact]
        public void IPv4RangeOrdersFollowsAndEnumeratesAddressesAndRejectsBadText()
        {
            var range = new IPV4AddressRange(V4("127.0.0.9"), V4("127.0.0.1"), 0xFF);
            // Endpoints passed in reverse order come back sorted, lowest first.
            Assert.Equal("127.0.0.1-127.0.0.9/24", range.ToString());
            range.FirstAddress = V4("127.0.0.3");
            range.LastAddress = V4("127.0.0.7");
            Assert.Equal("127.0.0.3-127.0.0.7/24", range.ToString());
            Assert.True(IPV4AddressRange.TryParse("127.255.255.250-128.0.0.3/24", out range)); // crosses 128.0.0.0
            Assert.Equal("127.255.255.250 127.255.255.251 127.255.255.252 127.255.255.253 127.255.255.254 128.0.0.1 128.0.0.2 128.0.0.3",
                string.Join(" ", range.Select(u => u.Primary.Host)));
            Assert.Equal(8, range.UsableAddressCount);
            // The prefix must follow the second address, it cannot be omitted, and both ends must
            // be valid addresses.
            foreach (var s in new[] { "127.0.0.1/24-127.0.0.9", "127.0.0.1-127.0.0.9", "127.0.0.1-x/24", "" })
            {
                Assert.False(IPV4AddressRange.TryParse(s, out _), s);
            }
        }

        [Fact]
        public void IPv6ParseAndToString()
        {
            // Square brackets, as in a URI host, are accepted.
            Assert.True(IPV6Address.TryParse("[2001:db8::1]", out IPV6Address a));
            // ToString writes all eight groups without :: compression.
            Assert.Equal("2001:db8:0:0:0:0:0:1", a.ToString());
            Assert.Equal("0:0:0:0:0:0:0:1", IPV6CommonAddresses.Loopback.ToString());
            Assert.True(IPV6CommonAddresses.Loopback.IsAddressReserved(128));
            Assert.False(a.IsAddressReserved(64));
            Assert.True(IPV6Address.TryParse("2001:db8::2", out IPV6Address b));
            // ::1 and ::2 differ only in the lowest bits, so they share a /64 and a /120 but not a
            // /128.
            Assert.True(a.IsInSameSubnet(b, 64) && a.IsInSameSubnet(b, 120) && !a.IsInSameSubnet(b, 128));
            // A second ::, nine groups, a non-hex digit and blank text are all rejected.
            foreach (var s in new[] { "1::2::3", "1:2:3:4:5:6:7:8:9", "2001:db8::g", " " })
            {
                Assert.False(IPV6Address.TryParse(s, out _), s);
            }
        }

        [Theory]
        [InlineData("127.0.0.1", true, false)]
        [InlineData("232.0.0.1", false, true)]
        [InlineData("240.0.0.1", false, false)]
        [InlineData("0.1.2.3", false, false)]
        [InlineData("::1", false, false)]
        [InlineData("2001:db8::1", true, false)]
        [InlineData("ff02::2", false, true)]
        [InlineData("unit.localhost", false, false)]
        public void IPAddressStringHelperClassifies(string address, bool unicast, bool multicast)
        {
            Assert.Equal(unicast, IPAddressStringHelper.IsUnicastAddress(address));
            Assert.Equal(multicast, IPAddressStringHelper.IsMulticastAddress(address));
        }

        [Fact]
        public void IPAddressStringHelperLinkLocalAndFilters()
        {
            // Link-local detection works on bracketed text too.
            Assert.True(IPAddressStringHelper.IsIPv6LinkLocalAddress("[fe80::2]") && !IPAddressStringHelper.IsIPv6LinkLocalAddress("2001:db8::1"));
            // Each filter takes a space-separated list and keeps only the unicast entries of one
            // family: the IPv4 multicast and IPv6 loopback entries are dropped.
            Assert.Equal("127.0.0.1", IPAddressStringHelper.FilterIpv4DnsServers("127.0.0.1 232.0.0.1 ::1"));
            Assert.Equal("2001:db8::1", IPAddressStringHelper.FilterIpv6DnsServers("127.0.0.1 ::1 2001:db8::1"));
        }

        [Fact]
        public void DnsHostLookupHelperLooksUpValidNamesOnly()
        {
            // Only FQDNs pass its gate, so "localhost" is refused; a name too long for DNS reaches the lookup (no query
            // leaves the machine) and finds nothing.
            Assert.False(DnsHostLookupHelper.TryGetHostAddressesIPv4("localhost", out string[] addresses));
            Assert.False(DnsHostLookupHelper.TryGetHostAddresses(new string('u', 300) + ".local", out addresses));
            Assert.Null(addresses);
            // A label may not start with a hyphen, though one inside a label is fine.
            Assert.True(DnsHostLookupHelper.IsHostValid("unit-1.local") && !DnsHostLookupHelper.IsHostValid("-unit.local"));
        }

        [Fact]
        public void UnitUriPrimaryAlternativeAndPreferredType()
        {
            var uri = new UnitUri("http://127.0.0.1");
            uri.AddUri(new Uri("http://[fe80::2]"));
            uri.AddUri(new Uri("http://[::1]"));
            // Adding the same URI again is ignored, which is why three URIs remain after four
            // adds.
            uri.AddUri(new Uri("http://127.0.0.1"));
            Assert.Equal(3, uri.Uris.Count());
            Assert.Equal("127.0.0.1", uri.Primary.Host);
            // The alternative skips the link-local fe80 entry and picks the IPv6 loopback; asking
            // for its alternative comes back to the IPv4 URI.
            Assert.Equal("[::1]", uri.AlternativeUri.Primary.Host);
            Assert.Equal("127.0.0.1", uri.AlternativeUri.AlternativeUri.Primary.Host);
            Assert.Equal(uri, uri.WithPreferredHostNameType(UriHostNameType.IPv4));
            // With no DNS host present, asking for that type gives null.
            Assert.Null(uri.WithPreferredHostNameType(UriHostNameType.Dns));
            uri.AddUri(new Uri("http://unit.localhost"));
            // Once a DNS name is added, a request for IPv6 yields the DNS host as primary rather
            // than an IPv6 literal.
            Assert.Equal("unit.localhost", uri.WithPreferredHostNameType(UriHostNameType.IPv6).Primary.Host);
        }

        [Fact]
        public void UncPathHelperConvertsAndExtracts()
        {
            // In the ipv6-literal.net form dashes become colons and 's' becomes the % zone
            // separator; the result uses forward slashes and lower case.
            Assert.Equal("//fe80::2:abcd%3/share/dir", UncPathHelper.ConvertWindowsFormatToSambaFormat(@"\\FE80--2-ABCDs3.ipv6-literal.net\Share\Dir"));
            UncPathHelper.Extract("//[::1]/Share", out string host, out string share);
            // Brackets are stripped from the host and the share name is lowered.
            Assert.Equal(("::1", "share"), (host, share));
            // Text without the leading double slash is rejected with ArgumentException.
            Assert.Throws<ArgumentException>(() => UncPathHelper.Extract("host/share", out host, out share));
        }

        [Fact]
        public void ADPasswordReplacementGenerateThenValidate()
        {
            // The hash carries the group set along with the password check, so Validate can hand
            // the groups back.
            var hash = ADPasswordReplacement.Generate("Secret!", new HashSet<string> { "ops", "admins" });
            Assert.Equal(ADPasswordReplacementValidationResult.Success, ADPasswordReplacement.Validate("Secret!", hash, out HashSet<string> groups));
            Assert.True(groups.SetEquals(new[] { "ops", "admins" }));
            // The check is case-sensitive, and a failed check returns null groups.
            Assert.Equal(ADPasswordReplacementValidationResult.Failure, ADPasswordReplacement.Validate("secret!", hash, out groups));
            Assert.Null(groups);
            // An empty password with no groups is still a valid pairing.
            hash = ADPasswordReplacement.Generate("", new HashSet<string>());
            Assert.Equal(ADPasswordReplacementValidationResult.Success, ADPasswordReplacement.Validate("", hash, out groups));
            Assert.Empty(groups);
            var bytes = Convert.FromBase64String(hash);
            // Changing one byte of the decoded hash yields UnsupportedData, not Failure, as do
            // text that is not base64 and decoded input too short to hold a hash.
            bytes[1]++;
            foreach (var garbage in new[] { Convert.ToBase64String(bytes), "not base64!", "AAAA", "AAAAAAAAAAAAAAAAAAAA" })
            {
                Assert.Equal(ADPasswordReplacementValidationResult.UnsupportedData, ADPasswordReplacement.Validate("", garbage, out _));
            }
        }

        [Fact]
        public void ADUtilsNameForms()
        {
            Assert.True(ADUtils.IsDomainUser(@"FOO\john") && ADUtils.IsDomainUser("john@ad.foo.com"));
            Assert.False(ADUtils.IsDomainUser("john"));
            Assert.Equal(("john", "FOO"), (ADUtils.UserNameFragment(@"FOO\john"), ADUtils.DomainNameFragment(@"FOO\john")));
            Assert.Equal(("john", "ad.foo.com"), (ADUtils.UserNameFragment("john@ad.foo.com"), ADUtils.DomainNameFragment("john@ad.foo.com")));
            // The down-level form keeps only the first domain label as the prefix.
            Assert.Equal(@"ad\john", ADUtils.ToDownLevelLogonName("john@ad.foo.com"));
            Assert.Equal("dc=ad,dc=foo,dc=com", ADUtils.ToDistinguishedName("ad.Foo.com"));
            // The CN part is dropped, the DC parts are joined with dots and the result is lowered.
            Assert.Equal("ad.foo.com", ADUtils.ToFQDNName("CN=john,DC=ad,DC=Foo,DC=com"));
            // Escapes follow the LDAP filter rule of backslash plus two hex digits for *, (, ), \
            // and NUL; the forward slash is escaped as well.
            Assert.Equal(@"a\2a\28b\29\5c\2f\00", ADUtils.EscapeLdapSearchFilter("a*(b)\\/\0"));
        }

        [Fact]
        public void SimpleXmlSerializerSaveLoadAndMissingFile()
        {
            var dir = Directory.CreateTempSubdirectory("sv2utils").FullName;
            try
            {
                var file = Path.Combine(dir, "modes.xml");
                // A missing file yields an empty list rather than an error, and Load on it gives
                // null.
                Assert.Empty(new FixedVideoModeList<Mode>(file).VideoModes);
                Assert.Null(SimpleXmlSerializer.Load(file, typeof(Mode)));
                SimpleXmlSerializer.Save(new FixedVideoModeList<Mode>.ModeList { Modes = new[] { new Mode { Width = 1920 } } }, file);
                Assert.Equal(1920, Assert.Single(new FixedVideoModeList<Mode>(file).VideoModes).Width);
                // Saving a type the XML serializer cannot handle throws, and the line after
                // confirms the earlier file is still readable, so a failed save does not clobber
                // it.
                Assert.Throws<InvalidOperationException>(() => SimpleXmlSerializer.Save(Tuple.Create(1), file)); // no parameterless constructor
                Assert.Equal(1920, Assert.Single(new FixedVideoModeList<Mode>(file).VideoModes).Width);
                // Truncated XML and arbitrary bytes both make Load return null instead of
                // throwing.
                File.WriteAllText(file, "<Mode><Width>");
                Assert.Null(SimpleXmlSerializer.Load(file, typeof(Mode)));
                Assert.Null(SimpleXmlSerializer.Load(new MemoryStream(new byte[] { 1, 2, 3 }), typeof(Mode)));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public async Task UnitPhysicalAddressLinuxAndFormatting()
        {
            // An address with no hardware address found yields twelve zeros rather than an error.
            Assert.Equal("000000000000", await UnitPhysicalAddress.GetMACAddressAsync("127.0.0.9", CancellationToken.None));
            // Output is upper-case hex with no separators; PhysicalAddress.None formats as all
            // zeros.
            Assert.Equal("0011223344AB", UnitPhysicalAddress.MACAddressToFormattedString(PhysicalAddress.Parse("00-11-22-33-44-ab")));
            Assert.Equal("000000000000", UnitPhysicalAddress.MACAddressToFormattedString(PhysicalAddress.None));
        }

        [Fact]
        public void CertificateValidationAcceptsSelfSignedOnly()
        {
            using var key = RSA.Create(2048);
            // The window runs from two days ago to one day ago, so both certificates are already
            // expired.
            DateTimeOffset from = DateTimeOffset.UtcNow.AddDays(-2), to = from.AddDays(1);
            var request = new CertificateRequest("CN=unit", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            // The CA flag lets the self-signed certificate issue the leaf.
            request.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
            using var self = request.CreateSelfSigned(from, to);
            using var leaf = new CertificateRequest("CN=leaf", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                .Create(self, from, to, new byte[] { 1, 2, 3, 4 });
            using var selfChain = new X509Chain();
            using var leafChain = new X509Chain();
            // Revocation checks are off so chain building fails only on trust and dates, never on
            // a network lookup.
            selfChain.ChainPolicy.RevocationMode = leafChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            leafChain.ChainPolicy.ExtraStore.Add(self);
            // Neither chain builds, so the validator sees chain errors in the cases below.
            Assert.False(selfChain.Build(self) || leafChain.Build(leaf));
            var validation = new CertificateValidation();
            var chainErrors = SslPolicyErrors.RemoteCertificateChainErrors;
            // A self-signed certificate is accepted despite chain errors, a leaf is accepted when
            // the only issue is a name mismatch, but a leaf with chain errors, a self-signed one
            // without its chain, and a missing certificate are refused.
            Assert.True(validation.ValidateRemoteCertificate(null, self, selfChain, chainErrors));
            Assert.True(validation.ValidateRemoteCertificate(null, leaf, null, SslPolicyErrors.None));
            Assert.True(validation.ValidateRemoteCertificate(null, leaf, null, SslPolicyErrors.RemoteCertificateNameMismatch));
            Assert.False(validation.ValidateRemoteCertificate(null, leaf, leafChain, chainErrors));
            Assert.False(validation.ValidateRemoteCertificate(null, self, null, chainErrors));
            Assert.False(validation.ValidateRemoteCertificate(null, self, selfChain, SslPolicyErrors.RemoteCertificateNotAvailable));
            // Constructed with false, the validator accepts the leaf even with chain errors.
            Assert.True(new CertificateValidation(false).ValidateRemoteCertificate(null, leaf, leafChain, chainErrors));
        }

        [Fact]
        public void DeviceTimeZoneBothWays()
        {
            // Enum names swap the IANA '/' and '-' for underscores.
            Assert.Equal(DeviceTimeZone.Europe_Paris, "Europe/Paris".ToTimeZone());
            Assert.Equal("Asia/Ust-Nera", DeviceTimeZone.Asia_Ust_Nera.FromTimeZone());
            // Unknown names and null both map to Unknown.
            Assert.True("Mars/Olympus".ToTimeZone() == DeviceTimeZone.Unknown && ((string)null).ToTimeZone() == DeviceTimeZone.Unknown);
            // Every enum value, Unknown included, must survive a round trip through its string
            // form.
            foreach (DeviceTimeZone zone in Enum.GetValues(typeof(DeviceTimeZone)))
            {
                Assert.Equal(zone, zone.FromTimeZone().ToTimeZone());
            }
        }

        [Fact]
        public void LoggerManagerWritesThroughEachFactory()
        {
            var writer = new StringWriter();
            // Debug factory output goes through System.Diagnostics.Trace, so a text listener
            // captures it.
            var listener = new TextWriterTraceListener(writer);
            var appender = new MemoryAppender();
            var repository = LogManager.GetRepository(typeof(LoggerFactoryNet).Assembly);
            Trace.Listeners.Add(listener);
            try
            {
                LoggerManager.LoggerFactory = new LoggerFactoryDebug();
                var logger = LoggerManager.GetLogger(typeof(UtilitiesTests));
                logger.Error("debug factory line");
                logger.WarnFormat("{0} warning", "hidden");
                logger.ErrorFormat("{0} line", "format");
                listener.Flush();
                // Plain calls write level, type, calling method and message; the format overloads
                // omit the method. Warnings are not written by this factory.
                Assert.Contains("ERROR | SV2Client.Tests.UtilitiesTests | LoggerManagerWritesThroughEachFactory | debug factory line", writer.ToString());
                Assert.Contains("ERROR | SV2Client.Tests.UtilitiesTests | format line", writer.ToString());
                Assert.DoesNotContain("hidden warning", writer.ToString());

                LoggerManager.LoggerFactory = new LoggerFactoryNet();
                // The log4net factory logs through the repository of its own assembly, so the
                // memory appender is attached there.
                BasicConfigurator.Configure(repository, appender);
                LoggerManager.GetLogger("Caller").InfoFormat("{0} line", "log4net");
                // The rendered message carries the logger name as a prefix.
                Assert.Contains(appender.GetEvents(), e => e.RenderedMessage == "Caller | log4net line" && e.Level == log4net.Core.Level.Info);
            }
            finally
            {
                Trace.Listeners.Remove(listener);
                repository.ResetConfiguration();
                // Resetting the static factory keeps other tests from seeing this one's choice.
                LoggerManager.LoggerFactory = null;
            }
        }
    }
}
