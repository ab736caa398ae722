/// <summary>
/// A plain data holder for one popup's settings, with a public getter and setter for each private
/// field. It has no logic, checks or defaults beyond the field defaults, so every value is whatever
/// the caller last assigned. Some property names differ from their fields: Message uses _text,
/// PopupType uses _type, CallbackID uses _callback and TitleExist uses _tit.
/// </summary>
public class TooltipPopup
{
    private string _id;
    private string _text;
    /// <summary>
    /// This flag is stored independently of _title. Nothing here keeps the two consistent.
    /// </summary>
    private bool _tit;
    private string _title;
    private string _type;
    private string _screen;
    private bool _startup;
    private string _callback;
    /// <summary>
    /// Both the callback time and the popup timer are kept as raw strings and are never parsed
    /// here.
    /// </summary>
    private string _callback_time;
    private string _unlockbutton;
    private string _popuptimer;
    private string _b1;
    private string _b2;

    public TooltipPopup()
    {
    }

    public string Id
    {
        get
        {
            return this._id;
        }
        set
        {
            this._id = value;
        }
    }

    public string Message
    {
        get
        {
            return this._text;
        }
        set
        {
            this._text = value;
        }
    }

    public bool TitleExist
    {
        get
        {
            return this._tit;
        }
        set
        {
            this._tit = value;
        }
    }

    public string Title
    {
        get
        {
            return this._title;
        }
        set
        {
            this._title = value;
        }
    }

    public string PopupType
    {
        get
        {
            return this._type;
        }
        set
        {
            this._type = value;
        }
    }

    public string Screen
    {
        get
        {
            return this._screen;
        }
        set
        {
            this._screen = value;
        }
    }

    public bool Startup
    {
        get
        {
            return this._startup;
        }
        set
        {
            this._startup = value;
        }
    }

    public string CallbackID
    {
        get
        {
            return this._callback;
        }
        set
        {
            this._callback = value;
        }
    }

    public string CallbackTime
    {
        get
        {
            return this._callback_time;
        }
        set
        {
            this._callback_time = value;
        }
    }

    public string UnlockButton
    {
        get
        {
            return this._unlockbutton;
        }
        set
        {
            this._unlockbutton = value;
        }
    }

    public string PopupTimer
    {
        get
        {
            return this._popuptimer;
        }
        set
        {
            this._popuptimer = value;
        }
    }

    public string B1Message
    {
        get
        {
            return this._b1;
        }
        set
        {
            this._b1 = value;
        }
    }

    public string B2Message
    {
        get
        {
            return this._b2;
        }
        set
        {
            this._b2 = value;
        }
    }
}
