namespace TelneMex.BattleMedal
{
    public enum Scenes
    {
        /// <summary>
        /// Null is 0, so an unset Scenes value reads as Null.
        /// </summary>
        Null,
        Loading,
        Login,
        Menu,
        NewScene
    }
}
