// Stand-in for Unity IAP (UnityEngine.Purchasing) on a phone whose store answers UNPAID: the store
// initializes on a later frame with products that have no receipt and a localized price; a purchase
// pauses and resumes the game (its dialog) and then ends in OnPurchaseFailed; a restore reports false.
// Each answer comes on a later frame, as a store's would.
// Only test code may set UnityPurchasing.TestMode_Paid, which makes the store answer paid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum PurchaseProcessingResult { Complete, Pending }
	public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class MacAppStore { public const string Name = "MacAppStore"; }

	// Store-specific product ids: { "id", store names... }.
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		readonly Dictionary<string, string> idByStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores) idByStore[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return idByStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public interface IPurchasingModule { }

	public class StandardPurchasingModule : IPurchasingModule
	{
		static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
		public static StandardPurchasingModule Instance() { return instance; }
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public ProductType type { get; private set; }
		public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// The modules passed are ignored in this stub, and every call gives a new, empty
			// builder.
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// storeIDs is ignored in this stub, so each store knows the product only by id,
			// whereas in Unity IAP the IDs map the product to its store-specific ids.
			products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public ProductMetadata(string localizedPriceString) { this.localizedPriceString = localizedPriceString; }
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool hasReceipt { get; internal set; }

		internal Product(ProductDefinition definition, string price)
		{
			this.definition = definition;
			metadata = new ProductMetadata(price);
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }
		internal ProductCollection(Product[] all) { this.all = all; }

		public Product WithID(string id)
		{
			foreach (Product p in all) if (p.definition.id == id) return p;
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
		internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
	}

	public interface IStoreExtension { }

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public static class UnityPurchasing
	{
		// The one switch to a paying store; only test code sets it.
		public static bool TestMode_Paid;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var store = new Store(listener, builder);
			StoreAnswers.Next(() => listener.OnInitialized(store, store));
		}
	}

	class Store : IStoreController, IExtensionProvider, IAppleExtensions
	{
		/// <summary>
		/// Every product gets this one fixed price string, whereas Unity IAP takes the localized
		/// price from the store.
		/// </summary>
		const string Price = "$2.99";
		readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		public Store(IStoreListener listener, ConfigurationBuilder builder)
		{
			this.listener = listener;
			var list = new List<Product>();
			foreach (ProductDefinition d in builder.products)
				list.Add(new Product(d, Price) { hasReceipt = UnityPurchasing.TestMode_Paid && d.type != ProductType.Consumable });
			products = new ProductCollection(list.ToArray());
		}

		public void InitiatePurchase(string productId)
		{
			Product product = products.WithID(productId);
			// The store's dialog sends the game to the background and back before its answer comes.
			StoreAnswers.Next(() => EngineLoop.SendApplicationPause(true));
			StoreAnswers.Next(() => EngineLoop.SendApplicationPause(false));
			StoreAnswers.Next(() =>
			{
				if (product == null)
				{
					listener.OnPurchaseFailed(null, PurchaseFailureReason.ProductUnavailable);
					return;
				}
				if (!UnityPurchasing.TestMode_Paid)
				{
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				product.hasReceipt = true;
				// The returned PurchaseProcessingResult is ignored in this stub, so Pending
				// changes nothing, whereas in Unity IAP a pending purchase stays open until the
				// game confirms it.
				listener.ProcessPurchase(new PurchaseEventArgs(product));
			});
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(object)this;
		}

		public void RestoreTransactions(Action<bool> callback)
		{
			StoreAnswers.Next(() => callback(UnityPurchasing.TestMode_Paid));
		}
	}

	// Hands the store's answers over one a frame, in order, from a hidden object that survives scene loads.
	class StoreAnswers : MonoBehaviour
	{
		static StoreAnswers runner;
		readonly List<Action> pending = new List<Action>();

		public static void Next(Action answer)
		{
			if (runner == null)
			{
				var go = new GameObject("[Store]");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<StoreAnswers>();
			}
			runner.pending.Add(answer);
		}

		void Update()
		{
			if (pending.Count == 0) return;
			Action answer = pending[0];
			pending.RemoveAt(0);
			answer();
		}
	}
}
