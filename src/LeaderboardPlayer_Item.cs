/*
 * Leaderboard row: InitItem writes the rank, nickname and score as text, and tints only the
 * nickname with the given color.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPlayer_Item : MonoBehaviour
{
    public Text Order_Txt;
    public Text Nickname_Txt;
    public Text Score_Txt;

    public void InitItem(string order, string nickname, string score, Color color)
    {
        Order_Txt.text = order;
        Nickname_Txt.text = nickname;
        Score_Txt.text = score;
        Nickname_Txt.color = color;
    }
}
