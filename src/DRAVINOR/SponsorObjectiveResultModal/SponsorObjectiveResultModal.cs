/*
 * Shows whether a sponsor objective was met after a race, a qualifying session or a season.
 * SetObjectData stores the result object, and EnterScreen later reads it: by its type it picks the
 * main sponsor's race or qualifying reward or a secondary sponsor's season reward, shows that
 * reward's objective and formatted bonus, checks the reported positions against it, and paints the
 * header and title as success or fail. The result object is a value class in the same file with
 * one constructor per result kind.
 */
using UnityEngine;
using System.Collections;
using DRAVINOR.SponsorObjectiveResultModal;
using PrineFen;
using System.Collections.Generic;

public class SponsorObjectiveResultModal : MellaNo.ModalScreen
{
  [SerializeField]
  private UnityEngine.UI.Text title;
  [SerializeField]
  private UnityEngine.UI.Text objective;
  [SerializeField]
  private UnityEngine.UI.Text bonus;
  [SerializeField]
  private UnityEngine.UI.Image header;
  [SerializeField]
  private Color failColor;
  [SerializeField]
  private Color successColor;

  private SponsorObjectiveResultModalVO _resultVO;
  void Awake()
  {

  }

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public override void EnterScreen()
  {
    // Set on every entry, before any branch; a type matching none of the four branches leaves the
    // texts unchanged.
    screenType = MellaNo.ModalScreens.SponsorObjectiveResultModal;

    // _resultVO must be set through SetObjectData before entry; a null or wrongly typed data
    // object leaves it null here.
    if (_resultVO.type == RewardAndObjectiveType.Race) {
      objective.text = IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward.SponsorObjective;
      bonus.text = IxvoZo.Formatters.KiloFormat(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward.scReward);

      // Met if either of the two cars' positions satisfies the race reward.
      if (IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.CheckReward(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward, _resultVO.car1.Position) || IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.CheckReward(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.raceReward, _resultVO.car2.Position)) {
        header.color = successColor;
        title.text = Translate.l("sponsor.objective.success");
        AudioConfiguration.instance.objectiveAchieved.Play();
      } else {
        header.color = failColor;
        title.text = Translate.l("sponsor.objective.fail");
        AudioConfiguration.instance.objectiveFailed.Play();
      }

    } else if (_resultVO.type == RewardAndObjectiveType.Qualy) {
      objective.text = IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.qualifyReward.SponsorObjective;
      bonus.text = IxvoZo.Formatters.KiloFormat(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.qualifyReward.scReward);
      
      if (IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.CheckReward(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.qualifyReward, _resultVO.car1.Position) || IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.CheckReward(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.mainSponsor.qualifyReward, _resultVO.car2.Position)) {
        // Only the qualifying branch records a bonus on the race manager, and it plays no sound in
        // either outcome.
        IxvoZo.SceneSingleton<RaceManagerialManager>.Instance.HasQualifyBonus = true;
        header.color = successColor;
        title.text = Translate.l("sponsor.objective.success");
      } else {
        header.color = failColor;
        title.text = Translate.l("sponsor.objective.fail");
      }
    }else if (_resultVO.type == RewardAndObjectiveType.DriversChampionship) {
      objective.text = IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.seasonReward.SponsorObjective;
      bonus.text = IxvoZo.Formatters.KiloFormat(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.seasonReward.scReward);

      bool achieved = false;
      // Stops at the first driver rank that meets the season reward; an empty list counts as not
      // achieved.
      foreach(int i in _resultVO.dranks)
      {
      if (IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.CheckReward(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorPilot.seasonReward,i)){
      achieved = true;
      break;
      }
      }

      if (achieved) {
      header.color = successColor;
      title.text = Translate.l("sponsor.objective.success");
      AudioConfiguration.instance.objectiveAchieved.Play();
      } else {
      header.color = failColor;
      title.text = Translate.l("sponsor.objective.fail");
      AudioConfiguration.instance.objectiveFailed.Play();
      }
    }else if (_resultVO.type == RewardAndObjectiveType.ConstructorsChampionship) {
      objective.text = IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.seasonReward.SponsorObjective;
      bonus.text = IxvoZo.Formatters.KiloFormat(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.seasonReward.scReward);


      // A single team rank is checked, so no loop is needed here.
      if (IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.CheckReward(IxvoZo.InstantiatedSingleton<SponsorState>.Instance.secondarySponsorConstructor.seasonReward,_resultVO.teamRank)) {
      header.color = successColor;
      title.text = Translate.l("sponsor.objective.success");
      AudioConfiguration.instance.objectiveAchieved.Play();
      } else {
      header.color = failColor;
      title.text = Translate.l("sponsor.objective.fail");
      AudioConfiguration.instance.objectiveFailed.Play();
      }
    }
       
  }

  public override void LeaveScreen()
  {
    
  }

  public override void DismissModal()
  {
    base.DismissModal();

  }

  public override void SetObjectData(object data)
  {
    // Only the reference is kept; its fields are read when EnterScreen runs.
    _resultVO = data as SponsorObjectiveResultModalVO;
  }
}

namespace DRAVINOR.SponsorObjectiveResultModal
{
  /// <summary>
  /// Each constructor fills only the fields for its kind, so EnterScreen reads car1 and car2 for
  /// Race or Qualy, dranks for DriversChampionship and teamRank for ConstructorsChampionship; the
  /// other fields stay at their defaults.
  /// </summary>
  public class SponsorObjectiveResultModalVO
  {
    public RewardAndObjectiveType type;
    public ManagerialCar car1;
    public ManagerialCar car2;
    public IList<int> dranks;
    public int teamRank;
    public SponsorObjectiveResultModalVO(RewardAndObjectiveType type, ManagerialCar car1, ManagerialCar car2)
    {
      this.type = type;
      this.car1 = car1;
      this.car2 = car2;
    }

    public SponsorObjectiveResultModalVO(RewardAndObjectiveType type, IList<int> ranks)
    {
      this.type = type;
      this.dranks = ranks;
    }

    public SponsorObjectiveResultModalVO(RewardAndObjectiveType type, int teamRank)
    {
      this.type = type;
      this.teamRank = teamRank;
    }
  }
}
