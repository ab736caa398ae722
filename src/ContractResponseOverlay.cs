/*
 * Shows a driver's answer to a contract offer. SetObjectData stores the driver and the accepted or
 * rejected status, and EnterScreen fills the result banner, driver details, offer figures and OK
 * label from them, so SetObjectData must run first. On OK, an accepted contract is countersigned
 * for the user's team in the selected market. If that succeeds, the new-driver overlay opens, and
 * closing it closes this overlay. Otherwise a modal offers either to go to the drivers screen or
 * to just close. A rejected status, or Cancel, simply closes the overlay.
 */
using UnityEngine;
using UnityEngine.UI;
using PrineFen.TeamMembers;
using IxvoZo;
using DradeVio.Teams;
using DradeVio.TeamMembersMarket;
using MellaNo;
using DRAVINOR.GenericModalMessage;

public class ContractResponseOverlay : OverlayScreen
{
    /// <summary>
    /// This is the payload expected by SetObjectData: the driver who answered and that driver's
    /// answer.
    /// </summary>
    public struct ContractResponseOverlayData
    {
        public IDriver driver;
        public ContractSatus status;

        public ContractResponseOverlayData(IDriver driver, ContractSatus status)
        {
            this.driver = driver;
            this.status = status;
        }
    }

    public enum ContractSatus
    {
        ACCEPTED,
        REJECTED
    }


    [Header("Contract Result")]
    [SerializeField] private Text _contractResult;
    [SerializeField] private Color _acceptedColor;
    [SerializeField] private Color _rejectedColor;

    [Header("Driver Section")]
    [SerializeField] private Text _driverName;
    [SerializeField] private Text _driverNation;
    [SerializeField] private Text _driverAge;
    [SerializeField] private Image _countryFlag;
    [SerializeField] private DriverPhotoUI _driverPhoto;
    [SerializeField] private DRAVINOR.Drivers.RankingDriver _stars;
    [SerializeField] private Text message;

    [Header("Offer Section")]
    [SerializeField, Space(10.0f)] private Text _purchaseValue;
    [SerializeField] private Text _contractLength;
    [SerializeField] private Text _salary;

    [SerializeField] private Text _okButtonText;
    [SerializeField] private GameObject _purchaseValueRow;

    private IDriver _driver;
    private ContractSatus _status;

    public override void EnterScreen()
    {
        screenType = OverlayScreens.ContractResponseOverlay;

        _SetResult();
        _SetDriverData();
        _SetOfferSection();
        _SetOptions();
    }

    public override void LeaveScreen()
    {
    }

    public override void SetObjectData(object data)
    {
        // The payload is unboxed twice, and any other object type throws an InvalidCastException
        // here.
        _driver = ((ContractResponseOverlayData)data).driver;
        _status = ((ContractResponseOverlayData)data).status;
    }

    public void OnOkClick()
    {
        // An accepted offer still needs countersigning. Every other status only closes the
        // overlay.
        switch(_status)
        {
            case ContractSatus.ACCEPTED:
                _CounterSign();
                break;

            case ContractSatus.REJECTED:
            default:
                CloseOverlay();
                break;
        }
    }

    public void OnCancelClick()
    {
        CloseOverlay();
    }

    private void _SetResult()
    {
        if(_status == ContractSatus.ACCEPTED)
        {
            _contractResult.text = Translate.l("market.modal.contract_accepted.subtitle");

            _contractResult.color = _acceptedColor;
        }
        else
        {
            _contractResult.text = Translate.l("market.modal.contract_rejected.subtitle");

            _contractResult.color = _rejectedColor;
        }
    }

    private void _SetDriverData()
    {
        _driverName.text = _driver.GetFullName();
        _driverNation.text = TeamMemberToolbox.Instance.GetLocalizedCountry(_driver);
        _countryFlag.sprite = TeamMemberToolbox.Instance.GetFlag(_driver);
        _driverAge.text = _driver.Age.ToString();
        _stars.rank = _driver.Talent;
        _driverPhoto.SetPhoto(_driver.Photo);

        string contractMessage = string.Empty;

        switch (_status)
        {
            case ContractSatus.ACCEPTED:
                contractMessage = Translate.l("market.modal.contract_accepted.message");
                break;

            case ContractSatus.REJECTED: 
            default:
                // Once the driver's rejection count reaches the toolbox maximum, the removed
                // message replaces the rejections message. For example, with a maximum of 3, a
                // driver at 3 rejections gets the removed text.
                if (_driver.NumRejectedContracts >= TeamMemberToolbox.Instance.MaxDriverRejectedContracts)
                    contractMessage = Translate.l("market.modal.contract_rejected.message_removed");
                else
                    contractMessage = Translate.l("market.modal.contract_rejected.message_rejections");
                break;
        }

        message.text = contractMessage;
    }

    private void _SetOfferSection()
    {
        // The purchase value row is visible only for a driver who is not in the user's team. Its
        // text is still filled either way.
        _purchaseValueRow.SetActive(
            TeamsController.Instance.GetDriverRole(UserState.Instance.CurrentUser.Team, _driver) == DriverRole.NotInTeam
        );

        _purchaseValue.text = Formatters.KiloFormat(_driver.BaseValue);
        _salary.text = Formatters.KiloFormat(_driver.ContractOffer);
        // The length is shown in rounds; for example, an offer of 5 reads 5 followed by the
        // translated rounds label.
        _contractLength.text = _driver.ContractLengthOffer + " " + Translate.l("Generic.Rounds");
    }

    private void _SetOptions()
    {
        switch(_status)
        {
            case ContractSatus.ACCEPTED:
                _okButtonText.text = Translate.l("DecisionTime.Options.Sign");
                break;

            case ContractSatus.REJECTED:
            default:
                _okButtonText.text = Translate.l("DecisionTime.Options.NewOffer");
                break;
        }
    }

    private void _CounterSign()
    {
        // A false result from the countersign call leads to the modal whose texts are keyed as no
        // driver slot.
        if(DriversMarketController.Instance.CountersignContract(DriversMarketController.Instance.SelectedMarket, _driver, UserState.Instance.CurrentUser.Team))
        {
            // This overlay stays open until the new-driver overlay is closed.
            ScreenManager.Instance.OpenOverlay(OverlayScreens.MarketNewDriverOverlay, null, null, () =>
            {
                CloseOverlay();
            }, _driver);
        }
        else
        {
            GenericModalMessageVO modalData = new GenericModalMessageVO(
                Translate.l("market.modal.title.no_driver_slot"),
                Translate.l("market.modal.text.no_driver_slot"),
                Translate.l("market.modal.button.to_drivers"),
                null,null,
                Translate.l("market.modal.button.later")
            );

            // The first callback closes this overlay and then changes to the drivers screen. The
            // second callback only closes it.
            ScreenManager.Instance.OpenModal(
                ModalScreens.GenericMessageModal, 
                modalData, 
                () =>
                { 
                    CloseOverlay();

                    ScreenManager.Instance.ChangeScreen(GameScreens.Drivers);
                }, 
                () =>
                { 
                    CloseOverlay();
                });
        }
    }
}
