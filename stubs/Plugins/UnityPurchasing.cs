// Stand-in for the Unity IAP plug-in (UnityEngine.Purchasing): a plain store that knows the configured products and answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum PurchaseProcessingResult { Complete, Pending }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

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

	public interface IStoreExtension { }

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule instance;

		public static StandardPurchasingModule Instance()
		{
			if (instance == null) instance = new StandardPurchasingModule();
			return instance;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = id;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }

		public ProductMetadata(string localizedPriceString)
		{
			this.localizedPriceString = localizedPriceString;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }

		// Like Unity IAP's own fake store used outside the devices' stores, which prices every product at $0.01.
		public Product(ProductDefinition definition)
		{
			this.definition = definition;
			this.metadata = new ProductMetadata("$0.01");
			this.availableToPurchase = true;
		}
	}

	public class ProductCollection
	{
		readonly List<Product> all = new List<Product>();

		internal ProductCollection(IEnumerable<ProductDefinition> definitions)
		{
			foreach (ProductDefinition d in definitions) all.Add(new Product(d));
		}

		public Product WithID(string id)
		{
			return all.Find(p => p.definition.id == id);
		}
	}

	/// <summary>
	/// Empty in this stub, whereas Unity IAP's PurchaseEventArgs carries the purchasedProduct.
	/// </summary>
	public class PurchaseEventArgs { }

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules are ignored here; in Unity IAP they decide which store the builder
			// targets.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public static class UnityPurchasing
	{
		// Answers at once: the stand-in store is always reachable.
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			StubStore store = new StubStore(listener, builder.products);
			Debug.Log("UnityPurchasing: initialized with " + builder.products.Count + " product(s)");
			listener.OnInitialized(store, store);
		}
	}

	public class StubStore : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		readonly ProductCollection productCollection;

		internal StubStore(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
		{
			this.listener = listener;
			productCollection = new ProductCollection(definitions);
		}

		public ProductCollection products { get { return productCollection; } }

		public void InitiatePurchase(Product product)
		{
			Debug.Log("UnityPurchasing: purchase of " + product.definition.id + " not paid");
			// Fails with UserCancelled, so ProcessPurchase is never reached; the real store calls
			// ProcessPurchase when a purchase succeeds.
			listener.OnPurchaseFailed(product, PurchaseFailureReason.UserCancelled);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T ? (T)(object)this : default(T);
		}

		// Nothing was ever paid here, so there is nothing to hand back.
		public void RestoreTransactions(Action<bool> callback)
		{
			Debug.Log("UnityPurchasing: restoring 0 purchase(s)");
			if (callback != null) callback(true);
		}
	}
}
