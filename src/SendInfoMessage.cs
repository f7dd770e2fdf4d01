/// <summary>
/// Both classes sit in the global namespace, outside TelneMex.BattleMedal.
/// </summary>
public class SendInfoMessage
{
    public string ownerId { get; set; }
    public string message { get; set; }
}
public class ExportChatMessage
{
    public string userId { get; set; }
    public string message { get; set; }
}
