// The outcome that csIAP hands to its callbacks.
public enum RequestState
{
    Success,
    Fail
}
