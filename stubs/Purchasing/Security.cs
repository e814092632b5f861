// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security). There is no store
// here, so no receipt is ever valid: Validate always throws IAPSecurityException (unpaid).
using System;

namespace UnityEngine.Purchasing.Security
{
    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class IAPSecurityException : Exception
    {
    }

    public interface IPurchaseReceipt
    {
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
    }

    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            throw new IAPSecurityException();
        }
    }
}
