using UnityEngine;
using IxvoZo;

namespace DRAVINOR.GenericModalMessage {
    /// <summary>
    /// Plain data for GenericMessageModal. Null or empty fields hide the matching part of the
    /// dialog.
    /// </summary>
    public class GenericModalMessageVO {
        public string title;
        public string message;
        public SubMessage submessage;
        public Sprite image;
        public string okLabel;
        public string cancelLabel;
        public string dismissLabel;

        public GenericModalPrebuiltType prebuiltType;

        /// <summary>
        /// okLabel defaults to OK. Passing null or an empty string hides the OK button.
        /// </summary>
        public GenericModalMessageVO(string title, string message, string okLabel = "OK", SubMessage subtitle = null, Sprite image = null, string cancelLabel = "") {
            this.prebuiltType = GenericModalPrebuiltType.None;
            this.title = title;
            this.message = message;
            this.submessage = subtitle;
            this.image = image;
            this.okLabel = okLabel;            
            this.cancelLabel = cancelLabel;
        }

        /// <summary>
        /// Builds ready-made prompts from translation keys. HC and SC differ only in their message,
        /// and ShopError is the only type that keeps sub. Any other type leaves every field null,
        /// which hides the title, message, image and OK button.
        /// </summary>
        public GenericModalMessageVO(GenericModalPrebuiltType type, SubMessage sub = null) {
            this.prebuiltType = type;

            switch (type) {
                case GenericModalPrebuiltType.HC:
                    this.title = Translate.l("Generic.Attention", false);
                    this.message = Translate.l("Generic.noHC.ToIAP", false);
                    this.image = AppConfiguration.instance.defaultDecisionTimeSprite;
                    this.okLabel = Translate.l("DecisionTime.Options.GoToShop", false);
                    this.cancelLabel = Translate.l("Generic.Cancel", false);
                    break;
                case GenericModalPrebuiltType.SC:
                    this.title = Translate.l("Generic.Attention", false);
                    this.message = Translate.l("Generic.noSC.ToIAP", false);
                    this.image = AppConfiguration.instance.defaultDecisionTimeSprite;
                    this.okLabel = Translate.l("DecisionTime.Options.GoToShop", false);
                    this.cancelLabel = Translate.l("Generic.Cancel", false);
                    break;
                case GenericModalPrebuiltType.ShopError:
                    this.title = Translate.l("Generic.Attention", false);
                    this.message = Translate.l("Shop.PurchaseError", false);
                    this.image = null;
                    if (sub != null) {
                        this.submessage = sub;
                    }
                    this.okLabel = Translate.l("Generic.OK", false);
                    this.cancelLabel = Translate.l("Generic.Cancel", false);
                    break;
            }
        }
    }

    /// <summary>
    /// Secondary line of the dialog. With a null currency no icon is shown and qnt is not written.
    /// </summary>
    public class SubMessage {
        public string call;
        public string currency;
        public int qnt;

        public SubMessage() {
            this.call = null;
            this.currency = null;
            this.qnt = 0;
        }

        public SubMessage(string call, string currency = null, int qnt = 0) {
            this.call = call;
            this.currency = currency;
            this.qnt = qnt;
        }
    }
}
