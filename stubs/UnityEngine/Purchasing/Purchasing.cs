// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initializes with the products it is given; every purchase
// fails as unpaid (PaymentDeclined) unless a test's own call has set StandInBilling.testPaysPurchases.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { UserCancelled, PaymentDeclined }
	public enum InitializationFailureReason { }

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : class;
	}

	public interface IAppleExtensions
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public sealed class ProductDefinition
	{
		public string id { get; }
		public string storeSpecificId { get; }
		internal ProductDefinition(string id) { this.id = storeSpecificId = id; }
	}

	public sealed class ProductMetadata
	{
		public string localizedTitle { get; }
		/// <summary>
		/// The price is fixed at 0, the price string is a placeholder and the title is the product
		/// id, where Unity IAP gives the store's localized values.
		/// </summary>
		public decimal localizedPrice => 0m;
		public string localizedPriceString => "-.--";
		internal ProductMetadata(string title) { localizedTitle = title; }
	}

	public sealed class Product
	{
		public ProductDefinition definition { get; }
		public ProductMetadata metadata { get; }
		public bool availableToPurchase => true;
		public string transactionID { get; internal set; }
		public string receipt { get; internal set; }
		internal Product(ProductDefinition definition) { this.definition = definition; metadata = new ProductMetadata(definition.id); }
	}

	public sealed class ProductCollection
	{
		public Product[] all { get; }
		internal ProductCollection(Product[] all) { this.all = all; }
		public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
	}

	public sealed class PurchaseEventArgs
	{
		public Product purchasedProduct { get; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public sealed class StandardPurchasingModule
	{
		StandardPurchasingModule() { }
		public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
	}

	public sealed class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		ConfigurationBuilder() { }
		public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.RemoveAll(p => p.id == id);
			products.Add(new ProductDefinition(id));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder.products.Select(d => new Product(d)).ToArray());
			Debug.Log("billing: store ready with " + store.products.all.Length + " products");
			// OnInitialized is called at once inside Initialize, while Unity IAP reports
			// initialization later, asynchronously, and may call OnInitializeFailed instead.
			listener.OnInitialized(store, store);
		}
	}

	// Stand-in only, visible to the tests: when a test sets it, purchases are paid (nothing in the game or host may set it).
	internal static class StandInBilling
	{
		internal static bool testPaysPurchases;
	}

	sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		public ProductCollection products { get; }
		public Store(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection(all); }

		public void InitiatePurchase(Product product)
		{
			if (!StandInBilling.testPaysPurchases)
			{
				Debug.Log("billing: " + product.definition.id + " not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			product.transactionID = Guid.NewGuid().ToString("N");
			product.receipt = "{\"Store\":\"stand-in\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"paid by a test\"}";
			Debug.Log("billing: " + product.definition.id + " paid by a test");
			listener.ProcessPurchase(new PurchaseEventArgs(product));
		}

		public T GetExtension<T>() where T : class => this as T;
		/// <summary>
		/// This stub reports success at once and restores nothing, unlike a real restore through
		/// the App Store.
		/// </summary>
		public void RestoreTransactions(Action<bool> callback) => callback?.Invoke(true);
	}
}
