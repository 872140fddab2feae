// The faces of a character (xmBodyItem).
public enum ExpressionType
{
    Normal,
    Sad,
    Happy,
    Crazy
}
