/*
 * Holds tutorial hints loaded from JSON and shows each one once, tracking this through PlayerPrefs
 * keys made of "HasSeenTip_" plus the hint id. CreatePopup is the entry point: depending on its
 * type, an unseen hint opens as an assistant message modal, a tooltip popup on a given object, or
 * a race decision modal. An assistant or popup hint may name a follow-up hint by CallbackID. That
 * follow-up is loaded CallbackTime seconds after the first closes, if the player is still on its
 * screen, and the caller's onComplete is passed along the chain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PrineFen.TeamMembers;
using MellaNo;
using DRAVINOR.GenericModalMessage;
using IxvoZo;
using ModelShark;
using UnityEngine;
using UnityEngine.UI;
using Action = System.Action;

public class TooltipController : InstantiatedSingleton<TooltipController>
{
    /// <summary>
    /// Filled only by InitData; entries are appended, so a second call adds duplicates, and lookups
    /// return the first match.
    /// </summary>
    private readonly List<TooltipPopup> _ttList = new List<TooltipPopup>();

    private TooltipStyle _sPopup;
    public List<TooltipPopup> TTList => _ttList;

    public void InitData(string serializedData)
    {
        // The style applied to every popup tooltip, loaded from Resources when the data is loaded.
        _sPopup = Resources.Load<TooltipStyle>("Tutorial/Popup");

        var dict = IPMiniJSON.Json.Deserialize(serializedData) as Dictionary<string, object>;
        // The JSON root must be an object with a "data" array; each element needs every key read
        // below, or the dictionary indexer throws.
        var dataList = dict["data"] as List<object>;
        foreach (var o in dataList)
        {
            var data = (Dictionary<string, object>) o;
            
            var newTTPP = new TooltipPopup();
            
            newTTPP.Id = Convert.ToString(data["id"]);
            newTTPP.Message = Convert.ToString(data["text"]);
            newTTPP.TitleExist = Convert.ToBoolean(data["tit"]);
            newTTPP.Title = Convert.ToString(data["title"]);
            newTTPP.PopupType = Convert.ToString(data["type"]);
            newTTPP.Screen = Convert.ToString(data["screen"]);
            newTTPP.Startup = Convert.ToBoolean(data["startup"]);
            // The literal text "null" marks a hint with no follow-up; for unlockbutton it marks
            // that there is no button to enable.
            newTTPP.CallbackID = Convert.ToString(data["callback"]);
            newTTPP.CallbackTime = Convert.ToString(data["callbacktime"]);
            newTTPP.UnlockButton = Convert.ToString(data["unlockbutton"]);
            newTTPP.PopupTimer = Convert.ToString(data["timer"]);
            newTTPP.B1Message = Convert.ToString(data["b1"]);
            newTTPP.B2Message = Convert.ToString(data["b2"]);
            
            _ttList.Add(newTTPP);
        }
    }
    public TooltipPopup GetTTPPFromId(string id)
    {
        // List.Find returns null when no entry has this id.
        var result = _ttList.Find(x => x.Id == id);
        return result;
    }
    public List<TooltipPopup> GetTTPPFromScreen(string screen)
    {
        var result = new List<TooltipPopup>();
        foreach (var tooltipPopup in _ttList)
        {
            if (tooltipPopup.Screen == screen)
            {
                result.Add(tooltipPopup);
            }
        }
        return result;
    }
    public void CreatePopup(string id, GameObject go, Action onComplete = null)
    {
        var temp = GetTTPPFromId(id);

        // Hint already seen: go straight to its follow-up if one exists and is unseen; otherwise
        // complete at once.
        if (PlayerPrefs.GetInt("HasSeenTip_" + temp.Id, 0) != 0)
        { 
            if(temp.CallbackID != "null")
            {
                if (PlayerPrefs.GetInt("HasSeenTip_" + temp.CallbackID, 0) != 0)
                {
                    onComplete?.Invoke();
                    return;
                } 
                // The follow-up is shown on a GameObject named "TT" plus its id, through
                // loadCallbackPopup.
                var callbackTemp = GetTTPPFromId(temp.CallbackID);
                loadCallbackPopup(callbackTemp,  onComplete);
            }
            else
            {
                onComplete?.Invoke();
                return;
            }
        }
        else
        {
            // For a type other than assistant, popup or decision, nothing opens and onComplete is
            // not invoked.
            if (temp.PopupType == "assistant")
            {
                LoadAssistant(temp, onComplete);
            }

            if (temp.PopupType == "popup")
            {
                // Waits a frame before loading; the target may be destroyed in between, and
                // Unity's null check then skips the popup.
                Utils.CallWaitFrameCoroutine(() =>
                {
                    if (go != null)
                    {
                        LoadPopup(temp, go, onComplete);
                    }
                });
            }
            if (temp.PopupType == "decision")
            {
                // onComplete runs when the decision modal closes.
                LoadDecision(temp, onComplete);
            }
        }
    }
    public void LoadPopup(TooltipPopup temp, GameObject go, Action onComplete = null)
    {
        if (go == null)
        {
            return;
        }
        var trigger = go.GetComponent<TooltipTrigger>();        
        if (trigger == null) trigger = go.AddComponent<TooltipTrigger>();
    
        //Setting Tooltip UI Elements
        trigger.tooltipStyle = _sPopup;
        trigger.minTextWidth = 450;
        trigger.maxTextWidth = 450;
        if (temp.TitleExist)
        {
            trigger.SetText("TitleHolder", Translate.l(temp.Title));
        }
        trigger.SetText("BodyText", Translate.l(temp.Message));
        trigger.staysOpen = false;
        trigger.minTextWidth = 400;


        //Timer    
        var time = float.Parse(temp.PopupTimer);

        //onClose function
        trigger.OnPopupClose = () =>
        {
            // On close, a follow-up hint is scheduled after CallbackTime seconds and receives
            // onComplete; without a follow-up, onComplete runs now.
            if (temp.CallbackID != "null")
            {
                float callbackTime = float.Parse(temp.CallbackTime);
                StartCoroutine(ExecuteAfterTime(callbackTime, Instance.GetTTPPFromId(temp.CallbackID), onComplete));
            }
            else
            {
                onComplete?.Invoke();
            }
        };

        trigger.Popup(time, go);
        // The hint counts as seen once it is shown, whether or not the player closes it.
        PlayerPrefs.SetInt("HasSeenTip_" + temp.Id, 1);
    }
    private IEnumerator ExecuteAfterTime(float time, TooltipPopup pp, Action onComplete = null)
    {
        yield return new WaitForSeconds(time);
        // If the player has left the follow-up's screen during the wait, nothing is shown and
        // onComplete is not invoked.
        if (ScreenManager.Instance.CurrentScreen.name == pp.Screen)
        {
            loadCallbackPopup(pp, onComplete);
        }
    }
    public void loadCallbackPopup(TooltipPopup pp, Action onComplete = null)
    {
        // GameObject.Find returns null if no active object has that name; popup hints then skip,
        // while assistant and decision hints do not use the object.
        CreatePopup(pp.Id, GameObject.Find("TT" + pp.Id), onComplete);
    }
    public void LoadAssistant( TooltipPopup temp, Action onComplete = null)
    {
        // Assistant hints always use the default decision portrait from the app configuration.
        Sprite portrait = AppConfiguration.instance.defaultDecisionTimeSprite;
        if(temp.CallbackID != "null")
        {
            float time = float.Parse(temp.CallbackTime);
            var TempCallback = Instance.GetTTPPFromId(temp.CallbackID);

            ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(Translate.l(temp.Title), Translate.l(temp.Message), Translate.l("Generic.OK"), null, portrait),
                delegate
                {
                    // The callback hint opens CallbackTime seconds after OK, as a popup's callback
                    // does after the popup closes.
                    StartCoroutine(ExecuteAfterTime(time, TempCallback, onComplete));
                    // UnlockButton names a scene object whose Button is made interactable once OK
                    // is pressed.
                    if(temp.UnlockButton != "null")
                    {
                        var unlockObject = GameObject.Find(temp.UnlockButton).gameObject;
                        var unlockButton = unlockObject.GetComponent<Button>();
                        unlockButton.interactable = true;
                    }
                });
        }
        else
        {
            ScreenManager.Instance.OpenModal(ModalScreens.GenericMessageModal, new GenericModalMessageVO(Translate.l(temp.Title), Translate.l(temp.Message), Translate.l("Generic.OK"), null, portrait),
                delegate
                {
                    if (temp.UnlockButton != "null")
                    {
                        var unlockObject = GameObject.Find(temp.UnlockButton).gameObject;
                        var unlockButton = unlockObject.GetComponent<Button>();
                        unlockButton.interactable = true;               
                    }
                    // Without a follow-up, onComplete runs right after the button is unlocked.
                    onComplete?.Invoke();
                });
        }
        // Marked seen as soon as the modal opens, before OK is pressed.
        PlayerPrefs.SetInt("HasSeenTip_" + temp.Id, 1);
    }
    public void LoadDecision(TooltipPopup temp, Action onComplete = null)
    {
        // The race stays paused while the decision is open and is set to started again in the
        // close callback.
        SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.PAUSED;

        // The modal's driver is the player's car for the current driver selection; the first
        // button opens the pit wall overlay and the second does nothing.
        ScreenManager.Instance.OpenModal(ModalScreens.DecisionTimeDriver,
                     new DecisionTimeDriverData(Translate.l(temp.Title),
                         new GenericQuestion(Translate.l(temp.Message), new Portrait(null, string.Empty, string.Empty),
                             new GenericOption(() => { ScreenManager.Instance.OpenOverlay(OverlayScreens.PitWallRace); },
                                 Translate.l(temp.B1Message)),
                             new GenericOption(() => { }, Translate.l(temp.B2Message))),
                         SceneSingleton<RaceManagerialManager>.Instance.GetPlayerCar(SceneSingleton<RaceManagerialManager>.Instance.CurrentDriverSelection).Driver),
                     () => { SceneSingleton<RaceManagerialManager>.Instance.CurrentState = RaceState.STARTED; onComplete?.Invoke(); });
        PlayerPrefs.SetInt("HasSeenTip_" + temp.Id, 1);
    }
}
