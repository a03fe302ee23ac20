// Stands in for the Type SDK's event and local-push repeat enums.
public enum TypeEventType
{
    LoginSuccess,
}

public enum TypePushRepeatIntervalType
{
    NoRepeat,
    Day,
    Week,
}
