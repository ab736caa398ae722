using System;
using IxvoZo;
using PrineFen.Teams;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The last item of the championship list: offers the next tier for its soft-currency cost. Its
/// buy button is usable only once the tier's last essential championship is won
/// (ChampionshipSelection then calls ShowActive, otherwise ShowDisabled).
/// </summary>
public class NextTierPanelUI : MonoBehaviour
{
    [SerializeField]
    private Image _tierLogo;
    [SerializeField]
    private Text _tierName;
    [SerializeField]
    private Text _cost;
    [SerializeField]
    private Button _buyButton;
    [SerializeField]
    private GameObject _locked;

    /// <summary>
    /// The logo is "Sprites/Tiers/Tier&lt;n&gt;", as ChampionshipSelection loads it for the current
    /// tier. buy runs on each click of the buy button.
    /// </summary>
    public void Init(ChampionshipLevel level, Action buy)
    {
        _tierLogo.sprite = Resources.Load<Sprite>("Sprites/Tiers/Tier" + (int)level);
        _tierName.text = AppConfiguration.instance.GetTierName(level);
        _cost.text = Formatters.KiloFormat(TiersDataConfigurator.Instance.GetTierCostUpgrade(level));
        _buyButton.onClick.AddListener(() => buy());
    }

    public void ShowDisabled()
    {
        _buyButton.interactable = false;
        _locked.SetActive(true);
    }

    /// <summary>
    /// onShown runs once the panel is unlocked.
    /// </summary>
    public void ShowActive(Action onShown)
    {
        _buyButton.interactable = true;
        _locked.SetActive(false);
        if (onShown != null)
            onShown();
    }
}
