using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace Utilities.Internal.Shared
{
	/// <summary>
	/// An implementation of OMSLib's handling of "ad://..." credentials within OMS.
	/// </summary>
	internal static class ADPasswordReplacement
	{
		// '(' 'OMS RDV Fmt hash' (version) 27
		private const byte Marker1 = (byte)'\x1B';

		// '(' version (Marker2, pos 5) '_' (Marker2, pos 8)
		private const byte Marker2 = (byte)'L';

		/// <summary>
		/// Generates an AD Password replacement.
		/// </summary>
		/// <param name="plainTextToHash">The plain text to hash.</param>
		/// <param name="groupsMembership">The groups membership whose set-difference to record as part of the hash for later retrieval as part of "Validate()" call.</param>
		public static string Generate(string plainTextToHash, HashSet<string> groupsMembership)
		{
			// 24 random bytes per call, so the same plain text gives a different blob each time.
			// The salt is stored in the blob and also feeds the IV and key.
			var salt = new byte[24];
			using (var rng = new RNGCryptoServiceProvider())
			{
				rng.GetBytes(salt);
			}

			// The hash is computed before encryption because the AES key is derived from it. Only
			// a caller with the plain text can recreate the key and decrypt the groups.
			var saltedHashBytes = CreateSaltedHashBytes(salt, plainTextToHash);

			var encryptedGroups = new byte[] { };
			// An empty set leaves encryptedGroups empty, so the length field is 0 and Validate
			// returns an empty set.
			if (groupsMembership.Any())
			{
				// Validate splits on '|', so a group name containing '|' comes back as two names.
				var groupsToDifferentiate = string.Join("|", groupsMembership);
				using (var rijAlg = Aes.Create())
				{
					byte[] iv;
					byte[] key;
					CreateEncryptionIvAndKey(salt, saltedHashBytes, out iv, out key);

					ICryptoTransform encryptor = rijAlg.CreateEncryptor(key, iv);

					using (var msEncrypt = new MemoryStream())
					{
						// Disposing the CryptoStream writes the final padded block. ToArray must
						// run after this, and it still works on the closed MemoryStream.
						using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
						using (var swEncrypt = new StreamWriter(csEncrypt))
						{
							swEncrypt.Write(groupsToDifferentiate);
						}

						encryptedGroups = msEncrypt.ToArray();
					}
				}
			}

			// write total length values near front of blob
			var saltLen = BitConverter.GetBytes(salt.Length);
			// BitConverter uses the machine's byte order. Validate reads the lengths back with
			// BitConverter in the same way.
			var hashLenBytes = BitConverter.GetBytes(saltedHashBytes.Length);
			var afterHashLen = BitConverter.GetBytes(encryptedGroups.Length);

			// Layout: byte 0 Marker1, bytes 1-4 salt length, byte 5 Marker2, bytes 6-9 hash
			// length, bytes 10-13 groups length, then salt, hash and groups. A 24-byte salt,
			// 48-byte SHA-384 hash and no groups give 14+24+48 = 86 bytes.
			var adBlob = new byte[14 + salt.Length + saltedHashBytes.Length + encryptedGroups.Length];
			adBlob[0] = Marker1;
			Buffer.BlockCopy(saltLen, 0, adBlob, 1, 4);
			adBlob[5] = Marker2;
			Buffer.BlockCopy(hashLenBytes, 0, adBlob, 6, 4);
			Buffer.BlockCopy(afterHashLen, 0, adBlob, 10, 4);

			Buffer.BlockCopy(salt, 0, adBlob, 14, salt.Length);
			Buffer.BlockCopy(saltedHashBytes, 0, adBlob, 14 + salt.Length, saltedHashBytes.Length);

			// write encrypted groups bytes into blob
			if (encryptedGroups.Any())
			{
				Buffer.BlockCopy(encryptedGroups, 0, adBlob, 14 + salt.Length + saltedHashBytes.Length, encryptedGroups.Length);
			}

			return Convert.ToBase64String(adBlob);
		}

		/// <summary>
		/// Validates a string "plainTextToValidate" by generating the hash of "plainTextToValidate" and compare it to
		/// the "hashToMatch".
		/// </summary>
		/// <param name="plainTextToValidate">The string that will be validated</param>
		/// <param name="hashToMatch">The hash that will be compared.</param>
		/// <param name="groupsMembership">The groups the user belongs to except the ones in the baseline policy.</param>
		public static ADPasswordReplacementValidationResult Validate(string plainTextToValidate, string hashToMatch, out HashSet<string> groupsMembership)
		{
			groupsMembership = null;

			try
			{
				var input = Convert.FromBase64String(hashToMatch);
				// 14 is the fixed header size written by Generate.
				if (input.Length < 14)
				{
					return ADPasswordReplacementValidationResult.UnsupportedData;
				}

				if (input[0] != Marker1 || input[5] != Marker2)
				{
					return ADPasswordReplacementValidationResult.UnsupportedData;
				}

				int saltLen = BitConverter.ToInt32(input, 1);
				int hashLen = BitConverter.ToInt32(input, 6);
				int afterHashLen = BitConverter.ToInt32(input, 10);

				// Negative or inconsistent lengths are rejected here, before any BlockCopy uses
				// them as offsets.
				if (saltLen < 0 || hashLen < 0 || afterHashLen < 0 || saltLen + hashLen + afterHashLen != (input.Length - 14))
				{
					return ADPasswordReplacementValidationResult.UnsupportedData;
				}

				// get salt
				var salt = new byte[saltLen];
				Buffer.BlockCopy(input, 14, salt, 0, saltLen);

				// Submit the password + salt to hash and check against the hash in the AD EscrowedObject
				var saltedHashBytes = CreateSaltedHashBytes(salt, plainTextToValidate);

				var storedHash = new byte[hashLen];
				Buffer.BlockCopy(input, 14 + saltLen, storedHash, 0, storedHash.Length);

				// A stored hash of a different length never matches.
				if (!saltedHashBytes.SequenceEqual(storedHash))
				{
					return ADPasswordReplacementValidationResult.Failure;
				}

				// get encrypted blob of groups with membership differentiation (that's not in Baseline policy)
				groupsMembership = new HashSet<string>();
				if (afterHashLen > 0)
				{
					var decrypted = new byte[afterHashLen];
					Buffer.BlockCopy(input, 14 + saltLen + hashLen, decrypted, 0, afterHashLen);

					// Decryption errors are swallowed, so Success can come with an empty set.
					try
					{
						using (var rijAlg = Aes.Create())
						{
							byte[] iv;
							byte[] key;
							CreateEncryptionIvAndKey(salt, saltedHashBytes, out iv, out key);

							ICryptoTransform decryptor = rijAlg.CreateDecryptor(key, iv);

							using (var msDecrypt = new MemoryStream(decrypted))
							using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
							using (var srDecrypt = new StreamReader(csDecrypt))
							{
								var groupsToDifferentiateString = srDecrypt.ReadToEnd();
								// Adjacent or trailing separators add an empty string to the set.
								groupsMembership.UnionWith(groupsToDifferentiateString.Split('|'));
							}
						}
					}
					catch (Exception)
					{
						// Never fail validation due to failure in decrypting groups.
					}
				}

				return ADPasswordReplacementValidationResult.Success;
			}
			catch (Exception)
			{
				// Anything thrown, including bad Base64, maps to UnsupportedData. groupsMembership
				// stays null for every result except Success.
				return ADPasswordReplacementValidationResult.UnsupportedData;
			}
		}

		private static byte[] CreateSaltedHashBytes(byte[] salt, string plainText)
		{
			using (var sha384 = SHA384.Create())
			{
				// This is the icky part, OMSLib always was doing 'ambiguous' conversion... a string isn't
				// an array of bytes, its an array of "code points", encoding is what makes the conversion
				// "unambiguous".  OMSLib didn't provide a specific encoding so it came down to what the platform
				// defaulted to.  So we need to ensure a consitent conversion to address this problem.
				var unicodeBytes = Encoding.Unicode.GetBytes(plainText);

				// The salt precedes the text bytes. Changing this order would stop every existing
				// blob from validating.
				var combinedBytes = new byte[salt.Length + unicodeBytes.Length];
				Buffer.BlockCopy(salt, 0, combinedBytes, 0, salt.Length);
				Buffer.BlockCopy(unicodeBytes, 0, combinedBytes, salt.Length, unicodeBytes.Length);

				// We don't need "unicodeBytes", so may as well use it up a bit rather than leaving
				// it lying around for the GC
				Array.Clear(unicodeBytes, 0, unicodeBytes.Length);

				var saltedHashBytes = sha384.ComputeHash(combinedBytes);

				// Don't leave the salt lying around either.. this is somewhat important
				Array.Clear(combinedBytes, 0, combinedBytes.Length);

				return saltedHashBytes;
			}
		}

		// We can do this because the salt and the password are random.
		private static void CreateEncryptionIvAndKey(byte[] salt, byte[] saltedHash, out byte[] iv, out byte[] key)
		{
			// The result is a 16-byte AES key and a 16-byte IV. With a 24-byte salt and 48-byte
			// hash: IV = salt[4..19], key = salt[16..23] followed by hash[0..7].
			iv = new byte[16];
			key = new byte[16];

			// Use the end of the salt and the start of the hash
			if (salt.Length >= 20)
			{
				// Use the last 16 bytes of the salt.
				Buffer.BlockCopy(salt, 4, iv, 0, iv.Length);
			}
			else
			{
				// Use as much of the salt as is available
				Buffer.BlockCopy(salt, 0, iv, 0, Math.Min(iv.Length, salt.Length));
			}

			// There pieces may "overlap" each other, but its deterministic
			if (saltedHash.Length >= 8)
			{
				// Last 8 bytes of salt
				Buffer.BlockCopy(salt, salt.Length - 8, key, 0, 8);
			}
			else
			{
				// Use all bytes of the salt
				Buffer.BlockCopy(salt, 0, key, 0, salt.Length);
			}

			if (saltedHash.Length >= 8)
			{
				Buffer.BlockCopy(saltedHash, 0, key, 8, 8);
			}
			else
			{
				// Use all bytes of the hash
				Buffer.BlockCopy(saltedHash, 0, key, 8, saltedHash.Length);
			}
		}
	}
}
