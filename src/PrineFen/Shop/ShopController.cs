using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections;
using IxvoZo;
using MellaNo;
using System;

namespace PrineFen.Shop
{
    public class ShopController : InstantiatedSingleton<ShopController>, IStoreListener
    {
        private IStoreController _controller;
        private IExtensionProvider _extension;
        private ShopItem _currentShopItem;
        private ShopData _sData;
        private bool _initialized = false;
        private bool _initializing = true;

        public bool IsInitialized
        {
            get
            {
                return _initialized;
            }
        }

        public bool IsInitializing
        {
            get
            {
                return _initializing;
            }
        }

        public void Init()
        {
            _initializing = true;
            _initialized = false;
            StartCoroutine(_LoadShopData(null, data =>
            {
                _sData = data;
                ShopSection storeSection = _sData.sections.Find(s => s.sectionType == ItemType.Store);
                if (storeSection != null)
                {
                    ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                    foreach (ShopItem item in storeSection.items)
                    {
                        builder.AddProduct(item.id, ProductType.Consumable);
                    }
                    UnityPurchasing.Initialize(this, builder);
                }
                
            }));
        }

        public void LoadShop(System.Action<ShopData> onComplete)
        {
            if (!IsInitialized)
                StartCoroutine(_LoadShopData(null, onComplete));
            else
                onComplete(_sData);
        }
                
        private IEnumerator _LoadShopData(string url = null, System.Action<ShopData> onComplete = null)
        {
            string jsonString = string.Empty;
            if (url != null)
            {
                WWW www = new WWW(url);
                yield return www;
                if (www.error == null && www.text != null)
                {
                    jsonString = www.text;
                }
            }
            else
            {
                jsonString = Resources.Load<TextAsset>("Configuration/ShopData").text;
            }

            if (onComplete != null)
            {
                onComplete(new ShopData(jsonString));
            }
        }

        public void ShowPurchaseAlert(ShopItem item)
        {
            _currentShopItem = item;
            BuyAlert modal = ScreenManager.Instance.OpenModal<BuyAlert>();
            modal.SetObjectData(item);
        }

        public void Purchase(ShopItem item, System.Action<ShopItem> onComplete, System.Action<PurchaseErrors> onFail)
        {
            if (item.type == ItemType.Local)
            {
                _LocalPurchase(item, onComplete, onFail);
            }
            else
            {
                _StorePurchase(item, onComplete, onFail);
            }
        }

        public void ConfirmPurchase(ShopItem item)
        {
            item.ApplyItem();
        }

        private System.Action<ShopItem> onStorePurchaseComplete;
        private System.Action<PurchaseErrors> onStorePurchaseError;
                
        #region IStoreListener implementation

        protected override void OnDestroy()
        {
            StopAllCoroutines();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.LogError("[ERROR] => IAP Init error " + error.ToString());
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
        {
            LoadingScreen.Instance.Hide(false);
            bool consume = true;
            ShopItem i = _sData.GetItemById(e.purchasedProduct.definition.id);

#if UNITY_IOS || UNITY_ANDROID
            var validator = new UnityEngine.Purchasing.Security.CrossPlatformValidator(UnityEngine.Purchasing.Security.GooglePlayTangle.Data(), UnityEngine.Purchasing.Security.AppleTangle.Data(), Application.bundleIdentifier);
            try
            {
                var result = validator.Validate(e.purchasedProduct.receipt);
            }
            catch (UnityEngine.Purchasing.Security.IAPSecurityException)
            {
                Debug.LogError("Invalid receipt, not unlocking content");
                consume = false;
            }
#endif

            if (consume)
            {
                //purchase complete!
                if (onStorePurchaseComplete != null)
                    onStorePurchaseComplete(i);
            }
            else
            {
                //purchase failed :/
                if (onStorePurchaseError != null)
                    onStorePurchaseError(PurchaseErrors.InvalidReceipt);
            }

            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
        {
            Debug.LogError("[ERROR] => IAP purchase error " + p.ToString());
            LoadingScreen.Instance.Hide(false);
            if (onStorePurchaseError != null)
                onStorePurchaseError((PurchaseErrors)p);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _initialized = true;
            _initializing = false;
            _controller = controller;
            _extension = extensions;
            _RemapStorePrice();
        }

        #endregion

        private void _RemapStorePrice()
        {
            
            foreach (Product p in _controller.products.all)
            {
                var item = _sData.GetItemById(p.definition.id);
                item.price.qta = (float)p.metadata.localizedPrice;
                item.price.QtaString = p.metadata.localizedPriceString;
            }
        }

        private void _LocalPurchase(ShopItem item, System.Action<ShopItem> onComplete, System.Action<PurchaseErrors> onFail)
        {
            LoadingScreen.Instance.Show(false);
            if (item.price.unit == PriceUnit.hardCurrency && item.price.IntQta <= UserState.Instance.CurrentUser.HardCurrency)
            {
                LoadingScreen.Instance.Hide(false);
                onComplete(item);
                
            }
            else if (item.price.unit == PriceUnit.softCurrency && item.price.IntQta <= UserState.Instance.CurrentUser.Team.SoftCurrency)
            {
                LoadingScreen.Instance.Hide(false);
                onComplete(item);
            }
            else
            {
                LoadingScreen.Instance.Hide(false);
                onFail(PurchaseErrors.NoHC);
            }

        }

        private void _StorePurchase(ShopItem item, System.Action<ShopItem> onComplete, System.Action<PurchaseErrors> onFail)
        {

            LoadingScreen.Instance.Show(false);

            onStorePurchaseComplete = onComplete;
            onStorePurchaseError = onFail;

            Product product = _controller.products.WithID(item.id);
            if (product != null && product.availableToPurchase)
            {
                _controller.InitiatePurchase(item.id);
            }
            else
            {
                LoadingScreen.Instance.Hide(false);
                onFail(PurchaseErrors.ProductUnavailable);
            }

        }
    }
}
