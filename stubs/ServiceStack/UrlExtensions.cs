// Stand-in for ToUrl of ServiceStack.Client, which no served package holds. Written from its callers:
// the [Route] of the request DTO matching the verb is filled from the DTO's properties ({Name}, {Name*});
// for GET and DELETE the other non-null properties go to the query string. A DTO with no matching route
// goes to the pre-defined route /{format}/reply/{DtoName}.
namespace ServiceStack
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using ServiceStack.Text;

    public static class UrlExtensions
    {
        private static readonly Regex Variable = new Regex(@"\{(\w+)(\*?)\}");

        public static string ToUrl(this IReturn requestDto, string httpMethod = "GET", string formatFallbackToPredefinedRoute = "json")
        {
            var type = requestDto.GetType();
            var properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0).ToList();
            object ValueOf(string name) => properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))?.GetValue(requestDto);

            var route = type.GetCustomAttributes<RouteAttribute>(true)
                .Where(r => string.IsNullOrEmpty(r.Verbs) || r.Verbs.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Any(v => string.Equals(v.Trim(), httpMethod, StringComparison.OrdinalIgnoreCase)))
                .Select(r => new { r.Path, Names = Variable.Matches(r.Path).Select(m => m.Groups[1].Value).ToList() })
                .Where(r => r.Names.All(n => ValueOf(n) != null))
                .OrderByDescending(r => r.Names.Count)
                .FirstOrDefault();

            var used = new HashSet<string>(route?.Names ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
            // When no route matches, this stub always builds the predefined route, even for a null
            // or empty format. ServiceStack's ToUrl throws when no route matches and no fallback
            // format is given.
            var url = route == null
                ? "/" + formatFallbackToPredefinedRoute + "/reply/" + type.Name
                : Variable.Replace(route.Path, m => m.Groups[2].Value == "*"
                    ? string.Join("/", Format(ValueOf(m.Groups[1].Value)).Split('/').Select(Uri.EscapeDataString))
                    : Uri.EscapeDataString(Format(ValueOf(m.Groups[1].Value))));

            if (httpMethod == HttpMethods.Get || httpMethod == HttpMethods.Delete)
            {
                var query = new StringBuilder();
                foreach (var property in properties.Where(p => !used.Contains(p.Name)))
                {
                    var value = property.GetValue(requestDto);
                    if (value != null)
                    {
                        query.Append(query.Length == 0 ? '?' : '&').Append(Uri.EscapeDataString(property.Name)).Append('=').Append(Uri.EscapeDataString(Format(value)));
                    }
                }

                url += query;
            }

            return url;
        }

        private static string Format(object value) => value as string ?? TypeSerializer.SerializeToString(value, value.GetType());
    }
}
