// Stands in for the Type SDK's event and local-push repeat enums.
public enum TypeEventType
{
    InitFinish,
    LoginSuccess,
    Logout,
    PayResult,
}

public enum TypePushRepeatIntervalType
{
    NoRepeat,
    Day,
    Week,
}
