using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Utilities.Internal.Shared
{
	/// <summary>
	/// Utility for managing Active Directory specific locations and names.
	/// </summary>
	internal static class ADUtils
	{
		/// <summary>
		/// Determines whether a given name (e.g. FOO\john) is a domain joined user;
		/// returns false if the user is local user.
		/// </summary>
		public static bool IsDomainUser(string name)
		{
			// Needs exactly two non-empty parts, so "a@b@c" and "john@" are false, and null is
			// false.
			return (name?.Split(new[] { '@' }, StringSplitOptions.RemoveEmptyEntries).Length == 2) ||
				   (name?.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries).Length == 2);
		}

		/// <summary>
		/// Given a name like foo\john or john@foo.com, returns only the user name portion ("john").
		/// </summary>
		public static string UserNameFragment(string name)
		{
			if (name?.Contains("@") == true)
			{
				// '@' is checked before '\', so "FOO\john@x" gives "FOO\john".
				return name.Split(new[] { '@' })[0];
			}
			else if (name?.Contains("\\") == true)
			{
				// Takes the second segment: "a\b\c" gives "b", and "\john" gives "john".
				return name.Split(new[] { '\\' })[1];
			}
			return string.Empty;
		}

		/// <summary>
		/// Given a name like foo\john or john@foo.com, returns only the domain name portion ("foo").
		/// Removes any ".com" or similar entries.
		/// </summary>
		public static string DomainNameFragment(string name)
		{
			if (name?.Contains("@") == true)
			{
				// Full FQDN is provided
				return name.Split(new[] { '@' })[1];
			}
			else if (name?.Contains("\\") == true)
			{
				// Down-level logon name is provided
				return name.Split(new[] { '\\' })[0];
			}

			return string.Empty;
		}

		/// <summary>
		/// Given a fully qualified domain name or an user principal name, returned a down-level logon name (e.g. MYDOMAIN\user)
		/// </summary>
		public static string ToDownLevelLogonName(string name)
		{
			string domainPart = DomainNameFragment(name);

			if (domainPart?.Contains(".") == true)
			{
				string[] nameParts = domainPart.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
				// "foo." splits into one part, so the domain stays "foo." and the result is
				// "foo.\john".
				if (nameParts.Length > 1)
				{
					domainPart = nameParts[0];
				}
				return domainPart + "\\" + UserNameFragment(name);
			}

			// Not an FQDN/upn, return base domain
			return domainPart;
		}

		/// <summary>
		/// Given an fully qualified domain name, like buildmachine.ad.lol.com, returns a distinguished name of "dc=ad,dc=lol,dc=com"
		/// </summary>
		public static string ToDistinguishedName(string name)
		{
			// A null name throws. "Ad.Lol.com" gives "dc=ad,dc=lol,dc=com", since the whole result
			// is lowercased.
			List<string> names = new List<string>(name.Split('.'));
			names = names.Select(x => $"dc={x}").ToList();
			return string.Join(",", names).ToLowerInvariant();
		}

		/// <summary>
		/// Given a distinguished name, like dc=ad,dc=lol,dc=com, returns the fqdn (buildmachine.ad.lol.com)
		/// </summary>
		public static string ToFQDNName(string name)
		{
			if (name?.ToLowerInvariant().Contains("dc=") == true)
			{
				// Starts at the first "dc=" in any case, so "CN=x,DC=ad,DC=com" gives "ad.com".
				// Every later piece loses three characters, and a piece shorter than three throws.
				List<string> names = new List<string>(name.Substring(name.ToLowerInvariant().IndexOf("dc=")).Split(','));
				names = names.Select(x => x.Substring(3)).ToList(); // remove the dc= bit
				return string.Join(".", names).ToLowerInvariant();
			}

			return string.Empty;
		}

		/// <summary>
		/// Escapes the LDAP search filter.
		/// </summary>
		public static string EscapeLdapSearchFilter(string searchFilter)
		{
			// Each special character becomes a backslash plus two hex digits in one pass, so
			// "a*(b)" gives "a\2a\28b\29". A null filter throws.
			var escapedString = new StringBuilder();
			foreach (var char2Escape in searchFilter.ToCharArray())
			{
				switch (char2Escape)
				{
					case '\\':
						escapedString.Append(@"\5c");
						break;
					case '*':
						escapedString.Append(@"\2a");
						break;
					case '(':
						escapedString.Append(@"\28");
						break;
					case ')':
						escapedString.Append(@"\29");
						break;
					case '\u0000':
						escapedString.Append(@"\00");
						break;
					case '/':
						escapedString.Append(@"\2f");
						break;
					default:
						escapedString.Append(char2Escape);
						break;
				}
			}

			return escapedString.ToString();
		}
	}
}
