// Stand-in for Unity IAP and the app store behind it. The store here takes no payment:
// every purchase is answered unpaid through OnPurchaseFailed.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum InitializationFailureReason { }

    public class ProductDefinition {
        public string id { get; }
        public string storeSpecificId { get; }

        public ProductDefinition(string id, ProductType type) {
            this.id = id;
            storeSpecificId = id;
        }
    }

    public class Product {
        public ProductDefinition definition { get; }

        public Product(ProductDefinition definition) {
            this.definition = definition;
        }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; }

        public PurchaseEventArgs(Product purchasedProduct) {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController {
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module) {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            var store = new Store(listener, builder.products);
            // OnInitialized is called at once, inside Initialize, whereas Unity IAP calls it
            // later, once the store has answered.
            listener.OnInitialized(store, store);
        }

        //支払いの取れないストア：購入はすべて失敗で返る
        class Store : IStoreController, IExtensionProvider {
            readonly IStoreListener listener;
            readonly List<ProductDefinition> products;

            public Store(IStoreListener listener, List<ProductDefinition> products) {
                this.listener = listener;
                this.products = products;
            }

            public void InitiatePurchase(string productId) {
                var d = products.Find(p => p.id == productId);
                if (d == null) {
                    listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
                } else {
                    listener.OnPurchaseFailed(new Product(d), PurchaseFailureReason.PaymentDeclined);
                }
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security {
    public class IAPSecurityException : Exception { }
}
