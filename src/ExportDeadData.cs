/*
 * Two classes of identical shape, each wrapping one ExportGetDamageData that is created empty.
 */
namespace TelneMex.BattleMedal
{
    public class ExportDeadMetroData 
    {
        public ExportGetDamageData exportGetDamageData = new ExportGetDamageData();
    }
    public class ExportDeadSewerData 
    {
        public ExportGetDamageData exportGetDamageData = new ExportGetDamageData();
    }
}
