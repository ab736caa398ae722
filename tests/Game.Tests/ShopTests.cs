/*
 * Tests shop purchases two ways: through the UI with clicks and tree dumps, and directly through
 * ShopController with the Buy helper, which reports what a purchase answered during the call.
 * Real-money gold is declined unless StandardPurchasingModule.PayForTests is set.
 */
using IxvoZo;
using MellaNo;
using PrineFen.Shop;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        const string Gold = "sectionPrefab(Clone)[0]/itemPrefab(Clone)/buyButton";      // the store's gold, paid in money
        const string Bag = "sectionPrefab(Clone)[1]/itemPrefab(Clone)[0]/buyButton";     // 20k credits for 10 gold
        const string Chest = "sectionPrefab(Clone)[1]/itemPrefab(Clone)[1]/buyButton";   // 100k credits for 40 gold

        [Fact]
        public void CreditsBoughtWithGoldArriveAndTheStoreGrantsGoldOnlyWhenPaid()
        {
            CareerTests.ToDashboard();
            GameRun.Do("call SecondaryHeader SecondaryHeader.OnSCButtonClick");
            Assert.Contains("title [Text] \"Bag of credits\"", GameRun.Do("tree Shop"));
            // Worked numbers: the bag turns 10 gold into 20k credits, so a header showing 70k and
            // 40 means the career started at 50k credits and 50 gold.
            GameRun.Do("click " + Bag);
            GameRun.Do("wait 3");
            string header = GameRun.Do("tree SecondaryHeader");
            Assert.Contains("_scQnt [Text] \"70k\"", header);
            Assert.Contains("_hcQnt [Text] \"40\"", header);

            GameRun.Do("click " + Gold);
            GameRun.Do("wait 1");
            // Without PayForTests the store declines, and the header text must be the same as
            // before.
            Assert.Contains("subMessageCall [Text] \"PaymentDeclined\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            GameRun.Do("wait 1");
            Assert.Equal(header, GameRun.Do("tree SecondaryHeader"));

            // The last 40 gold buy the chest; then the bag is refused and the modal leads to the shop.
            GameRun.Do("click " + Chest);
            GameRun.Do("click " + Bag);
            Assert.Contains("message [Text] \"You do not have enough gold. Visit the shop?\"", GameRun.Do("tree GenericMessageModal"));
            GameRun.Do("call GenericMessageModal GenericMessageModal.OkClick");
            Assert.IsType<Shop>(ScreenManager.Instance.CurrentOverlay);

            // Paid (a test's own store), the store's gold arrives.
            StandardPurchasingModule.PayForTests = true;
            try
            {
                GameRun.Do("click " + Gold);
                GameRun.Do("wait 1");
            }
            finally
            {
                // Reset in finally so that a failing click cannot leave payments on for later
                // tests.
                StandardPurchasingModule.PayForTests = false;
            }
            GameRun.Do("quit");

            GameRun.Restart();
            // After the reload, 70k plus the chest's 100k gives 170000, and the paid store gold
            // takes gold from 0 to 100.
            Assert.Equal(170000, UserState.Instance.CurrentUser.Team.SoftCurrency);
            Assert.Equal(100, UserState.Instance.CurrentUser.HardCurrency);
        }

        [Fact]
        public void TooLittleCurrencyRefusesAPurchaseAndExactlyEnoughAllowsIt()
        {
            GameRun.Boot();
            GameRun.Do("options SubscribeTeamToLevel");
            var user = UserState.Instance.CurrentUser;
            ShopData shop = null;
            // GetItemById below needs this data, so the callback must have run by then.
            ShopController.Instance.LoadShop(data => shop = data);
            var credits = new Money { unit = PriceUnit.softCurrency, qta = user.Team.SoftCurrency + 1 };
            var goldForCredits = new ShopItem { id = "hc_for_sc", price = credits, currencyToAdd = new Money { unit = PriceUnit.hardCurrency, qta = 5 } };

            // The local item costs one credit more than the team owns, and the expected error is
            // NoHC.
            Assert.Equal(PurchaseErrors.NoHC, Buy(goldForCredits));
            UserState.Instance.AddHardCurrency(-11);
            Assert.Equal(PurchaseErrors.NoHC, Buy(shop.GetItemById("sc_pack_big")));
            // Worked numbers: 50 gold minus 11 leaves 39. sc_pack_big refuses 39 and accepts once
            // one gold is added, so its price is 40.
            Assert.Equal((50000, 39), (user.Team.SoftCurrency, user.HardCurrency));

            credits.qta = user.Team.SoftCurrency;
            Assert.Null(Buy(goldForCredits));
            UserState.Instance.AddHardCurrency(1);
            Assert.Null(Buy(shop.GetItemById("sc_pack_big")));
        }

        // What the purchase answers at once: null when it completes, else its error.
        static PurchaseErrors? Buy(ShopItem item)
        {
            // Unknow remains only if neither callback runs before Purchase returns; completion
            // overwrites it with null, and failure overwrites it with the error.
            PurchaseErrors? result = PurchaseErrors.Unknow;
            ShopController.Instance.Purchase(item, done => result = null, error => result = error);
            return result;
        }
    }
}
