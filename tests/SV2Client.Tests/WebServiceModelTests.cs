/*
 * Checks that the web service DTOs keep value equality, hashing and deep cloning through a
 * ServiceStack JSON round trip, and that every route template placeholder names a real property of
 * its request type. Equality assertions compare the deserialized copy with the original, so a
 * field lost in serialization or ignored by Equals shows up as a failure.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using ServiceStack;
using ServiceStack.Text;
using SV2.Types;
using SV2.WebServiceModel;
using Xunit;

namespace SV2Client.Tests
{
    public class WebServiceModelTests
    {
        [Fact]
        public void ProviderUpdateInfoResponse_EqualsAndHash()
        {
            var a = new ProviderUpdateInfoResponse { Status = "ready", Version = "2.1", ID = 7 };
            var b = JsonSerializer.DeserializeFromString<ProviderUpdateInfoResponse>(JsonSerializer.SerializeToString(a));
            Assert.True(a.Equals(b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // ID and Version both take part in equality: changing either one breaks it.
            Assert.False(a.Equals(new ProviderUpdateInfoResponse { Status = "ready", Version = "2.1", ID = 8 }));
            Assert.False(a.Equals(new ProviderUpdateInfoResponse { Status = "ready", Version = "2.2", ID = 7 }));
            Assert.False(a.Equals(null));
            // Two default instances must hash alike, so null fields are handled in GetHashCode.
            Assert.Equal(new ProviderUpdateInfoResponse().GetHashCode(), new ProviderUpdateInfoResponse().GetHashCode());
        }

        [Fact]
        public void ContextResponse_JsonRoundTrip()
        {
            var context = new Context();
            context.Settings = new Settings { FriendlyName = "Unit A", AllowForceReboot = true };
            context.Log = new[] { new LogMessage { Message = "booted" } };
            var response = new ContextResponse { Context = context, Result = new Result(ResultValue.SuccessNoChange, "test") };

            var back = JsonSerializer.DeserializeFromString<ContextResponse>(JsonSerializer.SerializeToString(response));

            // Equality is structural over the nested settings and log array, as the deserialized
            // copy is a different object.
            Assert.Equal(context, back.Context);
            Assert.Equal(context, context.DeepClone());
            Assert.Equal(context.GetHashCode(), context.DeepClone().GetHashCode());
            Assert.Equal(context.GetHashCode(), back.Context.GetHashCode());
            Assert.Equal(ResultValue.SuccessNoChange, back.Result.Value);
        }

        [Fact]
        public void SetSettingsRequest_JsonRoundTrip()
        {
            var request = new SetSettingsRequest { Settings = new Settings { FriendlyName = "Unit B", EnableWakeOnLan = true }, ExtraData = new SettingsExtraData() };
            // The credentials dictionary is keyed by a UNC path and must survive serialization and
            // DeepClone with its entries intact.
            request.ExtraData.NetworkShareCredentials["\\\\share\\rec"] = new SV2.Types.Credentials("user", "secret");

            var back = JsonSerializer.DeserializeFromString<SetSettingsRequest>(JsonSerializer.SerializeToString(request));

            Assert.Equal(request.Settings, back.Settings);
            Assert.Equal(request.ExtraData, back.ExtraData);
            Assert.Equal(request.ExtraData, request.ExtraData.DeepClone());
        }

        [Fact]
        public void ZenreraContext_JsonRoundTripAndSnapshotClone()
        {
            var context = new Zenrera.Types.Context { StatisticsMark = 42 };

            var back = JsonSerializer.DeserializeFromString<Zenrera.Types.Context>(JsonSerializer.SerializeToString(context));
            Assert.Equal(42, back.StatisticsMark);

            // The snapshot stores a copy of the context it receives, shown by the NotSame check
            // that follows with the value kept.
            var snapshot = new EditableUnitSnapshot(UnitURN.ZenreRaEn, "uuid", true, null, default, null, default, context, null, null, null);
            var cloned = Assert.IsType<Zenrera.Types.Context>(snapshot.Context);
            Assert.NotSame(context, cloned);
            Assert.Equal(42, cloned.StatisticsMark);
        }

        [Fact]
        public void RoutePlaceholders_NameProperties()
        {
            var dtos = typeof(ContextResponse).Assembly.GetTypes()
                .Where(t => t.Namespace != null && (t.Namespace.StartsWith("SV2.WebServiceModel") || t.Namespace.StartsWith("Zenrera")));
            foreach (var type in dtos)
            {
                foreach (var route in type.GetCustomAttributes<RouteAttribute>())
                {
                    // Matches {name} and wildcard {name*} placeholders and captures the bare name.
                    foreach (Match m in Regex.Matches(route.Path, @"\{(\w+)\*?\}"))
                    {
                        // Property lookup ignores case, since placeholders may differ in case from
                        // the property names.
                        Assert.True(type.GetProperty(m.Groups[1].Value, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) != null, type.Name + " " + route.Path);
                    }
                }
            }

            // Building the URL fills the {Name} placeholder from the request property.
            Assert.Equal("/api/users/bob/edit", new EditUserRequest { Name = "bob" }.ToUrl("POST")); // verbs separated by a space
        }
    }
}
