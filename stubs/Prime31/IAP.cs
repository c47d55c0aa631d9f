// Stand-in for Prime31's cross-platform IAP billing service: nothing reaches a store. Products are
// answered at once from the ids given, purchases stay unpaid and restores find nothing. Each call
// logs what it does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public static class IAP
	{
		/// <summary>
		/// When true, purchases answer paid. False by default: only a test's own call may set it, so
		/// nothing in the game can pass a purchase check without it.
		/// </summary>
		public static bool purchasesSucceed { get; set; }

		/// <summary>Starts the billing service with the store's public key.</summary>
		public static void init(string androidPublicKey)
		{
			int length = androidPublicKey == null ? 0 : androidPublicKey.Length;
			Debug.Log("IAP.init: billing stand-in started (public key of " + length + " characters)");
		}

		/// <summary>
		/// Asks for the products' data. Answers at once with one product per Android id given.
		/// </summary>
		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler)
		{
			List<IAPProduct> products = new List<IAPProduct>();
			if (androidSkus != null)
			{
				foreach (string sku in androidSkus)
				{
					products.Add(new IAPProduct(sku, sku, "", ""));
				}
			}
			Debug.Log("IAP.requestProductData: answering " + products.Count + " product(s)");
			if (completionHandler != null) completionHandler(products);
		}

		/// <summary>
		/// Buys a product that is bought once. Answers at once: unpaid (false and an error text)
		/// unless purchasesSucceed has been set.
		/// </summary>
		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler)
		{
			if (purchasesSucceed)
			{
				Debug.Log("IAP.purchaseNonconsumableProduct: " + productId + " paid (purchases set to succeed)");
				if (completionHandler != null) completionHandler(true, null);
			}
			else
			{
				string error = "no store: the billing stand-in takes no payment";
				Debug.Log("IAP.purchaseNonconsumableProduct: " + productId + " unpaid (" + error + ")");
				if (completionHandler != null) completionHandler(false, error);
			}
		}

		/// <summary>Restores earlier purchases. There are none: the handler is never called.</summary>
		public static void restoreCompletedTransactions(Action<string> completionHandler)
		{
			Debug.Log("IAP.restoreCompletedTransactions: nothing to restore");
		}
	}
}
