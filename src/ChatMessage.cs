/*
 * Holds the text of one chat message in a settable property.
 */
using UnityEngine;

public class ChatMessage
{
    public string message { get; set; }
}
