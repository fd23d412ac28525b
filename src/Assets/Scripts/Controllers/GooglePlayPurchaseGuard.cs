/*
 * Checks an RSA signature over a purchase JSON string. It loads the public key from XML, decodes
 * the base64 signature and verifies it against a SHA-1 digest of the UTF-8 bytes. Any exception,
 * such as malformed XML or bad base64, is logged and the method returns false.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Controllers
{
	public static class GooglePlayPurchaseGuard
	{
		public static bool Verify(string purchaseJson, string base64Signature, string xmlPublicKey)
		{
			using (var rsa = new RSACryptoServiceProvider())
			{
				try
				{
					rsa.FromXmlString(xmlPublicKey);

					var signature = Convert.FromBase64String(base64Signature);
					var sha = new SHA1Managed();
					// The signature covers these exact bytes, so the JSON must be passed exactly
					// as it was signed.
					var data = Encoding.UTF8.GetBytes(purchaseJson);

					return rsa.VerifyData(data, sha, signature);
				}
				catch (Exception e)
				{
					Debug.Log(e);
				}

				return false;
			}
		}
	}
}
