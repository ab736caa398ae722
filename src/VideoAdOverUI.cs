/*
 * Over-UI screen that counts down five seconds, reset on each entry, showing whole seconds and
 * closing itself at zero.
 */
using MellaNo;
using UnityEngine;
using UnityEngine.UI;

public class VideoAdOverUI : OverUIScreen
{
    [SerializeField]
    private Text timerText;

    private float _timeLeft = 5;

    public override void EnterScreen()
    {
        screenType = OverUIScreens.VideoAdOverUI;
        _timeLeft = 5;
    }

    public override void LeaveScreen()
    {
    }
    void Update()
    {
        _timeLeft -= Time.deltaTime;

        if (_timeLeft <= 0)
        {
            Close();
        }
        else
        {
            // Rounds to the nearest whole second, so 4.6 left shows 5 and 0.4 shows 0.
            timerText.text = Mathf.RoundToInt(_timeLeft).ToString();
        }
    }
}
