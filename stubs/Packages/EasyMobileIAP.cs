// Stand-in for EasyMobile's in-app purchasing over Unity IAP (UnityEngine.Purchasing): billing
// can't be had here, so every purchase answers unpaid (PurchaseFailed, no receipt). Only a test's
// own call to CompletePurchaseForTest makes one complete, with a receipt.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace EasyMobile
{
	public class IAPProduct
	{
		public string Id { get; }
		public string Price => "";
		public IAPProduct(string id) { Id = id; }
	}

	public static class InAppPurchasing
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		public static event Action InitializeSucceeded = () => { };
		public static event Action InitializeFailed = () => { };
		public static event Action<IAPProduct> PurchaseCompleted = p => { };
		public static event Action<IAPProduct> PurchaseFailed = p => { };

		/// <summary>No store here: the purchase fails.</summary>
		public static void Purchase(string productId) { PurchaseFailed(new IAPProduct(productId)); }

		/// <summary>A test's own call: the store answers that this product was bought.</summary>
		public static void CompletePurchaseForTest(string productId)
		{
			paid.Add(productId);
			PurchaseCompleted(new IAPProduct(productId));
		}

		public static GooglePlayReceipt GetGooglePlayReceipt(string productId) { return paid.Contains(productId) ? new GooglePlayReceipt() : null; }
		public static AppleInAppPurchaseReceipt GetAppleIAPReceipt(string productId) { return paid.Contains(productId) ? new AppleInAppPurchaseReceipt() : null; }

		/// <summary>No store: no localized data.</summary>
		public static ProductMetadata GetProductLocalizedData(string productId) { return null; }
		public static IAPProduct GetIAPProductById(string productId) { return new IAPProduct(productId); }
		public static void RestorePurchases() { }
	}
}

namespace UnityEngine.Purchasing
{
	public class ProductMetadata
	{
		public string localizedPriceString = "";
	}
}

namespace UnityEngine.Purchasing.Security
{
	public class GooglePlayReceipt { }
	public class AppleInAppPurchaseReceipt { }
}
