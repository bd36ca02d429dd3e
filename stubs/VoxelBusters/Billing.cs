// Stand-in for Voxel Busters' Billing (the store): it answers unpaid. A purchase fails and restore
// finds nothing, unless a test has called Billing.SetNextPurchaseResult. Events reach the app on the
// main thread through EngineHost.Post.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
	public class Billing
	{
		public delegate void ProductsRequestCompletion(BillingProduct[] _products, string _error);
		public delegate void PurchaseCompletion(BillingTransaction _transaction);
		public delegate void RestoreCompletion(BillingTransaction[] _transactions, string _error);

		public static event ProductsRequestCompletion DidFinishRequestForBillingProductsEvent;
		public static event PurchaseCompletion DidFinishProductPurchaseEvent;
		public static event RestoreCompletion DidFinishRestoringPurchasesEvent;

		static string nextOrderId;

		// For tests only: the next BuyProduct finishes as purchased (verified), with this order id in
		// its receipt. null: the store answers unpaid again.
		public static void SetNextPurchaseResult(string orderId)
		{
			nextOrderId = orderId;
		}

		public void RequestForBillingProducts(BillingProduct[] _products)
		{
			EngineHost.Post(() =>
			{
				if (DidFinishRequestForBillingProductsEvent != null)
					DidFinishRequestForBillingProductsEvent(_products ?? new BillingProduct[0], null);
			});
		}

		public bool IsProductPurchased(BillingProduct _product)
		{
			// Always false, even after a purchase has passed through SetNextPurchaseResult; the
			// plugin answers from what the store reports as bought.
			return false;
		}

		public void BuyProduct(BillingProduct _product)
		{
			string productId = _product == null ? null : _product.ProductIdentifier;
			BillingTransaction transaction;
			if (nextOrderId != null && _product != null)
			{
				// The receipt in the form of Google Play's purchase data.
				var receipt = new Dictionary<string, object>
				{
					{ "orderId", nextOrderId },
					{ "productId", productId },
					{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
					{ "purchaseState", 0 },
					{ "developerPayload", _product.DeveloperPayload },
					{ "purchaseToken", Guid.NewGuid().ToString("N") }
				};
				transaction = new BillingTransaction(productId, eBillingTransactionState.PURCHASED,
					eBillingTransactionVerificationState.SUCCESS, System.Text.Json.JsonSerializer.Serialize(receipt));
				nextOrderId = null;
			}
			else
			{
				transaction = new BillingTransaction(productId, eBillingTransactionState.FAILED,
					eBillingTransactionVerificationState.NOT_CHECKED, null);
			}

			EngineHost.Post(() =>
			{
				if (DidFinishProductPurchaseEvent != null)
					DidFinishProductPurchaseEvent(transaction);
			});
		}

		public void RestorePurchases()
		{
			EngineHost.Post(() =>
			{
				if (DidFinishRestoringPurchasesEvent != null)
					DidFinishRestoringPurchasesEvent(new BillingTransaction[0], null);
			});
		}
	}

	public class BillingProduct
	{
		public string Name { get; private set; }
		public string ProductIdentifier { get; private set; }
		public string LocalizedPrice { get; private set; }
		public string DeveloperPayload { get; set; }

		public BillingProduct(string name, string productIdentifier, string localizedPrice)
		{
			Name = name;
			ProductIdentifier = productIdentifier;
			LocalizedPrice = localizedPrice;
		}
	}

	public class BillingTransaction
	{
		public string ProductIdentifier { get; private set; }
		public eBillingTransactionState TransactionState { get; private set; }
		public eBillingTransactionVerificationState VerificationState { get; private set; }
		public string RawPurchaseData { get; private set; }

		public BillingTransaction(string productIdentifier, eBillingTransactionState transactionState,
			eBillingTransactionVerificationState verificationState, string rawPurchaseData)
		{
			ProductIdentifier = productIdentifier;
			TransactionState = transactionState;
			VerificationState = verificationState;
			RawPurchaseData = rawPurchaseData;
		}
	}

	public enum eBillingTransactionState
	{
		PURCHASED,
		FAILED
	}

	public enum eBillingTransactionVerificationState
	{
		NOT_CHECKED,
		SUCCESS
	}
}
