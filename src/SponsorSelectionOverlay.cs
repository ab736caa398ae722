/*
 * Lists sponsor offers of one kind and lets the player sign one. SetObjectData receives the kind
 * as an integer before entry; EnterScreen sets the title and, for each offer the sponsor
 * controller returns for the current user, creates a prefab item under the content transform and
 * subscribes to its signing event. Signing hands the chosen sponsor to the controller and closes
 * the overlay, as does Back.
 */
using UnityEngine;
using System.Collections.Generic;
using MellaNo;
using UnityEngine.UI;
using DG.Tweening;
using PrineFen.Sponsor;

public class SponsorSelectionOverlay : OverlayScreen, IBackable
{

  [SerializeField]
  private MainSponsorOfferUI _mainPrefabItem;
  [SerializeField]
  private SecondarySponsorOfferUI _secondaryPrefabItem;

  [SerializeField]
  private Transform _content;
  [SerializeField]
  private Text _title;

  private SponsorSelectionType _type;

  void Awake()
  {
    
  }

  void Start()
  {
    
  }

  // Update is called once per frame
  void Update()
  {
  
  }


  public override void EnterScreen()
  {
    screenType = OverlayScreens.SponsorSelectionOverlay;

    // MAIN and NONE, like any unlisted value, fall through to the main sponsor list.
    switch(_type) {
      case SponsorSelectionType.CONSTRUCTOR:
        _title.text = Translate.l("sponsor.constructors");
        _FillConstructorOffers();
      break;
      case SponsorSelectionType.DRIVERS:
        _title.text = Translate.l("sponsor.drivers");
        _FillDriversOffers();
      break;
      case SponsorSelectionType.MAIN:
      default:
        _title.text = Translate.l("sponsor.main");
        _FillMainOffers();
      break;
    }
  }

  public override void LeaveScreen()
  {
    
  }

  public override void SetObjectData (object data)
  {
    // data must unbox to int; integers outside the enum still reach EnterScreen, where they show
    // the main offers.
    _type = (SponsorSelectionType)(int) data;
  }

  public enum SponsorSelectionType {
    MAIN,
    CONSTRUCTOR,
    DRIVERS,
    NONE
  }

  public void Back()
  {
    // Same closing path as signing, but no sponsor is set.
    CloseOverlay();
  }

  void _FillMainOffers()
  {
    List<MainSponsor> offers = IxvoZo.InstantiatedSingleton<SponsorController>.Instance.GetMainSponsorOffers(IxvoZo.InstantiatedSingleton<UserState>.Instance);
    foreach(MainSponsor offer in offers) {
      MainSponsorOfferUI item = Instantiate<MainSponsorOfferUI>(_mainPrefabItem);
      // false keeps the prefab's local layout instead of preserving its world position under the
      // new parent.
      item.transform.SetParent(_content, false);
      item.OnSponsorSigned += this._OnMainSponsorSigned;
      item.Init(offer);
    }
  }

  void _FillConstructorOffers()
  {
    List<SecondarySponsorConstructor> offers = IxvoZo.InstantiatedSingleton<SponsorController>.Instance.GetConstructorOffers(IxvoZo.InstantiatedSingleton<UserState>.Instance);
    foreach(SecondarySponsorConstructor offer in offers) {
      SecondarySponsorOfferUI item = Instantiate<SecondarySponsorOfferUI>(_secondaryPrefabItem);
      item.transform.SetParent(_content, false);
      item.OnSponsorSigned += this._OnConstructorSponsorSigned;
      item.Init(offer, SponsorSelectionType.CONSTRUCTOR);
    }
  }

  void _FillDriversOffers()
  {
    List<SecondarySponsorPilot> offers = IxvoZo.InstantiatedSingleton<SponsorController>.Instance.GetPilotOffers(IxvoZo.InstantiatedSingleton<UserState>.Instance);
    foreach(SecondarySponsorPilot offer in offers) {
      SecondarySponsorOfferUI item = Instantiate<SecondarySponsorOfferUI>(_secondaryPrefabItem);
      item.transform.SetParent(_content, false);
      item.OnSponsorSigned += this._OnDriverSponsorSigned;
      item.Init(offer, SponsorSelectionType.DRIVERS);
    }
  }

  void _OnMainSponsorSigned(MainSponsor spo)
  {
    IxvoZo.InstantiatedSingleton<SponsorController>.Instance.SetMainSponsor(spo);
    CloseOverlay();
  }

  void _OnConstructorSponsorSigned(GenericSponsor spo)
  {
    // Casts back to the constructor type, which the items subscribed to this handler were
    // initialized with.
    IxvoZo.InstantiatedSingleton<SponsorController>.Instance.SetConstructorSponsor((SecondarySponsorConstructor) spo);
    CloseOverlay();
  }

  void _OnDriverSponsorSigned(GenericSponsor spo)
  {
    // Same cast for driver offers, whose items subscribe only to this handler.
    IxvoZo.InstantiatedSingleton<SponsorController>.Instance.SetDriverSponsor((SecondarySponsorPilot) spo);
    CloseOverlay();
  }
}
