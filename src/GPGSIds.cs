/*
 * Compile-time string constants for achievement and event identifiers, split across three static
 * classes; because they are const, code that references them embeds the values.
 */
using UnityEngine;

public static class GoogleConstants
{
    public const string var = "constants";
    public const string constantsACH_TEST = "=";
    public const string constantsEVENT_TEST_EVENT = "=";
}

public static class GoogleConfig
{
    public const string achievement_test = "ACHIEVEMENT_TEST_ID";
    public const string event_test_event = "EVENT_TEST_EVENT_ID";
}

public static class GPGSIds
{
    public const string achievement_welcome = "ACHIEVEMENT_WELCOME_ID";
}
