// Stand-in for Unity IAP (UnityEngine.Purchasing): a billing stand-in whose purchases answer unpaid
// unless a test sets FakeStore.NextPurchasePaid.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public interface IPurchasingModule { }
	public interface IStoreExtension { }
	public interface IStoreConfiguration { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public class ProductDefinition
	{
		public string id { get; internal set; }
	}

	public class ProductMetadata
	{
		public decimal localizedPrice { get; internal set; }
		public string isoCurrencyCode { get; internal set; }
	}

	public class Product
	{
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
		public bool availableToPurchase { get; internal set; }
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal List<Product> list = new List<Product>();
		public Product[] all { get { return list.ToArray(); } }
		public Product WithID(string id) { return list.Find(p => p.definition.id == id); }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
	}

	public class ConfigurationBuilder
	{
		internal FakeStore store = new FakeStore();

		/// <summary>
		/// The modules are ignored, and each builder gets its own FakeStore, where Unity IAP
		/// chooses the store through the modules.
		/// </summary>
		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

		public T Configure<T>() where T : IStoreConfiguration { return (T)(object)store; }

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			// Price and currency are fixed here, where Unity IAP fills product metadata from the
			// store.
			store.products.list.Add(new Product
			{
				definition = new ProductDefinition { id = id },
				metadata = new ProductMetadata { localizedPrice = 0.99m, isoCurrencyCode = "USD" },
				availableToPurchase = true,
			});
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// The store answers on the next frame, as the real one answers later.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			builder.store.listener = listener;
			// Initialization always succeeds and OnInitializeFailed is never called, unlike Unity
			// IAP when the store is unavailable.
			EngineLoop.Post(() => listener.OnInitialized(builder.store, builder.store));
		}
	}

	// The store behind the builder. Tests switch a purchase to paid; nothing in the program does.
	public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions, IGooglePlayConfiguration
	{
		public static bool NextPurchasePaid;

		static readonly JsonSerializerOptions plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		internal IStoreListener listener;
		ProductCollection collection = new ProductCollection();
		int orders;

		public ProductCollection products { get { return collection; } }
		public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
		/// <summary>
		/// The callback is dropped, so no deferred purchase is ever reported, unlike Unity IAP on
		/// Apple stores.
		/// </summary>
		public void RegisterPurchaseDeferredListener(Action<Product> callback) { }
		public void SetPublicKey(string key) { }

		// Paid: ProcessPurchase gets the product with a GooglePlay-shaped Unity IAP receipt.
		public void InitiatePurchase(Product product)
		{
			bool paid = NextPurchasePaid;
			NextPurchasePaid = false;
			if (!paid)
			{
				EngineLoop.Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled));
				return;
			}
			string token = "test-token-" + (++orders);
			string json = JsonSerializer.Serialize(new Dictionary<string, object> {
				{ "orderId", "GPA.0000-" + orders }, { "packageName", "com.example.game" }, { "productId", product.definition.id },
				{ "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 }, { "purchaseToken", token } }, plain);
			string payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", "test-signature" } }, plain);
			product.receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "Store", "GooglePlay" }, { "TransactionID", token }, { "Payload", payload } }, plain);
			// The returned PurchaseProcessingResult is dropped, so a Pending answer is never
			// redelivered, whereas Unity IAP hands pending purchases back to ProcessPurchase on a
			// later initialization.
			EngineLoop.Post(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
		}
	}
}
