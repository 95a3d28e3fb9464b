using System;

/// <summary>
/// What the generic message popup shows: a title, a text and up to two buttons, each with its
/// label and the action its tap runs. With no negative text only the positive button shows.
/// </summary>
public class GenericUIMessage
{
    public string Title;
    public string Message;

    public string PositiveButtonText;
    public Action PositiveBTNAction;

    public string NegativeButtonText;
    public Action NegativeBTNAction;
}
