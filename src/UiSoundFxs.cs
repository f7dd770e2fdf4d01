/*
 * Identifiers for UI click sounds; values run from 0 in declaration order.
 */
namespace TelneMex.BattleMedal {
    public enum UiSoundFxs {
        DefaultBtn_Clicked,
        OkBtn_Clicked,
        YesBtn_Clicked,
        NoBtn_Clicked,
        BattleBtn_Clicked,
        ShopBtn_Clicked,
    }
}
