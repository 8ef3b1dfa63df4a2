using System;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace SV2Client.Shared
{
  public class CertificateValidation
  {
    /// <summary>
    /// The flag starts as given by the caller. It can only ever change from true to false, and only
    /// when a chain lookup throws NotImplementedException.
    /// </summary>
    public CertificateValidation(bool remoteCertificateChainErrorsImplemented = true)
    {
      RemoteCertificateChainErrorsImplemented = remoteCertificateChainErrorsImplemented;
    }

    private bool RemoteCertificateChainErrorsImplemented { get; set; }

    /// <summary>
    /// Validates a remote certificate, even if it is self-signed.
    /// </summary>
    /// <param name="sender">The sender of the certification request.</param>
    /// <param name="certificate">The certificate to be validated.</param>
    /// <param name="chain">The cert chain of the certificate to validate.</param>
    /// <param name="sslPolicyErrors">The SSL policy errors for this certificate.</param>
    /// <returns>True if the certificate passes validation, false otherwise.</returns>
    public bool ValidateRemoteCertificate(
      object sender,
      X509Certificate certificate,
      X509Chain chain,
      SslPolicyErrors sslPolicyErrors)
    {
      // if there are no errors, no more work to do. Let's get out of here.
      if (sslPolicyErrors == SslPolicyErrors.None)
        return true;

      // On Linux or OS X, chains always have the chain errors flag more often then not. If the chain flag is present, look for
      // specific chain issues. If we were only looking for unsigned certificates, then these are the 2 chain issues we'd get.
      if (RemoteCertificateChainErrorsImplemented && sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateChainErrors))
      {
        try
        {
          // A null chain or null ChainStatus skips the loop entirely, so the result is then
          // decided by the checks that follow.
          if (chain?.ChainStatus != null)
          {
            // A status may carry only these two flags. Any other bit set in any chain element
            // makes the method return false.
            X509ChainStatusFlags allowedStatusFlags = X509ChainStatusFlags.NotTimeValid | X509ChainStatusFlags.UntrustedRoot;
            foreach (var status in chain.ChainStatus)
            {
              // The subject-issuer comparison does not depend on status, so any status entry makes
              // it fail. An empty ChainStatus array never enters the loop and returns true.
              if (certificate.Subject != certificate.Issuer ||  // The cert wasn't self signed, so fail
                (status.Status & ~allowedStatusFlags) != 0) // The cert has invalid flags outside our allowed flags
                return false;
            }
            return true;
          }
        }
        catch (NotImplementedException)
        {
          // From here on, every call on this instance skips chain inspection and goes straight to
          // the flag checks below.
          RemoteCertificateChainErrorsImplemented = false;
        }
      }

      // If there is a remote cert name mismatch
      // -or-
      // Chain errors are not implemented
      //  and The remote cert has chain errors
      //  => Remove the chain errors and determine if no other errors are left
      if (sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateNameMismatch) ||
        (!RemoteCertificateChainErrorsImplemented && sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateChainErrors)))
      {
        return true;
      }

      return false;
    }
  }
}
